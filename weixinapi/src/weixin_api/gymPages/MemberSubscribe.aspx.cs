/*
 * Fills hidden fields from five query values. kcjl, kcmch, jlid and hybh each appear once after
 * Crypto.Encrypt_AES with the key field and UTF-8, and again as plain text. jumpbh is copied plain
 * and is also exposed as JumpBh. A wx_hyxx lookup whose hykh equals hybh fills hidhyxm.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using webapidal;
using weixin_api.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using weixin_apicommon;
using Client.Common;

namespace weixin_api.gymPages
{
    /// <summary>
    /// 会员--  选择预约
    /// </summary>
    public partial class MemberSubscribe : BasePage
    {
        ModelLoginList model = new ModelLoginList();
        string key = "11111111111111111111111111111111";
        protected void Page_Load(object sender, EventArgs e)
        {
            model = base.GetModelLoginList();

            Response.AddHeader("Access-Control-Allow-Origin", "*");
            // Each of these query parameters must be present: a missing one makes QueryString
            // return null, and the ToString call throws NullReferenceException.
            hidjl.Value = Crypto.Encrypt_AES(Request.QueryString["kcjl"].ToString(), key, System.Text.Encoding.UTF8);
            hidmch.Value = Crypto.Encrypt_AES(Request.QueryString["kcmch"].ToString(), key, System.Text.Encoding.UTF8);

            texthidjl.Value =Request.QueryString["kcjl"].ToString();
            texthidmch.Value = Request.QueryString["kcmch"].ToString();


            hidsjid.Value = Crypto.Encrypt_AES(Request.QueryString["jlid"].ToString(), key, System.Text.Encoding.UTF8);

            innnerhidsjid.Value = Request.QueryString["jlid"].ToString();

            hidhybh.Value = Crypto.Encrypt_AES(Request.QueryString["hybh"].ToString(), key, System.Text.Encoding.UTF8);

            jumpbh.Value = Request.QueryString["jumpbh"].ToString();

            innerhidhybh.Value = Request.QueryString["hybh"].ToString();
            innerhidjl.Value = Request.QueryString["kcjl"].ToString();
            innerhidmch.Value = Request.QueryString["kcmch"].ToString();

            string sql = "select * from  wx_hyxx  where  hykh=@hykh ";
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@hykh", SqlDbType.VarChar);
            // The lookup reads innerhidhybh.Value, so it must run after that field is set from
            // hybh; the parameter keeps the value out of the SQL text.
            param[0].Value = innerhidhybh.Value;
            DataTable dt = SqlHelper.ExecuteTable(sql, param);
            // A null table and a table with no rows both leave hidhyxm empty; when several rows
            // match, only the first row's hyxm is used.
            if (dt != null ){
                if(dt.Rows.Count>0){
                    hidhyxm.Value=dt.Rows[0]["hyxm"].ToString();
                }else
                {
                    hidhyxm.Value="";
                }
            }
            else
            {
                hidhyxm.Value="";
            }
            JumpBh=jumpbh.Value;

            jumpjlid.Value = Request.QueryString["jlid"].ToString();
            jumpkcmch.Value = Request.QueryString["kcmch"].ToString();
            jumpkcjl.Value = Request.QueryString["kcjl"].ToString();

        }

        public string JumpBh
        {
            get;
            set;
        }
        
    }
}
