/*
 * Fills hidden fields from the login model, with UserName, HidType and Hideuserbh going into
 * updatejlname, updatelogintype and updateygbh. When present, the jlid and jumpjl query values are
 * also copied in, with no encryption.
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
    public partial class StudentSubscribe : BasePage
    {
        ModelLoginList model = new ModelLoginList();
        protected void Page_Load(object sender, EventArgs e)
        {
            model = base.GetModelLoginList();          
            updatejlname.Value = model.UserName;
            updatelogintype.Value = model.HidType;
            updateygbh.Value = model.Hideuserbh;
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            // An empty or missing jlid or jumpjl leaves hidkcjl or hidejumpjl untouched by this
            // method.
            if (!string.IsNullOrEmpty(Request.QueryString["jlid"]))
            {
                hidkcjl.Value = Request.QueryString["jlid"].ToString();
            }
            if (!string.IsNullOrEmpty(Request.QueryString["jumpjl"]))
            {
                hidejumpjl.Value = Request.QueryString["jumpjl"].ToString();
            }
           
        }
    }
}
