/*
 * Records a login as a row in wx_login keyed by a newly generated sign id, then rebuilds that
 * login later from the stored id. GetCurrentModelLoginList finds a row only after LoginAccountInfo
 * has succeeded, because it looks up the id that LoginAccountInfo passes to LoginCookiesInfo after
 * the insert.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using weixin_api.Model;

namespace webapidal
{
    /// <summary>
    /// 登录信息：保存在wx_login表中，以UserSignID写入Cookies
    /// </summary>
    public class BLLLoginList
    {
        public bool LoginAccountInfo(ModelAccount model, ref string msg)
        {
            // Format N gives 32 hex digits without hyphens, which fits inside the 50-character
            // column.
            string signId = Guid.NewGuid().ToString("N");
            string strSql = "insert into wx_login (UserSignID,Hideuserbh,HidType,UserName,UserPwd) values (@UserSignID,@Hideuserbh,@HidType,@UserName,@UserPwd)";
            SqlParameter[] paras = {
                new SqlParameter("@UserSignID", SqlDbType.VarChar, 50) { Value = signId },
                new SqlParameter("@Hideuserbh", SqlDbType.VarChar, 50) { Value = model.UserBh },
                new SqlParameter("@HidType", SqlDbType.VarChar, 20) { Value = model.HidType },
                new SqlParameter("@UserName", SqlDbType.VarChar, 50) { Value = model.UserName },
                new SqlParameter("@UserPwd", SqlDbType.VarChar, 50) { Value = model.UserPwd } };
            SqlHelperHandle sqlHelper = new SqlHelperHandle();
            SqlConnection conn = sqlHelper.RetConnection();
            try
            {
                sqlHelper.ExecuteNonQuery(conn, strSql, paras);
            }
            catch (Exception ex)
            {
                msg = "登录失败：" + ex.Message;
                return false;
            }
            finally
            {
                // Runs on both success and failure, so the connection is closed before either
                // return.
                if (conn != null)
                {
                    conn.Close();
                }
            }
            // Reached only when the insert did not throw, so the id is never handed out for a row
            // that was not written.
            new LoginCookiesInfo().UserSignID = signId;
            return true;
        }

        public ModelLoginList GetCurrentModelLoginList(ref string msg)
        {
            string signId = new LoginCookiesInfo().UserSignID;
            // An empty or missing id means no login was recorded for this caller, and msg tells
            // the two null outcomes apart.
            if (string.IsNullOrEmpty(signId))
            {
                msg = "未登录";
                return null;
            }
            SqlParameter[] paras = { new SqlParameter("@UserSignID", SqlDbType.VarChar, 50) { Value = signId } };
            // Query exceptions are not caught here and reach the caller.
            DataTable dt = SqlHelper.ExecuteTable("select * from wx_login where UserSignID=@UserSignID", paras);
            if (dt == null || dt.Rows.Count == 0)
            {
                msg = "登录已失效";
                return null;
            }
            // Only the first matching row is used.
            DataRow dr = dt.Rows[0];
            ModelLoginList model = new ModelLoginList();
            model.Hideuserbh = dr["Hideuserbh"].ToString();
            model.HidType = dr["HidType"].ToString();
            model.UserName = dr["UserName"].ToString();
            model.UserPwd = dr["UserPwd"].ToString();
            model.UserSignID = signId;
            return model;
        }
    }
}
