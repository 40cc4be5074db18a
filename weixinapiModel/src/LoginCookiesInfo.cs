/*
 * Reads and writes the UserSignID key of the LoginInfo cookie through the current HTTP request and
 * response.
 */
using System.Web;

namespace weixin_api.Model
{
    /// <summary>
    /// Cookies登陆信息
    /// </summary>
    public class LoginCookiesInfo
    {
        /// <summary>
        /// Field initializers run at construction, so creating this outside an HTTP request fails
        /// because HttpContext.Current is null.
        /// </summary>
        private HttpRequest m_Request = HttpContext.Current.Request;
        private HttpResponse m_Response = HttpContext.Current.Response;

        /// <summary>
        /// Sign ID.
        /// </summary>
        public string UserSignID
        {
            get
            {
                // Stays empty when the cookie or its key is absent.
                string loginState = string.Empty;
                if (m_Request.Cookies["LoginInfo"] != null && m_Request.Cookies["LoginInfo"]["UserSignID"] != null)
                {
                    loginState = m_Request.Cookies["LoginInfo"]["UserSignID"];
                }

                return loginState;
            }

            set
            {
                // Drops every cookie already queued on this response, not just LoginInfo.
                m_Response.Cookies.Clear();
                m_Response.Cookies["LoginInfo"]["UserSignID"] = value;
            }
        }
    }
}
