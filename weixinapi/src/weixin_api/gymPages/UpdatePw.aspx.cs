/*
 * Changes a member's or staff member's password. Page_Load reads the account number, type and name
 * from the query string into instance fields on every request. The update button checks the old
 * password against the matching table and then writes the new one. The back button returns to the
 * member or staff landing page. The fields are not kept between requests, so Page_Load must fill
 * them before the click handlers run, which ASP.NET's page lifecycle does on postback.
 */
using System;
using System.Data.SqlClient;
using webapidal;
using System.Data;

namespace weixin_api.gymPages
{
    public partial class UpdatePwdNew : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // An absent query key gives null, and ToString then throws NullReferenceException. All
            // three keys are therefore required on every request, including postbacks.
            bh = Request.QueryString["bh"].ToString();
            pwtype = Request.QueryString["type"].ToString();
            name = Request.QueryString["name"].ToString();
            // Only "member" and "jl" take effect in btnUpdate_Click and the back button.
            hidtype = pwtype;
            if (!IsPostBack)
            {
            }
        }

        //修改密码
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            SqlHelperHandle sqlHelp = new SqlHelperHandle();
            // This connection is used only by the UPDATE statements. The old-password checks go
            // through SqlHelper.ExecuteTable.
            SqlConnection cn = sqlHelp.RetConnection();

            // New and confirmed passwords are compared before any database access.
            if (confirmpwd.Value != newpwd.Value)
            {
                this.spanTitle.InnerHtml = "两次密码不相同！";
                return;
            }

            _mm = confirmpwd.Value;

            string strSql = "";

            if (hidtype == "member")
            {
                strSql = "select * from  wx_hyxx  where   hykh=@hykh  and  hymm=@hymm ";
                SqlParameter[] ParamCheck = new SqlParameter[]
                 {
                    new SqlParameter("@hykh", SqlDbType.VarChar),
                    new SqlParameter("@hymm", SqlDbType.VarChar)
                 };
                ParamCheck[0].Value = bh;
                ParamCheck[1].Value = oldpwd.Value;
                DataTable dtByHykh = webapidal.SqlHelper.ExecuteTable(strSql, ParamCheck);
                // Zero matching rows means the old password does not match this card number.
                if (dtByHykh != null && dtByHykh.Rows.Count == 0)
                {
                    this.spanTitle.InnerHtml = "密码错误，请重新输入！";
                    return;
                }

                // The UPDATE is keyed by card number alone, and the new password comes from the
                // confirm field. No success message is written here.
                strSql = " update  wx_hyxx  set  hymm=@hymm  where  hykh=@hykh ";
                SqlParameter[] Param = new SqlParameter[]
                 {
                    new SqlParameter("@hykh", SqlDbType.VarChar),
                    new SqlParameter("@hymm", SqlDbType.VarChar)
                 };
                Param[0].Value = bh;
                Param[1].Value = _mm;
                sqlHelp.ExecuteNonQuery(cn, strSql, Param);

            }
            else if (hidtype == "jl")
            {
                strSql = "select * from  wx_ygxx  where  bh=@bh  and  mm=@mm and zt='正常' ";
                SqlParameter[] ParamCheck = new SqlParameter[]
                 {
                    new SqlParameter("@bh", SqlDbType.VarChar),
                    new SqlParameter("@mm", SqlDbType.VarChar)
                 };
                ParamCheck[0].Value = bh;
                ParamCheck[1].Value = oldpwd.Value;
                DataTable dtByHykh = webapidal.SqlHelper.ExecuteTable(strSql, ParamCheck);
                if (dtByHykh != null && dtByHykh.Rows.Count == 0)
                {
                    this.spanTitle.InnerHtml = "密码错误，请重新输入！";
                    return;
                }
                // Like the check above, this is limited to staff with status '正常'.
                strSql = "update  wx_ygxx  set  mm=@mm  where  bh=@bh  and  zt='正常' ";
                SqlParameter[] Param = new SqlParameter[]
                 {
                    new SqlParameter("@bh", SqlDbType.VarChar),
                    new SqlParameter("@mm", SqlDbType.VarChar)
                 };
                Param[0].Value = bh;
                Param[1].Value = _mm;
                sqlHelp.ExecuteNonQuery(cn, strSql, Param);
            }
        }

        protected void btnBack_Click(object sender, EventArgs e)
        {
            if (hidtype == "member")
            {
                // Members return to MemberCourse with bh. Staff return to StudentSubscribe with
                // the name as jlid, matching Login's redirect.
                Response.Redirect("MemberCourse.aspx?bh=" + bh);
            }
            else
            {
                Response.Redirect("StudentSubscribe.aspx?jlid=" + name);
            }
        }
        private string bh = "";
        private string pwtype = "";
        private string _mm = string.Empty;
        private string hidtype = "";
        private string name = "";
    }
}
