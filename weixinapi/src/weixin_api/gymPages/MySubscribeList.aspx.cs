/*
 * Puts the logged-in user's name, after Crypto.Encrypt_AES with the key field and UTF-8, into the
 * hidsubcribemember hidden field.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using weixin_apicommon;
using webapidal;
using weixin_api.Model;
using System.Text;
using Client.Common;

namespace weixin_api.gymPages
{
    public partial class MySubscribeList : BasePage
    {
        ModelLoginList model = new ModelLoginList();
        string key = "11111111111111111111111111111111";
        protected void Page_Load(object sender, EventArgs e)
        {
            model = base.GetModelLoginList();
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            // A null model or an empty UserName sets the field to an empty string instead of
            // calling Crypto.Encrypt_AES.
            if (model != null && !string.IsNullOrEmpty(model.UserName))
            {
                hidsubcribemember.Value = Crypto.Encrypt_AES(model.UserName, key, System.Text.Encoding.UTF8);  
            }
            else
            {
                hidsubcribemember.Value = "";
            }
        }
    }
}
