/*
 * Answers every HTTP request with the plain-text body Hello World.
 */
using System.Web;
using System.Data.SqlClient;
using weixin_api.Model;
using webapidal;
namespace weixin_api.Ashx
{
    /// <summary>
    /// 微信获得TOKEN
    /// </summary>
    public class GetTokenHandler : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            context.Response.Write("Hello World");
        }

        /// <summary>
        /// Returning false tells ASP.NET not to pool this handler, so each request gets a fresh
        /// instance.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
