/*
 * Reads the query values hyno, jl, kc, jumpjlid, jumpkcmch and jumpkcjl into the page. hyno, jl
 * and kc go into hidden fields after Crypto.Encrypt_AES with the key field and UTF-8. hyno and the
 * three jump values are also kept as plain text, both in hidden fields and in the public Jmjl,
 * Jmkcmch, Jmkcjl and JmBh properties.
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
    public partial class MySubscribe : BasePage
    {
        ModelLoginList model = new ModelLoginList();
        string key = "11111111111111111111111111111111";
        protected void Page_Load(object sender, EventArgs e)
        {
            model = base.GetModelLoginList();

            Response.AddHeader("Access-Control-Allow-Origin", "*");
            // Every one of these six parameters is required; if one is absent, QueryString returns
            // null and ToString throws NullReferenceException.
            hidmemberinfo.Value = Crypto.Encrypt_AES(Request.QueryString["hyno"].ToString(), key, System.Text.Encoding.UTF8);
            hidjl.Value = Crypto.Encrypt_AES(Request.QueryString["jl"].ToString(), key, System.Text.Encoding.UTF8);
            hidkc.Value = Crypto.Encrypt_AES(Request.QueryString["kc"].ToString(), key, System.Text.Encoding.UTF8);

            Jmjl = Request.QueryString["jumpjlid"].ToString();
            jmjl.Value = Request.QueryString["jumpjlid"].ToString();
            Jmkcmch = Request.QueryString["jumpkcmch"].ToString();
            jmkcmch.Value = Request.QueryString["jumpkcmch"].ToString();
            Jmkcjl = Request.QueryString["jumpkcjl"].ToString();
            jmkcjl.Value = Request.QueryString["jumpkcjl"].ToString();
            // JmBh holds the plain hyno that is also passed through Crypto.Encrypt_AES into
            // hidmemberinfo above.
            JmBh = Request.QueryString["hyno"].ToString();
            jmhybh.Value = Request.QueryString["hyno"].ToString();
        }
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

    }
}
