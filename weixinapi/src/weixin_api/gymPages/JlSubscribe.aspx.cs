/*
 * Fills two hidden fields with the coach identifier: one AES-encrypted with the field key and
 * Base64-encoded, the other as plain text. The value comes from the "jlid" query string when
 * present, otherwise from the logged-in user's name returned by GetModelLoginList.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using webapidal;
using Client.Common;

namespace weixin_api.gymPages
{
    public partial class JlSubscribe : weixin_apicommon.BasePage
    {
        weixin_api.Model.ModelLoginList model = new weixin_api.Model.ModelLoginList();
        string key = "11111111111111111111111111111111";
        protected void Page_Load(object sender, EventArgs e)
        {
            model = GetModelLoginList();
            // Lets pages from any origin read this response under CORS.
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            if (!string.IsNullOrEmpty(Request.QueryString["jlid"]))
            {
                // The Base64 output can contain '+'. Decrypt_AES restores it if it comes back as
                // %2B.
                hidjlid.Value = Crypto.Encrypt_AES(Request.QueryString["jlid"].ToString(), key, Encoding.UTF8);
            }
            else
            {
                hidjlid.Value = Crypto.Encrypt_AES(model.UserName, key, Encoding.UTF8);
            }
            if (!string.IsNullOrEmpty(Request.QueryString["jlid"]))
            {
                hidjumpjl.Value = Request.QueryString["jlid"].ToString();
            }
            else
            {
                hidjumpjl.Value = model.UserName;
            }
        }
    }
}
