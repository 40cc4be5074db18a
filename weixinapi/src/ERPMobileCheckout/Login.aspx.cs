/*
 * Handles the mobile login form. On submit it matches the account and password against a member
 * table or a staff table, chosen by the hidden login-type field. It then records the login through
 * BLLLoginList and redirects to the member course page or the student subscription page.
 * Validation messages are written into spanTitle. Page_Load only displays the version text read
 * from ver.txt.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Data;
using webapidal;

namespace ERPMobileCheckout
{
    public partial class Login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, including postbacks. It throws if ver.txt is absent.
            lblVer.InnerText = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath("~/ver.txt"));
            if (!IsPostBack)
            {

            }
        }

        #region  登陆
        protected void btnLogin_Click(object sender, EventArgs e)
        {
            BLLLoginList bll = new BLLLoginList();
            // Clears the previous message so that an old error is not shown after a retry.
            this.spanTitle.InnerHtml = "";

            if (string.IsNullOrEmpty(username.Value))
            {
                this.spanTitle.InnerHtml = "登录账户不能为空！";
                return;
            }
            string msg = string.Empty;
            string bh = string.Empty;
            string jlname = string.Empty;

            string strSql = "";


            // Login-type values other than "", "member" and "jl" match no branch below and end
            // with neither a message nor a redirect.
            if (hidlogintype.Value == "")
            {
                this.spanTitle.InnerHtml = "请选择登录类型！";
                return;
            }

            if (hidlogintype.Value == "member")
            {
                // The entered account may match either the card number or the mobile number. If
                // several rows match, only the first is used.
                strSql = "select * from  wx_hyxx  where  (hykh=@hykh or mobileno=@hykh) and  hymm=@hymm ";

                SqlParameter[] paras = new SqlParameter[]
                 {
                    new SqlParameter("@hykh", SqlDbType.VarChar),
                    new SqlParameter("@hymm", SqlDbType.VarChar)
                 };
                // The account is trimmed but the password is not, so spaces around the password
                // take part in the comparison.
                paras[0].Value = username.Value.Trim();
                paras[1].Value = password.Value;

                DataTable dtPassword = webapidal.SqlHelper.ExecuteTable(strSql, paras);
                if (dtPassword != null && dtPassword.Rows.Count > 0)
                {
                    weixin_api.Model.ModelAccount model = new weixin_api.Model.ModelAccount();
                    model.UserName = dtPassword.Rows[0]["hykh"].ToString();
                    model.UserPwd = dtPassword.Rows[0]["hymm"].ToString();
                    model.UserBh = dtPassword.Rows[0]["hykh"].ToString();
                    model.HidType = "member";
                    bh = dtPassword.Rows[0]["hykh"].ToString();
                    // LoginAccountInfo can refuse the login and fill msg. In that case the message
                    // is shown and no redirect happens.
                    if (!bll.LoginAccountInfo(model, ref msg))
                    {
                        this.spanTitle.InnerHtml = msg;
                        return;
                    }
                    // Response.Redirect ends the response by default, so nothing after it runs.
                    // The card number goes to MemberCourse as bh.
                    Response.Redirect("~/gymPages/MemberCourse.aspx?bh=" + bh);
                }
                else { this.spanTitle.InnerHtml = "用户名或密码错误！"; }
            }
            else if (hidlogintype.Value == "jl")
            {
                // Staff rows must have status '正常'. Either the staff number or the staff name is
                // accepted as the account.
                strSql = "select * from  wx_ygxx  where ( bh=@bh or ygmc=@bh) and  mm=@mm and zt='正常' ";
                SqlParameter[] paras = new SqlParameter[]
                 {
                    new SqlParameter("@bh", SqlDbType.VarChar),
                    new SqlParameter("@mm", SqlDbType.VarChar)
                 };
                paras[0].Value = username.Value.Trim();
                paras[1].Value = password.Value;

                DataTable dtPassword = webapidal.SqlHelper.ExecuteTable(strSql, paras);
                if (dtPassword != null && dtPassword.Rows.Count > 0)
                {
                    weixin_api.Model.ModelAccount model = new weixin_api.Model.ModelAccount();
                    model.UserName = dtPassword.Rows[0]["ygmc"].ToString();
                    model.UserPwd = dtPassword.Rows[0]["mm"].ToString();
                    model.UserBh = dtPassword.Rows[0]["bh"].ToString();
                    model.HidType = "jl";
                    jlname = dtPassword.Rows[0]["ygmc"].ToString();
                    if (!bll.LoginAccountInfo(model, ref msg))
                    {
                        this.spanTitle.InnerHtml = msg;
                        return;
                    }
                    // Passes the staff name (ygmc), not the staff number, as jlid. UpdatePwdNew's
                    // back button passes the name the same way.
                    Response.Redirect("~/gymPages/StudentSubscribe.aspx?jlid=" + jlname);
                }
                else { this.spanTitle.InnerHtml = "用户名或密码错误！"; }
            }
        }
        #endregion
    }
}
