/*
 * Sets up Web API routing at start-up and checks each request's credentials. The staffid header is
 * the key into HttpRuntime.Cache, where a Token must already be stored; when it matches and hasn't
 * expired, the request runs as that staff id with no roles, and otherwise Context.User is left
 * untouched.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.Http;
using Server.Models;

namespace WebApi
{
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(config =>
                config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{action}/{id}", new { id = RouteParameter.Optional }));
        }

        /// <summary>
        /// 请求头staffid和token与GetToken发放且未过期的令牌一致时，视为已认证
        /// </summary>
        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
            string staffId = Request.Headers["staffid"];
            Token tokenInfo = string.IsNullOrEmpty(staffId) ? null : HttpRuntime.Cache.Get(staffId) as Token;
            // Guid's default ToString gives lowercase hyphenated digits, and == compares
            // case-sensitively, so the token header must be in exactly that form.
            if (tokenInfo != null && tokenInfo.SignToken.ToString() == Request.Headers["token"] && tokenInfo.ExpireTime > DateTime.Now)
            {
                Context.User = new GenericPrincipal(new GenericIdentity(staffId), new string[0]);
            }
        }
    }
}
