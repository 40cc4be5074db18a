/*
 * ASP.NET base page with the same behavior as BasePage: a current-login lookup that redirects to
 * the login page when no user name is found, and a redirect to the error page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace weixin_apicommon
{
    public class NewBasePage : System.Web.UI.Page
    {
        public NewBasePage()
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
            // p_msg is passed by reference for the lookup's message, which this method ignores.
            weixin_api.Model.ModelLoginList modelLoginList = bllLoginList.GetCurrentModelLoginList(ref p_msg);
            // A null record and a record with a null or empty UserName are treated alike: both end
            // in the login redirect.
            if (modelLoginList != null)
            {
                if (!string.IsNullOrEmpty(modelLoginList.UserName))
                {
                    return modelLoginList;
                }
            }
            // With endResponse true the request ends at this redirect, so callers normally never
            // receive the null returned after it.
            Response.Redirect("~/login.aspx", true);
            return null;
        }
        public void RedirectErr(string p_ErrMessage)
        {
            // Calling Trim requires a non-null message; its trimmed text becomes the err query
            // value, e.g. " bad id" gives ~/err.aspx?err=bad id.
            HttpContext.Current.Response.Redirect(string.Format("~/err.aspx?err={0}", p_ErrMessage.Trim()), true);
        }
    }
}
