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
            bh = Request.QueryString["bh"].ToString();
            pwtype = Request.QueryString["type"].ToString();
            name = Request.QueryString["name"].ToString();
            hidtype = pwtype;
            if (!IsPostBack)
            {
            }
        }

        //修改密码
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            BLLLoginList bll = new BLLLoginList();
            SqlHelperHandle sqlHelp = new SqlHelperHandle();
            SqlConnection cn = sqlHelp.RetConnection();

            if (confirmpwd.Value != newpwd.Value)
            {
                this.spanTitle.InnerHtml = "两次密码不相同！";
                return;
            }

            _Hykh = bh;
            _mm = confirmpwd.Value;

            string strSqlCount = "";

            if (hidtype == "member")
            {
                strSqlCount = "select * from  wx_hyxx  where   hykh=@hykh  and  hymm=@hymm ";
                SqlParameter[] ParamCount = new SqlParameter[]
                 {
                    new SqlParameter("@hykh", SqlDbType.VarChar),
                    new SqlParameter("@hymm", SqlDbType.VarChar)
                 };
                ParamCount[0].Value = _Hykh;
                ParamCount[1].Value = oldpwd.Value;
                DataTable dtByHykh = webapidal.SqlHelper.ExecuteTable(strSqlCount, ParamCount);
                if (dtByHykh != null && dtByHykh.Rows.Count == 0)
                {
                    this.spanTitle.InnerHtml = "密码错误，请重新输入！";
                    return;
                }

                strSqlCount = " update  wx_hyxx  set  hymm=@hymm  where  hykh=@hykh ";
                SqlParameter[] Param = new SqlParameter[]
                 {
                    new SqlParameter("@hykh", SqlDbType.VarChar),
                    new SqlParameter("@hymm", SqlDbType.VarChar)
                 };
                Param[0].Value = _Hykh;
                Param[1].Value = _mm;
                sqlHelp.ExecuteNonQuery(cn, strSqlCount, Param);

            }
            else if (hidtype == "jl")
            {
                strSqlCount = "select * from  wx_ygxx  where  bh=@bh  and  mm=@mm and zt='正常' ";
                SqlParameter[] ParamCount = new SqlParameter[]
                 {
                    new SqlParameter("@bh", SqlDbType.VarChar),
                    new SqlParameter("@mm", SqlDbType.VarChar)
                 };
                ParamCount[0].Value = _Hykh;
                ParamCount[1].Value = oldpwd.Value;
                DataTable dtByHykh = webapidal.SqlHelper.ExecuteTable(strSqlCount, ParamCount);
                if (dtByHykh != null && dtByHykh.Rows.Count == 0)
                {
                    this.spanTitle.InnerHtml = "密码错误，请重新输入！";
                    return;
                }
                strSqlCount = "update  wx_ygxx  set  mm=@mm  where  bh=@bh  and  zt='正常' ";
                SqlParameter[] Param = new SqlParameter[]
                 {
                    new SqlParameter("@bh", SqlDbType.VarChar),
                    new SqlParameter("@mm", SqlDbType.VarChar)
                 };
                Param[0].Value = _Hykh;
                Param[1].Value = _mm;
                sqlHelp.ExecuteNonQuery(cn, strSqlCount, Param);
            }
        }

        protected void btnBack_Click(object sender, EventArgs e)
        {
            if (hidtype == "member")
            {
                Response.Redirect("MemberCourse.aspx?bh=" + bh);
            }
            else
            {
                Response.Redirect("StudentSubscribe.aspx?jlid=" + name);
            }
        }
        private string bh = "";
        private string pwtype = "";
        private string _Hykh = string.Empty;
        private string _mm = string.Empty;
        private string hidtype = "";
        private string name = "";
    }
}
