/*
 * Reads menu.txt from the page's directory as GBK text and POSTs it to the WeChat menu-create
 * endpoint. The access token comes from the "p" query parameter. The response body, or the
 * exception message on failure, is written to the page. The file read in Page_Load is outside
 * GetPage's try block, so a missing file is not caught there.
 */
using System;
using System.Web;
using System.Web.UI;
using System.IO;
using System.Net;
using Client.Common;

namespace weixin_api
{
    public partial class createMenu : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            FileStream fs = new FileStream(Server.MapPath(".") + "\\menu.txt", FileMode.Open);
            StreamReader strmReader = new StreamReader(fs, System.Text.Encoding.GetEncoding("GBK"));
            string postData = strmReader.ReadToEnd();
            strmReader.Close();
            fs.Close();
            // The token is inserted into the URL as received, without URL-encoding.
            String access_token = Request.QueryString["p"];
            this.GetPage(string.Format("{0}/cgi-bin/menu/create?access_token={1}", AppSettingsConfig.WeChatApi, access_token), postData);
        }

        public string GetPage(string posturl, string postData)
        {
            System.Text.Encoding encoding = System.Text.Encoding.UTF8;
            // The text decoded from GBK is re-encoded as UTF-8. ContentLength uses the byte count,
            // not the character count; for example, two Chinese characters take 6 bytes.
            byte[] bytes = encoding.GetBytes(postData);
            try
            {
                HttpWebRequest myReq = (System.Net.HttpWebRequest)HttpWebRequest.Create(posturl);
                System.Net.CookieContainer cookie = new System.Net.CookieContainer();
                myReq.CookieContainer = cookie;
                myReq.AllowAutoRedirect = true;
                myReq.Method = "POST";
                myReq.ContentType = "application/x-www-form-urlencoded";
                myReq.ContentLength = bytes.Length;
                Stream outstream = myReq.GetRequestStream();
                outstream.Write(bytes, 0, bytes.Length);
                outstream.Close();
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
                // GetResponse throws WebException for error status codes, so those cases also
                // write the exception message instead of the server's body.
                Response.Write(ex.Message);
                return string.Empty;
            }
        }
    }
}
