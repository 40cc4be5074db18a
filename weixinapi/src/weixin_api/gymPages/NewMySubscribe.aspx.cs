/*
 * Puts the logged-in user's name into the hidden member field. A non-empty "memberbh" query value
 * replaces that name. The page also sends a CORS header that allows any origin.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using webapidal;

namespace weixin_api.gymPages
{
    public partial class NewMySubscribe : weixin_apicommon.BasePage
    {
        weixin_api.Model.ModelLoginList model = new weixin_api.Model.ModelLoginList();
        public string Jmjl
        {
            get;
            set;
        }

        public string Jmkcmch
        {
            get;
            set;
        }

        public string Jmkcjl
        {
            get;
            set;
        }

        public string JmBh
        {
            get;
            set;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // GetModelLoginList comes from BasePage. Its UserName is the default member value.
            model = GetModelLoginList();
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            hidmemberinfo_new.Value = model.UserName;
            if (!string.IsNullOrEmpty(Request.QueryString["memberbh"]))
            {
                hidmemberinfo_new.Value = Request.QueryString["memberbh"].ToString();
            }
        }
    }
}
