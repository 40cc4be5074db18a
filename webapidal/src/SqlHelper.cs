/*
 * Runs SQL against the connection string named ConnectionString and returns the first result
 * table, opening a new connection for each call.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace webapidal
{
    public class SqlHelper
    {
        /// <summary>
        /// 站点Web.config中的连接字符串
        /// </summary>
        public static readonly string CONN_STRING = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;

        /// <summary>
        /// 返回第一个结果表，没有结果集时返回null，查询失败时抛出异常
        /// </summary>
        public static DataTable ExecuteTable(string strSql)
        {
            return ExecuteTable(strSql, null);
        }

        /// <summary>
        /// 参数化查询，返回第一个结果表，没有结果集时返回null，查询失败时抛出异常
        /// </summary>
        public static DataTable ExecuteTable(string strSql, SqlParameter[] paras)
        {
            // The using block disposes the connection after the table is taken, and the returned
            // DataTable holds no link to that connection.
            using (SqlConnection sqlCon = new SqlConnection(CONN_STRING))
            {
                DataSet ds = new SqlHelperHandle().RetDataSet(sqlCon, strSql, paras);
                if (ds.Tables.Count == 0)
                {
                    return null;
                }
                return ds.Tables[0];
            }
        }
    }
}
