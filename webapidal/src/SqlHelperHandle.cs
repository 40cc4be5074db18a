/*
 * Wraps ADO.NET SqlClient calls so that callers open one connection with RetConnection and pass it
 * to each query, command or stored-procedure method. When sqltran is set, every command built here
 * is enlisted in it, so several calls can share one transaction on that connection. Results come
 * back as DataSet/DataTable, a row count, or output parameter values read after execution.
 * UpDataTable builds one parameterized UPDATE per row and runs it through ExecuteNonQuery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace webapidal
{
    public class SqlHelperHandle
    {
        /// <summary>
        /// When non-null, it is attached to every command created afterwards; it must belong to the
        /// same connection that is passed in, and it stays in use until the caller sets it back to
        /// null.
        /// </summary>
        public SqlTransaction sqltran { get; set; }


        /// <summary>
        /// Returns an already opened connection that the caller owns and must dispose; the
        /// connection string comes from SqlHelper.CONN_STRING.
        /// </summary>
        public SqlConnection RetConnection()
        {
            SqlConnection sqlCon = new SqlConnection(SqlHelper.CONN_STRING);
            try
            {
                sqlCon.Open();
            }
            catch
            {
                // Failure to open propagates with its cause; the unopened connection is released.
                sqlCon.Dispose();
                throw;
            }
            return sqlCon;
        }


        /// <summary>
        /// 返回datatable
        /// </summary>
        public DataTable RetDataTable(SqlConnection SqlCon, string strSql)
        {
            // RetDataSet either returns a filled DataSet or throws, so the first result set of the
            // query is what comes back.
            DataSet ds = RetDataSet(SqlCon, strSql, null);
            if (ds != null)
            {
                // When the query succeeds but returns no result set, Tables is empty and indexing
                // [0] throws.
                return ds.Tables[0];
            }
            else
                return new DataTable();

        }

        /// <summary>
        /// 返回datatable
        /// </summary>
        public DataTable RetDataTable(SqlConnection SqlCon, string strSql, CommandType cmdtype, SqlParameter[] paras)
        {
            DataSet ds = RetDataSet(SqlCon, strSql, cmdtype, paras);
            if (ds != null)
            {
                return ds.Tables[0];
            }
            else
                return new DataTable();

        }

        /// <summary>
        /// 返回dataset
        /// </summary>
        public DataSet RetDataSet(SqlConnection SqlCon, string strSql, SqlParameter[] paras)
        {
            return RetDataSet(SqlCon, strSql, CommandType.Text, paras);
        }

        /// <summary>
        /// 返回dataset
        /// </summary>
        public DataSet RetDataSet(SqlConnection SqlCon, string strSql, CommandType cmdtype, SqlParameter[] paras)
        {

            // The command holds no connection of its own; it runs on SqlCon, which is not closed
            // or disposed here.
            SqlCommand sqlcmd = new SqlCommand(strSql, SqlCon);
            try
            {
                if (sqltran != null)
                {
                    sqlcmd.Transaction = sqltran;
                }
                sqlcmd.CommandType = cmdtype;
                if (paras != null)
                {
                    // Once added, each SqlParameter belongs to this command's collection, so
                    // passing the same instances to a later call makes Add throw unless they are
                    // removed first.
                    foreach (SqlParameter sqlpara in paras)
                        sqlcmd.Parameters.Add(sqlpara);
                }
                using (SqlDataAdapter sda = new SqlDataAdapter(sqlcmd))
                {
                    DataSet ds = new DataSet();
                    // Fill opens a closed connection itself and closes it again afterwards, and it
                    // loads each result set as a separate table in ds.
                    sda.Fill(ds);
                    sqlcmd.Dispose();
                    return ds;
                }
            }
            catch
            {
                // Any failure, including SQL errors, propagates to the caller, so an error is never
                // taken for an empty result.
                sqlcmd.Dispose();
                throw;
            }
        }

        /// <summary>
        /// 执行update insert delete add
        /// </summary>
        public int ExecuteNonQuery(SqlConnection SqlCon, string strSql, SqlParameter[] paras)
        {
            return ExecuteNonQuery(SqlCon, strSql, CommandType.Text, paras);
        }


        /// <summary>
        /// 执行不带参数的sql语句
        /// </summary>
        public int ExecuteNonQuery(SqlConnection SqlCon, string strSql)
        {
            return ExecuteNonQuery(SqlCon, strSql, CommandType.Text, null);
        }


        /// <summary>
        /// 执行update insert delete add
        /// </summary>
        public int ExecuteNonQuery(SqlConnection SqlCon, string strSql, CommandType cmdtype, SqlParameter[] paras)
        {

            // Unlike Fill, ExecuteNonQuery needs SqlCon to be open already.
            SqlCommand sqlcmd = new SqlCommand(strSql, SqlCon);
            sqlcmd.CommandType = cmdtype;
            if (sqltran != null)
            {
                sqlcmd.Transaction = sqltran;
            }
            if (paras != null)
            {
                foreach (SqlParameter sqlpara in paras)
                    sqlcmd.Parameters.Add(sqlpara);
            }
            // Errors propagate here too, so a caller inside sqltran can roll back.
            return sqlcmd.ExecuteNonQuery();


        }

        /// <summary>
        /// 参数化执行存储过程返回输出型的值
        /// </summary>
        public Dictionary<string, string> RetExecuteNonQuery(SqlConnection sqlCon, string strProName, SqlParameter[] paras, string[] outArrValues)
        {
            SqlCommand sqlcmd = new SqlCommand(strProName, sqlCon);
            sqlcmd.CommandType = CommandType.StoredProcedure;
            // paras must not be null here; unlike the other methods, it is not checked.
            foreach (SqlParameter sqlpara in paras)
            {
                sqlcmd.Parameters.Add(sqlpara);

            }
            if (sqltran != null)
            {
                sqlcmd.Transaction = sqltran;
            }
            // Output parameters only get their values after execution completes, which is why they
            // are read after this call.
            sqlcmd.ExecuteNonQuery();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (string strKey in outArrValues)
            {
                // Each key must match a parameter name exactly as it was added, or the indexer
                // throws; a repeated key makes Add throw, and a DBNull output becomes an empty
                // string.
                dic.Add(strKey, sqlcmd.Parameters[strKey].Value.ToString());
            }
            return dic;
        }


        /// <summary>
        /// 参数化执行存储过程返回输出型的值
        /// </summary>
        public string RetExecuteNonQuery(SqlConnection sqlCon, string strProName, SqlParameter[] paras, string outValues)
        {
            SqlCommand sqlcmd = new SqlCommand(strProName, sqlCon);
            sqlcmd.CommandType = CommandType.StoredProcedure;
            if (sqltran != null)
            {
                sqlcmd.Transaction = sqltran;
            }
            foreach (SqlParameter sqlpara in paras)
            {
                sqlcmd.Parameters.Add(sqlpara);

            }
            sqlcmd.ExecuteNonQuery();
            // The value is read from the parameter named outValues; the procedure's row count is
            // discarded.
            return sqlcmd.Parameters[outValues].Value.ToString();

        }

        /// <summary>
        /// 根据数据表dtUp的值，按主键逐行更新数据库表中指定列的值
        /// </summary>
        public void UpDataTable(SqlConnection SqlCon, string strTableName, DataTable dtUp, string keyID, string[] arrField)
        {
            string strUp = string.Empty;
            if (arrField == null) return;
            // Each row runs as its own statement, so a failure partway through leaves earlier rows
            // updated unless sqltran wraps the whole loop.
            foreach (DataRow dr in dtUp.Rows)
            {
                strUp = " update " + strTableName + " set ";
                List<SqlParameter> paras = new List<SqlParameter>();

                if (arrField != null)
                {
                    foreach (string strField in arrField)
                    {
                        // Names are numbered by position. With arrField {"Name","Age"}, table "T"
                        // and key "Id", the statement becomes " update T set Name=@p0,Age=@p1
                        // where Id=@keyValue".
                        string paraName = "@p" + paras.Count;
                        // Every field must be a column of dtUp, because Columns[strField] returns
                        // null otherwise. String columns are sent as text, and other types keep
                        // their row value, including DBNull.
                        if (dtUp.Columns[strField].DataType == typeof(System.String))
                        {
                            paras.Add(new SqlParameter(paraName, dr[strField].ToString()));
                        }
                        else
                        {
                            paras.Add(new SqlParameter(paraName, dr[strField]));
                        }
                        strUp += strField + "=" + paraName + ",";
                    }
                }
                // Trims the trailing comma of the last "col=@pN," pair. With an empty arrField it
                // would cut the space after "set" and produce invalid SQL instead.
                strUp=strUp.Substring(0,strUp.Length-1) + " where " + keyID + "=@keyValue";
                // The key value is always sent as a string, whatever the column type of keyID.
                paras.Add(new SqlParameter("@keyValue", dr[keyID].ToString()));
                ExecuteNonQuery(SqlCon, strUp, paras.ToArray());
               


            }

        }
    }

}
