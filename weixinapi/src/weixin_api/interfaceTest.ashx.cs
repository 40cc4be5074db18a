/*
 * Endpoint for WeChat server callbacks. Non-POST requests are treated as the signature handshake
 * and answered with echoStr. POST bodies are read as UTF-8, passed to messageHelp.ReturnMessage,
 * and its result is written back as the reply.
 */
using System;
using System.Web;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using weixin_api.Model;
using System.Net;
using Client.Common;

namespace weixin_api
{
    /// <summary>
    /// interfaceTest 的摘要说明
    /// </summary>
    public class interfaceTest : IHttpHandler
    {
        private string Appid = "YOUR_APP_ID";
        private string appsecret = "YOUR_APP_SECRET";

        public void ProcessRequest(HttpContext param_context)
        {
            string postStr = string.Empty;

            // Any method other than POST, such as GET or HEAD, goes to the handshake path.
            if (HttpContext.Current.Request.HttpMethod.ToUpper() != "POST")
            {
                Valid();
            }
            else
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(HttpContext.Current.Request.InputStream, Encoding.UTF8))
                {
                    postStr = reader.ReadToEnd();
                }
                Handle(postStr);
            }
        }

        /// <summary>
        /// 获取Json格式返回值
        /// </summary>
        /// <param name="url">api链接</param>
        protected string GetJson(string url)
        {
            WebClient wc = new WebClient();
            wc.Credentials = CredentialCache.DefaultCredentials;
            wc.Encoding = System.Text.Encoding.UTF8;

            // DownloadString throws WebException on network or HTTP errors, and this method does
            // not catch it.
            string returntext = wc.DownloadString(url);

            return returntext;

        }

        /// <summary>
        /// 验证微信签名：Token、timestamp、nonce按字典序排序拼接后的SHA1须与signature一致
        /// </summary>
        private bool CheckSignature()
        {
            HttpRequest request = HttpContext.Current.Request;
            // CompareOrdinal sorts by character code, so uppercase letters come before lowercase;
            // for example "123", "abc", "Tok" sorts to "123", "Tok", "abc". The case-insensitive
            // comparison is needed because Hash_Sha1 returns uppercase hex.
            string[] arr = { AppSettingsConfig.WeChatToken, request.QueryString["timestamp"], request.QueryString["nonce"] };
            Array.Sort(arr, string.CompareOrdinal);
            return Crypto.Hash_Sha1(string.Join("", arr), Encoding.UTF8).Equals(request.QueryString["signature"], StringComparison.OrdinalIgnoreCase);
        }

        private void Valid()
        {

            string echoStr = HttpContext.Current.Request.QueryString["echoStr"];
            if (CheckSignature())
            {
                if (!string.IsNullOrEmpty(echoStr))
                {
                    // The echo is written HTML-encoded, and Response.End stops any further output.
                    // When the signature fails, nothing is written and the response is empty.
                    HttpContext.Current.Response.Write(HttpUtility.HtmlEncode(echoStr));
                    HttpContext.Current.Response.End();
                }
            }
        }

        private void Handle(string postStr)
        {

            messageHelp msghelp = new messageHelp();

            //处理直接返回数据
            string transferResult = msghelp.ReturnMessage(postStr);

            // The encoding is set before writing so that the reply goes out as UTF-8.
            HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.UTF8;

            HttpContext.Current.Response.Write(transferResult);
        }

        public bool IsReusable
        {
            get
            {
                // Returning false makes ASP.NET create a new handler instance for each request.
                return false;
            }
        }
    }
}
