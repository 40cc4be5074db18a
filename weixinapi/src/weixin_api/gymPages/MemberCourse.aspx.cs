/*
 * Copies login data from base.GetModelLoginList into hidden fields. Hideuserbh and HidType go into
 * updatebh and updatetype. A chosen number goes into hidjumphybh as is, and into hidhykh after
 * Crypto.Encrypt_AES with the key field and UTF-8.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using webapidal;
using weixin_api.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using weixin_apicommon;
using Client.Common;

namespace weixin_api.gymPages
{
    public partial class MemberCourse : BasePage
    {
        ModelLoginList model = new ModelLoginList();
        string key = "11111111111111111111111111111111";
        protected void Page_Load(object sender, EventArgs e)
        {
            model = base.GetModelLoginList();

            Response.AddHeader("Access-Control-Allow-Origin", "*");
            updatebh.Value =model.Hideuserbh;
            updatetype.Value = model.HidType;

            //query是选择变更
            if (!string.IsNullOrEmpty(Request.QueryString["bh"]))
            {
                // A nonempty bh query value wins; otherwise the logged-in model.UserName is used,
                // so the same two fields are filled either way.
                hidhykh.Value = Crypto.Encrypt_AES(Request.QueryString["bh"].ToString(), key, System.Text.Encoding.UTF8);
                hidjumphybh.Value = Request.QueryString["bh"].ToString();
            }
            else{
                hidhykh.Value = Crypto.Encrypt_AES(model.UserName, key, System.Text.Encoding.UTF8);
                hidjumphybh.Value = model.UserName;
            }
        }
    }
}
