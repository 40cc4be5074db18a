/*
 * Error page that shows the "err" query-string value in a label and offers a button back to the
 * login page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace WelvaVia.Web
{
    public partial class _err : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["err"]))
            {
                // HtmlEncode makes any markup in the message display as text.
                Label_err.Text = HttpUtility.HtmlEncode(Request.QueryString["err"].ToString());
            }
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {

        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Passing true ends the current response after redirecting to the site-root login
            // page.
            Response.Redirect("~/login.aspx", true);
        }
    }
}
