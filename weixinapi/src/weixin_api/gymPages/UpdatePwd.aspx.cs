/*
 * Changes the password of the logged-in user, whose number and login type come from
 * base.GetModelLoginList in Page_Load. btnUpdate_Click first requires newpwd and confirmpwd to
 * match. It then checks oldpwd against the stored value and writes confirmpwd as the new value.
 * The member type uses wx_hyxx with hykh and hymm. The jl type uses wx_ygxx with bh and mm,
 * limited to rows with zt='正常'. Messages appear in spanTitle.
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

namespace weixin_api.gymPages
{
    public partial class UpdatePwd : BasePage
    {
        ModelLoginList model = new ModelLoginList();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The model set here is read later by btnUpdate_Click, which relies on Page_Load
            // running first in the same postback.
            model = base.GetModelLoginList();
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            SqlHelperHandle helper = new SqlHelperHandle();
            SqlConnection conn = helper.RetConnection();
            // A mismatch stops before any database query, leaving the message in spanTitle.
            if (confirmpwd.Value != newpwd.Value)
            {
                spanTitle.InnerHtml = "两次密码不相同！";
                return;
            }
            string varbh = string.Empty;
            string varconfirmpwd = string.Empty;
            varbh = model.Hideuserbh;
            varconfirmpwd = confirmpwd.Value;

            // A login type other than member or jl falls through both branches, so nothing is
            // checked or changed and no message is set.
            string logintype=model.HidType;
            string sqlUpdate = "";
            if (logintype == "member")
            {
                sqlUpdate = "select * from  wx_hyxx  where   hykh=@hykh  and  hymm=@hymm ";
                SqlParameter[] paramsCheck = new SqlParameter[2];
                paramsCheck[0] = new SqlParameter("@hykh", SqlDbType.VarChar);
                paramsCheck[1] = new SqlParameter("@hymm", SqlDbType.VarChar);
                paramsCheck[0].Value = varbh;
                paramsCheck[1].Value = oldpwd.Value;
                DataTable dtCheck = SqlHelper.ExecuteTable(sqlUpdate, paramsCheck);
                // A null check result skips the old-password test, so the update below still runs;
                // only a non-null table with zero rows stops it.
                if (dtCheck != null)
                {
                    if (dtCheck.Rows.Count==0)
                    {
                        spanTitle.InnerHtml = "密码错误，请重新输入！";
                        return;
                    }
                }

                sqlUpdate = " update  wx_hyxx  set  hymm=@hymm  where  hykh=@hykh ";
                SqlParameter[] paramUpdate = new SqlParameter[2];
                paramUpdate[0] = new SqlParameter("@hykh", SqlDbType.VarChar);
                paramUpdate[1] = new SqlParameter("@hymm", SqlDbType.VarChar);
                paramUpdate[0].Value = varbh;
                paramUpdate[1].Value = varconfirmpwd;
                // The new value is confirmpwd, which equals newpwd after the first check.
                helper.ExecuteNonQuery(conn, sqlUpdate, paramUpdate);
            }
            else if (logintype == "jl")
            {
                //更新密码
                sqlUpdate = "select * from  wx_ygxx  where  bh=@bh  and  mm=@mm and zt='正常' ";
                SqlParameter[] paramsCheck = new SqlParameter[2];
                paramsCheck[0] = new SqlParameter("@bh", SqlDbType.VarChar);
                paramsCheck[1] = new SqlParameter("@mm", SqlDbType.VarChar);
                paramsCheck[0].Value = varbh;
                paramsCheck[1].Value = oldpwd.Value;
                DataTable dtCheck = SqlHelper.ExecuteTable(sqlUpdate, paramsCheck);
                if (dtCheck != null )
                {
                    if (dtCheck.Rows.Count == 0)
                    {
                        spanTitle.InnerHtml = "密码错误，请重新输入！";
                        return;
                    }


                }
                // The update repeats the zt='正常' filter, so only rows that pass the same status
                // test as the check can change.
                sqlUpdate = "update  wx_ygxx  set  mm=@mm  where  bh=@bh  and  zt='正常' ";
                SqlParameter[] paramUpdate = new SqlParameter[2];
                paramUpdate[0] = new SqlParameter("@bh", SqlDbType.VarChar);
                paramUpdate[1] = new SqlParameter("@mm", SqlDbType.VarChar);
                paramUpdate[0].Value = varbh;
                paramUpdate[1].Value = varconfirmpwd;
                helper.ExecuteNonQuery(conn, sqlUpdate, paramUpdate);
            }
            
        }
    }
}
