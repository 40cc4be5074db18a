/*
 * Issues a GET to the WeChat menu-query endpoint. The raw response body, or the exception message
 * on failure, is written to the page. GetPage follows the same steps as createMenu.GetPage but
 * sends no request body.
 */
using System;
using System.Web;
using System.Web.UI;
using System.IO;
using System.Net;
using Client.Common;

namespace weixin_api
{
    public partial class selectMenu : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.GetPage(AppSettingsConfig.WeChatApi + "/cgi-bin/menu/get?access_token=access_token");
        }
        public string GetPage(string posturl)
        {
            System.Text.Encoding encoding = System.Text.Encoding.UTF8;
            try
            {
                HttpWebRequest myReq = (System.Net.HttpWebRequest)HttpWebRequest.Create(posturl);
                System.Net.CookieContainer cookie = new System.Net.CookieContainer();
                myReq.CookieContainer = cookie;
                myReq.AllowAutoRedirect = true;
                myReq.Method = "GET";
                myReq.ContentType = "application/x-www-form-urlencoded";
                
                // GetResponse throws WebException for error status codes. The catch then writes
                // the exception message instead of the server's error body.
                HttpWebResponse result = (System.Net.HttpWebResponse)myReq.GetResponse();
                Stream myStream = result.GetResponseStream();
                StreamReader sr = new StreamReader(myStream, encoding);
                string returnvalue = sr.ReadToEnd();
                sr.Close();
                Response.Write(returnvalue);
                return returnvalue;
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
                return string.Empty;
            }
        }
    }
}
