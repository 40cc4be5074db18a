/*
 * Button1_Click posts the JSON body {"oper":"getdata"} to the URL in AppSettingsConfig.SyncApi. It
 * then reads the whole UTF-8 response into a string that is discarded. Page_Load only adds a
 * wildcard Access-Control-Allow-Origin header.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using System.IO;
using Client.Common;

namespace weixin_api.gymPages
{
    public partial class TestPost : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.AddHeader("Access-Control-Allow-Origin", "*");
        }
        protected void Button1_Click(object sender, EventArgs e)
        {

            //创建HTTPWEBREQUEST对象
            string strUrl = AppSettingsConfig.SyncApi;
            string json = "{\"oper\":\"getdata\"}";
            byte[] data = System.Text.Encoding.UTF8.GetBytes(json);

            HttpWebRequest objhttpWebRequest = (HttpWebRequest)WebRequest.Create(strUrl);
            //post可以传数据 
            objhttpWebRequest.Method = "POST";

            // ContentLength is the UTF-8 byte count, not the character count, and it is set before
            // GetRequestStream opens the body stream.
            objhttpWebRequest.ContentLength = data.Length;
            objhttpWebRequest.ContentType = "application/json";
            Stream contents1 = objhttpWebRequest.GetRequestStream();
            contents1.Write(data, 0, data.Length);

            // The Timeout property is in milliseconds, so 300000 equals five minutes.
            objhttpWebRequest.Timeout = 300000;
            objhttpWebRequest.Headers.Set("Pragma", "no-cache");

            //获取HTTPWEBREQUEST返回流对象
            HttpWebResponse objhttpWebResponse = (HttpWebResponse)objhttpWebRequest.GetResponse();
            Stream objStream = objhttpWebResponse.GetResponseStream();  //得到响应流
            StreamReader st = new StreamReader(objStream, System.Text.Encoding.UTF8);
            // The text returned by ReadToEnd is not stored, so this call only drains the response.
            st.ReadToEnd();  //获取到字符串

            contents1.Close();
            st.Close();
            objStream.Close();
            objhttpWebRequest.Abort();
            objhttpWebResponse.Close();
            
        }
    }
}
