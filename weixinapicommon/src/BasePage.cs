/*
 * ASP.NET base page that gives derived pages a current-login lookup, which sends the browser to
 * the login page when no user name is found, plus a redirect to the error page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace weixin_apicommon
{
    public class BasePage : System.Web.UI.Page
    {
        public BasePage()
        {

        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            base.RenderChildren(writer);
        }

        public weixin_api.Model.ModelLoginList GetModelLoginList()
        {
            string p_msg = string.Empty;
            webapidal.BLLLoginList bllLoginList = new webapidal.BLLLoginList();
            // The lookup fills p_msg by reference, but that message is never read here.
            weixin_api.Model.ModelLoginList modelLoginList = bllLoginList.GetCurrentModelLoginList(ref p_msg);
            // A login counts only when the record exists and its UserName is non-empty; a null
            // record or an empty name both fall through to the redirect.
            if (modelLoginList != null)
            {
                if (!string.IsNullOrEmpty(modelLoginList.UserName))
                {
                    return modelLoginList;
                }
            }
            // Passing true ends the response, so the request stops here; the null return below
            // only satisfies the language's rule that every path returns a value.
            Response.Redirect("~/login.aspx", true);
            return null;
        }
        public void RedirectErr(string p_ErrMessage)
        {
            // p_ErrMessage must not be null because Trim is called on it; " timeout " becomes
            // ~/err.aspx?err=timeout.
            HttpContext.Current.Response.Redirect(string.Format("~/err.aspx?err={0}", p_ErrMessage.Trim()), true);
        }
    }
}
