/*
 * Chooses the nonempty bh query value, or else the logged-in model.UserName, and writes it
 * unchanged into both hidhykh and hidjumphybh.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using weixin_apicommon;
using weixin_api.Model;
using webapidal;

namespace weixin_api.gymPages
{
    public partial class Test : BasePage
    {
        ModelLoginList model = new ModelLoginList();
        protected void Page_Load(object sender, EventArgs e)
        {
            model = base.GetModelLoginList();
            Response.AddHeader("Access-Control-Allow-Origin", "*");//允许业务员的token打开预约课程
            //query是选择变更
            if (!string.IsNullOrEmpty(Request.QueryString["bh"]))
            {
                // Unlike MemberCourse, hidhykh gets the plain value here, with no
                // Crypto.Encrypt_AES call.
                hidhykh.Value = Request.QueryString["bh"].ToString();
                hidjumphybh.Value = Request.QueryString["bh"].ToString();
            }
            else
            {
                // This branch reads model.UserName, so it needs GetModelLoginList to have returned
                // a model.
                hidhykh.Value = model.UserName;
                hidjumphybh.Value = model.UserName;
            }
        }
    }
}
