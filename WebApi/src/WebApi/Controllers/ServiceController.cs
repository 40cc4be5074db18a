/*
 * Exposes an ASP.NET Web API controller that issues per-staff tokens and reads and writes booking
 * data held in SQL Server tables prefixed wx_. Read actions run one parameterized query through
 * the static SqlHelper and return a {result, msg} object in which msg is the DataTable serialized
 * to a JSON string; failures come back the same way with result "error". Write actions take one
 * SqlConnection from SqlHelperHandle, run each statement on it through ExecuteNonQuery, and close
 * it in a finally block. PostData is a single entry point that picks its work from the oper and
 * tablename fields of the posted JSON, while BookCourse repeats the booking insert for a JSON
 * string passed in the query. GetToken keeps tokens in HttpRuntime.Cache and mirrors each new one
 * into wx_Token.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Server.Common;
using Server.Models;
using weixin_api.Model;
using webapidal;

namespace WebApi.Controllers
{
    /// <summary>
    /// Because AllowAnonymous is present, the Web API AuthorizeAttribute skips its check, so every
    /// action in this controller can be reached without an authenticated user. The CORS rule
    /// accepts any origin and any request header for the four listed HTTP methods.
    /// </summary>
    [AllowAnonymous]
    [Authorize]
    [EnableCors("*", "*", "GET,POST,PUT,DELETE")]
    public class ServiceController : ApiController
    {
        /// <summary>
        /// Returns a token for a numeric staff id and reuses the cached one until it expires. A
        /// staffId of "abc" or "" fails TryParse and yields ParameterError without touching the
        /// cache or the database, while "12" goes on with the cache key "12". The serialized string
        /// is turned into the response by toJson.
        /// </summary>
        public HttpResponseMessage GetToken(string staffId)
        {
            ResultMsg res = null;
            int userid = 0;
            if (string.IsNullOrEmpty(staffId) || !int.TryParse(staffId, out userid))
            {
                res = new ResultMsg();
                res.StatusCode = (int)StatusCodeEnum.ParameterError;
                res.Info = StatusCodeEnum.ParameterError.GetEnumText();
                res.Data = "";
                // The early return sends Data as an empty string, not as null, so clients see the
                // same shape as a success reply.
                return JsonConvert.SerializeObject(res).toJson();
            }
            // The cache key is the parsed id written back as text, so "012" and "12" both become
            // key "12" and share one token.
            Token tokenInfo = (Token)HttpRuntime.Cache.Get(userid.ToString());
            if (tokenInfo == null)
            {
                tokenInfo = new Token();
                tokenInfo.StaffId = userid;
                // A fresh GUID is the token value, and the expiry is one day after the server's
                // local time.
                tokenInfo.SignToken = Guid.NewGuid();
                tokenInfo.ExpireTime = DateTime.Now.AddDays(1);
                // The expiry is absolute at ExpireTime, and TimeSpan.Zero is the cache's
                // no-sliding value, so reads do not extend the token's life. The cache entry is
                // written before the database, so a database failure below still leaves a cached
                // token that is returned to the caller and reused on later calls.
                HttpRuntime.Cache.Insert(tokenInfo.StaffId.ToString(), tokenInfo, null, tokenInfo.ExpireTime, TimeSpan.Zero);
                SqlConnection conn = null;
                try
                {
                    var sqlHelper = new SqlHelperHandle();
                    conn = sqlHelper.RetConnection();
                    // The delete runs before the insert on the same connection, which replaces any
                    // earlier row for this StaffId with the new token.
                    string deleteOldToken = "delete from wx_Token where StaffId=@StaffId ";
                    string insertNewToken = string.Format("INSERT INTO wx_Token (StaffId,SignToken,ExpireTime) VALUES (@StaffId,@SignToken,@ExpireTime) ");
                    SqlParameter[] parasUpdate = 
                    {
                    new SqlParameter("@StaffId", SqlDbType.Int),
                    new SqlParameter("@SignToken",SqlDbType.VarChar,100),
                    new SqlParameter("@ExpireTime",SqlDbType.VarChar,100),
                    };

                    parasUpdate[0].Value = tokenInfo.StaffId;
                    parasUpdate[1].Value = tokenInfo.SignToken.ToString();
                    // ExpireTime is stored as text through DateTime.ToString(), so its layout
                    // follows the server's current culture rather than a fixed pattern. The GUID
                    // is stored in its default hyphenated string form.
                    parasUpdate[2].Value = tokenInfo.ExpireTime.ToString();

                    sqlHelper.ExecuteNonQuery(conn, deleteOldToken, new SqlParameter[] { new SqlParameter("@StaffId", tokenInfo.StaffId) });
                    sqlHelper.ExecuteNonQuery(conn, insertNewToken, parasUpdate);
                }
                catch (Exception ex)
                {
                    // A failure of either statement is only logged. The method still falls through
                    // and returns the new token with status OK.
                    LogHelper.Info("token:" + ex.Message ?? "", LogType.Overall);
                }
                finally
                {
                    if (conn != null)
                    {
                        conn.Close();
                    }
                }
            }
            // Cache hits skip straight to this point, so the database is written only when a token
            // is created, not on every call.
            res = new ResultMsg();
            // A successful reply carries the HTTP 200 value in StatusCode, while the parameter
            // error above uses the StatusCodeEnum value.
            res.StatusCode = (int)HttpStatusCode.OK;
            res.Info = "";
            res.Data = tokenInfo;
            return JsonConvert.SerializeObject(res).toJson();
        }
       /// <summary>
       /// 获取课程列表
       /// </summary>
       /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetKCType(string mch)
        {
            // Returns each distinct xmmch value found in wx_sjjl. If ExecuteTable gives null or an
            // empty table, the reply is result "ok" with msg "[]", so both success branches hand
            // back msg as JSON text.
            DataTable dt = null;
            try
            {
                string strSql = string.Format(" select distinct xmmch  from wx_sjjl ");
                dt = SqlHelper.ExecuteTable(strSql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // JsonConvert serializes a DataTable as an array of row objects keyed by
                    // column name. That array is placed in msg as a string, so the client must
                    // parse msg separately from the outer JSON.
                    return Json(new { result = "ok", msg = JsonConvert.SerializeObject(dt) });
                }
                else
                    return Json(new { result = "ok", msg = "[]" });
            }
            catch (Exception ex)
            {
                return Json(new { result = "error", msg = ex.Message });
            }
        }

        /// <summary>
        /// 根据课程类别获取课程
        /// </summary>
        /// <param name="kcjl"></param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetJlCourses(string kcjl)
        {
            // Returns the bookings that belong to one kcjl value, each joined to its detail and
            // course rows. The comma joins require that wx_hyyd.kcmxid matches a wx_hykcmx.id and
            // that this row's kcid matches a wx_hykc.id, so a booking missing either match is left
            // out.
            DataTable dt = null;
            try
            {
                // The booking id is aliased as ydid so it stays apart from hykc.id, which is also
                // selected. The ydid and kcmxid columns match the parameters that SignIn takes.
                string strSql = string.Format(" select hyyd.id  as ydid,sjjlid,hybh,hyxm,hykc.mch,hykc.id , hykcmx.xh,hykc.kcmch,hykc.kcjl,hykcmx.kssj,hykcmx.jssj,ydrq,qdrq,hykcmx.bz,hyyd.kcmxid from wx_hyyd as hyyd ,wx_hykc as hykc,wx_hykcmx as hykcmx where hyyd.kcmxid = hykcmx.id and hykcmx.kcid = hykc.id and hykc.kcjl = @kcjl  ");
                SqlParameter[] parm = { new SqlParameter("@kcjl", SqlDbType.VarChar) };
                parm[0].Value = kcjl;
                dt = SqlHelper.ExecuteTable(strSql, parm);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Json(new { result = "ok", msg = JsonConvert.SerializeObject(dt) });
                }
                else
                    return Json(new { result = "ok", msg = "[]" });
            }
            catch (Exception ex)
            {
                return Json(new { result = "error", msg = ex.Message });
            }
        }

        /// <summary>
        /// 根据课程获取预约 成员
        /// </summary>
        /// <param name="kcm"></param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetMemberSubscribe(string kcm, string kcjlmc)
        {
            // Builds the base join of bookings, detail rows and courses, then narrows it according
            // to kcm.
            DataTable dt = null;
            try
            {
                string strSql = string.Format(" select hyyd.id  as ydid,sjjlid,hybh,hyxm,hykc.mch,hykc.id , hykcmx.xh,hykc.kcmch,hykc.kcjl,hykcmx.kssj,hykcmx.jssj,ydrq,qdrq,hykcmx.bz ,hyyd.kcmxid from wx_hyyd as hyyd ,wx_hykc as hykc,wx_hykcmx as hykcmx where hyyd.kcmxid = hykcmx.id and hykcmx.kcid=hykc.id ");
                // When kcm is null or empty, no filter is added and every joined booking is
                // returned. When kcm is "All", only kcjl must equal kcjlmc, so kcjlmc "A" returns
                // bookings of every course whose kcjl is "A". Any other kcm must match kcmch and
                // kcjlmc together.
                if (!string.IsNullOrEmpty(kcm))
                {
                    if (kcm == "All")
                    {
                        strSql += string.Format("  and  hykc.kcjl=@kcjlmc ");
                    }
                    else
                    {
                        strSql += string.Format("  and  hykc.kcjl=@kcjlmc and  hykc.kcmch=@kcm ");
                    }
                }
                // Both parameters are attached on every path, including the one where the query
                // text names neither of them.
                SqlParameter[] parm = { new SqlParameter("@kcm", SqlDbType.VarChar), new SqlParameter("@kcjlmc", SqlDbType.VarChar) };
                parm[0].Value = kcm;
                parm[1].Value = kcjlmc;

                dt = SqlHelper.ExecuteTable(strSql, parm);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Json(new { result = "ok", msg = JsonConvert.SerializeObject(dt) });
                }
                else
                    return Json(new { result = "ok", msg = "[]" });
            }
            catch (Exception ex)
            {
                return Json(new { result = "error", msg = ex.Message });
            }
        }

        /// <summary>
        ///签到（修改签到日期）
        /// </summary>
        /// <param name="ydid"></param>
        /// <param name="kcmxid"></param>
        /// <param name="qdrq"></param>
        /// <param name="hybh"></param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult SignIn(string ydid, string kcmxid, string qdrq, string hybh)
        {
            // Records a sign-in time on one booking, found by its id and its kcmxid together. The
            // connection is taken before the try block and closed in finally on every exit,
            // including the early return from catch.
            string error = "";
            var sqlHelper = new SqlHelperHandle();
            SqlConnection conn = sqlHelper.RetConnection();
            string strUpdateSql = "";
            try
            {
                strUpdateSql = string.Format("update wx_hyyd set qdrq=@qdrq ,czy=@czy  where  id=@id  and  kcmxid=@kcmxid ");
                SqlParameter[] parasUpdate = 
                    {
                         new SqlParameter("@id",SqlDbType.Int ),
                        new SqlParameter("@kcmxid",SqlDbType.Int ),
                          new SqlParameter("@qdrq",SqlDbType.VarChar ),
                        new SqlParameter("@czy",SqlDbType.VarChar ),
                       
                    };
                // int.Parse throws on a null, empty or non-numeric id. The catch turns this into
                // an error result that carries the exception message, and nothing is written.
                parasUpdate[0].Value = int.Parse(ydid);
                parasUpdate[1].Value = int.Parse(kcmxid);
                // A supplied qdrq is parsed under the current culture and rewritten in the fixed
                // "yyyy-MM-dd HH:mm:ss" pattern, so different input layouts end up in one stored
                // form. An empty qdrq stores an empty string rather than NULL.
                parasUpdate[2].Value = !string.IsNullOrEmpty(qdrq) ? DateTime.Parse(qdrq).ToString("yyyy-MM-dd HH:mm:ss") : "";
                // The hybh value is written into the czy column of the booking.
                parasUpdate[3].Value = hybh;
                // The affected row count is not checked, so an id and kcmxid pair that matches no
                // row still reports sign-in success.
                sqlHelper.ExecuteNonQuery(conn, strUpdateSql, parasUpdate);//包括update 和 delete

            }
            catch (Exception ex)
            {
                error = ex.Message;
                LogHelper.Info("signin处理异常:" + ex.Message ?? "", LogType.Overall);
                return Json(new { result = "error", msg = ex.Message });
            }
            finally
            {
                conn.Close();
            }
            if (string.IsNullOrEmpty(error))
            {
                return Json(new { result = "ok", msg = "签到成功！" });
            }
            else
                return Json(new { result = "error", msg = "签到失败！" });
        }
        /// <summary>
        /// 获取已经预约的课程
        /// </summary>
        /// <param name="memberbh"></param>
        /// <param name="kcjl"></param>
        /// <param name="kcmc"></param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetMyKCList(string memberbh, string kcjl, string kcmc)
        {
            // Lists one member's bookings for a single course, matched exactly on kcjl, kcmch and
            // hybh. The inner joins drop bookings whose detail or course row no longer exists, for
            // example after classdel in PostData has removed both rows while leaving wx_hyyd
            // untouched.
            DataTable dt = null;
            try
            {
                string strSql = string.Format(" select yd.id, yd.kcmxid,yd.hybh ,kc.kcjl,kc.kcmch, mx.kssj,mx.jssj,yd.ydrq,yd.qdrq ,yd.hyydid,yd.ydstate " +
                                              " from wx_hyyd as yd   " +
                                              " inner join wx_hykcmx as mx on yd.kcmxid=mx.id  " +
                                              " inner join  wx_hykc  as kc on  mx.kcid =kc.id  " +
                                              " where kc.kcjl=@kcjl and kc.kcmch=@kcmc and yd.hybh=@memberbh ");
                // SqlClient binds parameters by name, so the order of this array does not need to
                // follow the order in which they appear in the SQL text.
                SqlParameter[] parm = { new SqlParameter("@memberbh", SqlDbType.VarChar), new SqlParameter("@kcjl", SqlDbType.VarChar), new SqlParameter("@kcmc", SqlDbType.VarChar) };
                parm[0].Value = memberbh;
                parm[1].Value = kcjl;
                parm[2].Value = kcmc;

                dt = SqlHelper.ExecuteTable(strSql, parm);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Json(new { result = "ok", msg = JsonConvert.SerializeObject(dt) });
                }
                else
                    return Json(new { result = "ok", msg = "[]" });
            }
            catch (Exception ex)
            {
                return Json(new { result = "error", msg = ex.Message });
            }
        }

        /// <summary>
        /// 预约课程
        /// </summary>
        /// <param name="courselists"></param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult BookCourse(string courselists)
        {
            // Takes the booking batch as a JSON string in the query string rather than in a
            // request body. Parsing runs before the try block, so malformed JSON, or a top-level
            // array, raises out of the action instead of producing the error result. In that case
            // no connection has been obtained yet.
            JObject dataObject = JObject.Parse(courselists);
            var sqlHelper = new SqlHelperHandle();
            SqlConnection conn = sqlHelper.RetConnection();
            if (dataObject == null)
            {
                LogHelper.Info("对象为null值:" + dataObject.ToString() ?? "", LogType.Overall);
            }
            else
            {
                LogHelper.Info("Post:" + dataObject.ToString() ?? "", LogType.Overall);
            }

            try
            {
                List<Hyyd> hyyds = null;
                string strSql = "";
                string oper = "";
                string tablename = "";
                string sInputValue = "";
                // A missing oper or tablename ends the request with an empty JSON object, and the
                // finally block still closes the connection.
                if (dataObject["oper"] == null)
                {
                    LogHelper.Info("dataObject[\"oper\"]为null值", LogType.Overall);
                    return Json(new { });
                }
                oper = dataObject["oper"].ToString();
                if (dataObject["tablename"] == null)
                {
                    LogHelper.Info("dataObject[\"tablename\"]为null值", LogType.Overall);
                    return Json(new { });
                }
                tablename = dataObject["tablename"].ToString();
                // Only oper "bookadd" with tablename "hyyd" writes anything. Any other pair skips
                // to the final response, which reports "ok" because a parsed JObject always
                // renders at least "{}".
                if (oper == "bookadd")
                {
                    if (!string.IsNullOrEmpty(tablename) && tablename == "hyyd")
                    {
                        // If the data_hyyd key is missing, the indexer returns null and the
                        // ToString call throws, which the catch reports as an error.
                        sInputValue = dataObject["data_hyyd"].ToString();
                        hyyds = JsonConvert.DeserializeObject<List<weixin_api.Model.Hyyd>>(sInputValue);
                        foreach (weixin_api.Model.Hyyd item in hyyds)
                        {
                            // Each item becomes one insert with the row id supplied by the client,
                            // and the state value goes into the ydstate column. Rows already
                            // inserted stay in place if a later item fails, because no transaction
                            // is opened here.
                            strSql = string.Format("INSERT INTO wx_hyyd (id, kcmxid, hybh, hyxm, ydrq, qdrq, czy, sjjlid,bz,ydstate) VALUES (@id, @kcmxid, @hybh, @hyxm, @ydrq, @qdrq, @czy, @sjjlid,@bz,@state) ");
                            SqlParameter[] parasInsert = 
                    {
                        new SqlParameter("@id",SqlDbType.Int ),
                        new SqlParameter("@kcmxid",SqlDbType.Int ),
                        new SqlParameter("@hybh",SqlDbType.VarChar,200 ),
                        new SqlParameter("@hyxm",SqlDbType.VarChar,200 ),
                        new SqlParameter("@ydrq",SqlDbType.VarChar,200 ),
                        new SqlParameter("@qdrq",SqlDbType.VarChar,200 ),
                        new SqlParameter("@czy",SqlDbType.VarChar,200 ),
                        new SqlParameter("@sjjlid",SqlDbType.Int),
                        new SqlParameter("@bz",SqlDbType.VarChar,200 ),
                        new SqlParameter("@state",SqlDbType.Int),
                    };
                            parasInsert[0].Value = item.id;
                            parasInsert[1].Value = item.kcmxid;
                            parasInsert[2].Value = item.hybh;
                            parasInsert[3].Value = item.hyxm;
                            // ydrq is required: DateTime.Parse throws on null or unparseable text
                            // and stops the loop at that item. Both dates are normalised to
                            // "yyyy-MM-dd HH:mm:ss", and an empty qdrq is stored as an empty
                            // string.
                            parasInsert[4].Value = DateTime.Parse(item.ydrq).ToString("yyyy-MM-dd HH:mm:ss");
                            parasInsert[5].Value = !string.IsNullOrEmpty(item.qdrq) ? DateTime.Parse(item.qdrq).ToString("yyyy-MM-dd HH:mm:ss") : "";
                            parasInsert[6].Value = item.czy;
                            parasInsert[7].Value = item.sjjlid;
                            parasInsert[8].Value = item.bz;
                            parasInsert[9].Value = item.state;

                            sqlHelper.ExecuteNonQuery(conn, strSql, parasInsert);//包括update 和 delete
                        }
                        // A completed batch returns result "bookstate" with an info field instead
                        // of msg, so callers can tell it apart from the generic "ok" reply below.
                        return Json(new { result = "bookstate", info = "预约数据已提交审核，请自行查询预约结果！" });
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Info("post处理异常:" + ex.Message ?? "", LogType.Overall);
                return Json(new { result = "error", msg = ex.Message });
            }
            finally
            {
                conn.Close();
            }
            // This is reached only for oper and tablename pairs that write nothing. Since the
            // object's text is never empty, this branch replies "ok".
            if (!string.IsNullOrEmpty(dataObject.ToString()))
            {
                return Json(new { result = "ok", msg = "post成功！" });
            }
            else
                return Json(new { result = "error", msg = "post失败！" });
        }

        /// <summary>
        /// 根据每日课程获取已预约课程
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetCourseList(string kcjl, string kcmch, string sjjlid, string hybh)
        {
            // Lists the detail rows of one course that this member can still book. The time
            // columns go through datetime to char(8) with style 108, so a kssj holding a full
            // timestamp comes back as hh:mi:ss, for example 09:30:00.
            DataTable dt = null;
            try
            {
                // With rs 0 there is no limit; otherwise rs must exceed the member's booking count
                // under sjjlid, so rs 3 passes with two bookings and fails with three. rq must
                // differ from today's date in yyyy-mm-dd form (style 120 cut to ten characters).
                // With tq 0 there is no cutoff; otherwise the current time must be at or before
                // kssj minus tq minutes, so tq 30 with kssj at 10:00 closes booking at 09:30. Rows
                // this hybh has already booked are excluded.
                string strSql = string.Format(" select mx.id, kc.kcjl,kc.kcmch, mx.rq, convert(char(8),convert(datetime,mx.kssj),108) as kssj,convert(char(8),convert(datetime,mx.jssj),108) as jssj " +
                                                     " from wx_hykcmx as mx  " +
                                                     " inner join wx_hykc as kc  on mx.kcid = kc.id where kc.kcjl = @kcjl  and  kc.kcmch = @kcmch and (mx.rs=0 or (mx.rs>0 and (mx.rs > (select COUNT(*) as ydrs " +
                                                     " from wx_hyyd where sjjlid = @sjjlid  and hybh = @hybh)) )) and mx.rq<>convert(varchar(10),GETDATE(),120) " +
                                                     " and (mx.tq=0 or (mx.tq>0  and  GETDATE()<=DATEADD(mi,-mx.tq,mx.kssj)))  and mx.id not in (select kcmxid  from  wx_hyyd where hybh=@hybh) ");
                // The count subquery counts the member's bookings across all detail rows under
                // sjjlid, not bookings of the current row, so the same count is compared against
                // each row's rs.
                SqlParameter[] parm = { new SqlParameter("@kcjl", SqlDbType.VarChar), new SqlParameter("@kcmch", SqlDbType.VarChar), new SqlParameter("@sjjlid", SqlDbType.VarChar), new SqlParameter("@hybh", SqlDbType.VarChar) };
                parm[0].Value = kcjl;
                parm[1].Value = kcmch;
                parm[2].Value = sjjlid;
                parm[3].Value = hybh;
                dt = SqlHelper.ExecuteTable(strSql, parm);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Json(new { result = "ok", msg = JsonConvert.SerializeObject(dt) });
                }
                else
                    return Json(new { result = "ok", msg = "[]" });
            }
            catch (Exception ex)
            {
                return Json(new { result = "error", msg = ex.Message });
            }
        }


        /// <summary>
        /// This single write endpoint chooses its behaviour from the posted oper field and, in most
        /// branches, from tablename; data arrays arrive as JSON in fields named data_ followed by
        /// the table. One connection serves every statement and is closed in finally on each exit.
        /// A null body passes the logging check, then value["oper"] throws and the catch returns an
        /// error result.
        /// </summary>
        [HttpPost]
        public IHttpActionResult PostData([FromBody]JObject value)
        {
            var sqlHelper = new SqlHelperHandle();
            SqlConnection conn = sqlHelper.RetConnection();
            if (value == null)
            {
                LogHelper.Info("对象为null值", LogType.Overall);
            }
            else
            {
                LogHelper.Info("Post:" + value["oper"], LogType.Overall);
            }

            try
            {
                string strSql = "";
                List<Hykc> hykcs = null;
                List<Hykcmx> hykcmxs = null;
                List<Hyyd> hyyds = null;
                List<Sjjl> sjjls = null;
                List<Hyxx> hyxxs = null;
                List<Ygxx> ygxxs = null;
                List<PostHyyd> posthyyds = null;

                string tablename = "";
                string oper = "";
                string sInputValue = "";
                string strDelSql = "";
                // A missing or empty oper or tablename returns an empty JSON object rather than an
                // error result. Even the posthyyd and getdata branches, which never read
                // tablename, need it to be present and non-empty.
                if (value["oper"] == null)
                {
                    LogHelper.Info("dataObject[\"oper\"]为null", LogType.Overall);
                    return Json(new { });
                }
                oper = value["oper"].ToString();

                if (string.IsNullOrEmpty(oper))
                {
                    LogHelper.Info("oper为null值", LogType.Overall);
                    return Json(new { });
                }
                if (value["tablename"] == null)
                {
                    LogHelper.Info("dataObject[\"tablename\"]为null", LogType.Overall);
                    return Json(new { });
                }
                tablename = value["tablename"].ToString();
                if (string.IsNullOrEmpty(tablename))
                {
                    LogHelper.Info("tablename为null值", LogType.Overall);
                    return Json(new { });
                }

                /*资源管理开始*/
                if (oper == "classadd")
                {
                    if (!string.IsNullOrEmpty(tablename))
                    {
                        // classadd acts only when tablename contains ';', so a lone "hykc" changes
                        // nothing and still returns "ok". The parts are handled in the order
                        // given, so "hykc;hykcmx" writes courses before their detail rows, and
                        // parts with other names are ignored.
                        if (tablename.Contains(';'))
                        {
                            string[] tablenames = tablename.Split(';');
                            for (int i = 0; i < tablenames.Length; i++)
                            {
                                if (tablenames[i] == "hykc")
                                {
                                    if (value["data_hykc"] == null)
                                    {
                                        return Json(new { result = "error", msg = "data_hykc为null" });
                                    }
                                    sInputValue = value["data_hykc"].ToString();
                                    hykcs = JsonConvert.DeserializeObject<List<weixin_api.Model.Hykc>>(sInputValue);
                                    // Existing rows with each incoming id are deleted first, so
                                    // the inserts act as a replace. Detail rows in wx_hykcmx are
                                    // not touched here; they are replaced only when hykcmx is also
                                    // listed.
                                    foreach (weixin_api.Model.Hykc item in hykcs)
                                    {
                                        strDelSql = "delete from wx_hykc  where  id=@id";
                                        SqlParameter[] parasDel = { new SqlParameter("@id", SqlDbType.VarChar, 50) };
                                        parasDel[0].Value = item.id;
                                        sqlHelper.ExecuteNonQuery(conn, strDelSql, parasDel);
                                    }
                                    foreach (weixin_api.Model.Hykc item in hykcs)
                                    {
                                        strSql = string.Format("INSERT INTO wx_hykc (id, mch, kcmch, kcjl, rq, ksrq, jsrq, bz) VALUES (@id, @mch, @kcmch, @kcjl, @rq, @ksrq, @jsrq, @bz) ");
                                        SqlParameter[] parasInsert = 
                        {
                            new SqlParameter("@id",SqlDbType.VarChar,50 ),
                            new SqlParameter("@mch",SqlDbType.VarChar,200 ),
                            new SqlParameter("@kcmch",SqlDbType.VarChar,200 ),
                            new SqlParameter("@kcjl",SqlDbType.VarChar,200 ),
                            new SqlParameter("@rq",SqlDbType.VarChar,200 ),
                            new SqlParameter("@ksrq",SqlDbType.VarChar,200 ),
                            new SqlParameter("@jsrq",SqlDbType.VarChar,200 ),
                            new SqlParameter("@bz",SqlDbType.VarChar,200 ),
                        };

                                        parasInsert[0].Value = item.id;
                                        parasInsert[1].Value = item.mch;
                                        parasInsert[2].Value = item.kcmch;
                                        parasInsert[3].Value = item.kcjl;
                                        parasInsert[4].Value = item.rq;
                                        parasInsert[5].Value = item.ksrq;
                                        parasInsert[6].Value = item.jsrq;
                                        parasInsert[7].Value = item.bz;
                                        sqlHelper.ExecuteNonQuery(conn, strSql, parasInsert);//包括update 和 delete
                                    }
                                }

                                if (tablenames[i] == "hykcmx")
                                {
                                    if (value["data_hykcmx"] == null)
                                    {
                                        return Json(new { result = "error", msg = "data_hykcmx为null" });
                                    }
                                    sInputValue = value["data_hykcmx"].ToString();
                                    hykcmxs = JsonConvert.DeserializeObject<List<weixin_api.Model.Hykcmx>>(sInputValue);
                                    // All deletes run in their own loop before any insert because
                                    // many detail rows share one kcid. Deleting inside the insert
                                    // loop would remove the rows just inserted for that kcid. For
                                    // example, three items with kcid "K1" first clear all old K1
                                    // rows (the second and third deletes find nothing), and then
                                    // three new rows are inserted.
                                    foreach (weixin_api.Model.Hykcmx item in hykcmxs)
                                    {
                                        strDelSql = "delete from wx_hykcmx where kcid=@kcid ";
                                        SqlParameter[] parasDel = { new SqlParameter("@kcid", SqlDbType.VarChar, 50) };
                                        parasDel[0].Value = item.kcid;
                                        sqlHelper.ExecuteNonQuery(conn, strDelSql, parasDel);
                                    }
                                    foreach (weixin_api.Model.Hykcmx item in hykcmxs)
                                    {
                                        // The insert omits id, so wx_hykcmx.id is assigned by the
                                        // database and not taken from the posted data.
                                        strSql = string.Format("INSERT INTO wx_hykcmx (kcid, xh, rq, kssj, jssj, rs, tq, bz) VALUES (@kcid, @xh, @rq, @kssj, @jssj, @rs, @tq, @bz) ");
                                        SqlParameter[] parasInsert = 
                        {
                            new SqlParameter("@kcid",SqlDbType.VarChar,50 ),
                            new SqlParameter("@xh",SqlDbType.Int ),
                            new SqlParameter("@rq",SqlDbType.VarChar,200 ),
                            new SqlParameter("@kssj",SqlDbType.VarChar,200 ),
                            new SqlParameter("@jssj",SqlDbType.VarChar,200 ),
                            new SqlParameter("@rs",SqlDbType.Int ),
                            new SqlParameter("@tq",SqlDbType.Int ),
                            new SqlParameter("@bz",SqlDbType.VarChar,200 ),
                        };

                                        parasInsert[0].Value = item.kcid;
                                        parasInsert[1].Value = item.xh;
                                        parasInsert[2].Value = item.rq;
                                        parasInsert[3].Value = item.kssj;
                                        parasInsert[4].Value = item.jssj;
                                        parasInsert[5].Value = item.rs;
                                        parasInsert[6].Value = item.tq;
                                        parasInsert[7].Value = item.bz;

                                        sqlHelper.ExecuteNonQuery(conn, strSql, parasInsert);//包括update 和 delete
                                    }
                                }
                            }
                        }
                    }
                }
                else if (oper == "classdel")
                {
                    if (!string.IsNullOrEmpty(tablename))
                    {
                        // classdel removes the detail rows before the course row, both keyed by
                        // the same posted id. Bookings in wx_hyyd that point at those detail rows
                        // are left as they are.
                        if (tablename == "hykc")
                        {
                            if (value["id"] == null)
                            {
                                return Json(new { result = "error", msg = "id为null" });
                            }
                            string cId = value["id"].ToString();
                            strSql = string.Format("delete  from  wx_hykcmx  where  kcid=@kcid");
                            SqlParameter[] parasIds = { new SqlParameter("@kcid", SqlDbType.VarChar, 50) };
                            parasIds[0].Value = cId;
                            sqlHelper.ExecuteNonQuery(conn, strSql, parasIds);

                            strSql = string.Format("delete  from  wx_hykc  where  id=@id");
                            SqlParameter[] parasIds2 = { new SqlParameter("@id", SqlDbType.VarChar, 50) };
                            parasIds2[0].Value = cId;
                            sqlHelper.ExecuteNonQuery(conn, strSql, parasIds2);
                        }
                    }
                }
                /*资源管理结束*/

                /*预约管理开始*/
                else if (oper == "bookadd")
                {
                    if (!string.IsNullOrEmpty(tablename))
                    {
                        // This uses the same ';'-separated handling as classadd: "sjjl;hyyd"
                        // inserts the record rows before the booking rows, and a tablename without
                        // ';' writes nothing. Unlike classadd, nothing is deleted first, so
                        // posting the same ids again inserts them a second time or fails on a key,
                        // depending on how the table is defined.
                        if (tablename.Contains(';'))
                        {
                            string[] tablenames = tablename.Split(';');
                            for (int i = 0; i < tablenames.Length; i++)
                            {
                                if (tablenames[i] == "sjjl")
                                {
                                    if (value["data_sjjl"] == null)
                                    {
                                        return Json(new { result = "error", msg = "data_sjjl为null" });
                                    }
                                    sInputValue = value["data_sjjl"].ToString();
                                    sjjls = JsonConvert.DeserializeObject<List<weixin_api.Model.Sjjl>>(sInputValue);
                                    foreach (weixin_api.Model.Sjjl item in sjjls)
                                    {
                                        strSql = string.Format("INSERT INTO  wx_sjjl (id, hykh, rq, dj, sl, sysl,jl,czy,zt,bz,xmmch,yxsj,jzfs,ssje,alipay,wxpay,payno,czk,xj,xyk,diy1,diy2,diy3,zdh,rq1,sksj) VALUES (@id, @hykh, @rq, @dj, @sl, @sysl,@jl,@czy,@zt,@bz,@xmmch,@yxsj,@jzfs,@ssje,@alipay,@wxpay,@payno,@czk,@xj,@xyk,@diy1,@diy2,@diy3,@zdh,@rq1,@sksj) ");
                                        SqlParameter[] parasInsert = 
                        {
                             new SqlParameter("@id",SqlDbType.Int ),
                            new SqlParameter("@hykh",SqlDbType.VarChar ,50),
                            new SqlParameter("@rq",SqlDbType.VarChar,50 ),
                            new SqlParameter("@dj",SqlDbType.Money ),
                            new SqlParameter("@sl",SqlDbType.Int),
                            new SqlParameter("@sysl",SqlDbType.Int),
                            new SqlParameter("@jl",SqlDbType.VarChar ,50),
                            new SqlParameter("@czy",SqlDbType.VarChar,50 ),
                            new SqlParameter("@zt",SqlDbType.Int ),
                            new SqlParameter("@bz",SqlDbType.VarChar,200 ),
                            new SqlParameter("@xmmch",SqlDbType.VarChar,50 ),
                            new SqlParameter("@yxsj",SqlDbType.DateTime),
                            new SqlParameter("@jzfs",SqlDbType.VarChar,100 ),
                            new SqlParameter("@ssje",SqlDbType.Money ),
                            new SqlParameter("@alipay",SqlDbType.Money ),
                            new SqlParameter("@wxpay",SqlDbType.Money ),
                            new SqlParameter("@payno",SqlDbType.VarChar,100 ),
                            new SqlParameter("@czk",SqlDbType.Money ),
                            new SqlParameter("@xj",SqlDbType.Money ),
                            new SqlParameter("@xyk",SqlDbType.Money ),
                            new SqlParameter("@diy1",SqlDbType.Money),
                            new SqlParameter("@diy2",SqlDbType.Money ),
                            new SqlParameter("@diy3",SqlDbType.Money),
                            new SqlParameter("@zdh",SqlDbType.VarChar,50 ),
                            new SqlParameter("@rq1",SqlDbType.VarChar,50 ),
                            new SqlParameter("@sksj",SqlDbType.VarChar,100 ),
                        };

                                        parasInsert[0].Value = item.id;
                                        parasInsert[1].Value = item.hykh;
                                        parasInsert[2].Value = item.rq;
                                        parasInsert[3].Value = item.dj;
                                        parasInsert[4].Value = item.sl;
                                        parasInsert[5].Value = item.sysl;
                                        parasInsert[6].Value = item.jl;
                                        parasInsert[7].Value = item.czy;
                                        parasInsert[8].Value = item.zt;
                                        parasInsert[9].Value = item.bz;
                                        parasInsert[10].Value = item.xmmch;
                                        // yxsj is the only DateTime parameter in this insert; the
                                        // other date-like fields (rq, rq1 and sksj) are passed as
                                        // text.
                                        parasInsert[11].Value = item.yxsj;
                                        parasInsert[12].Value = item.jzfs;
                                        parasInsert[13].Value = item.ssje;
                                        parasInsert[14].Value = item.alipay;
                                        parasInsert[15].Value = item.wxpay;
                                        parasInsert[16].Value = item.payno;
                                        parasInsert[17].Value = item.czk;
                                        parasInsert[18].Value = item.xj;
                                        parasInsert[19].Value = item.xyk;
                                        parasInsert[20].Value = item.diy1;
                                        parasInsert[21].Value = item.diy2;
                                        parasInsert[22].Value = item.diy3;
                                        parasInsert[23].Value = item.zdh;
                                        parasInsert[24].Value = item.rq1;
                                        parasInsert[25].Value = item.sksj;
                                        sqlHelper.ExecuteNonQuery(conn, strSql, parasInsert);//包括update 和 delete

                                    }

                                }
                                if (tablenames[i] == "hyyd")
                                {
                                    if (value["data_hyyd"] == null)
                                    {
                                        return Json(new { result = "error", msg = "data_hyyd为null" });
                                    }
                                    sInputValue = value["data_hyyd"].ToString();
                                    hyyds = JsonConvert.DeserializeObject<List<weixin_api.Model.Hyyd>>(sInputValue);
                                    foreach (weixin_api.Model.Hyyd item in hyyds)
                                    {
                                        // This insert writes the state column, which posthyyd
                                        // later updates and getdata filters on (state=0). ydrq and
                                        // qdrq go in as the client sent them, without the
                                        // reformatting that BookCourse applies.
                                        strSql = string.Format("INSERT INTO wx_hyyd (id, kcmxid, hybh, hyxm, ydrq, qdrq, czy, sjjlid,bz,state) VALUES (@id, @kcmxid, @hybh, @hyxm, @ydrq, @qdrq, @czy, @sjjlid,@bz,@state) ");
                                        SqlParameter[] parasInsert = 
                        {
                           
                        new SqlParameter("@id",SqlDbType.Int ),
                        new SqlParameter("@kcmxid",SqlDbType.Int ),
                        new SqlParameter("@hybh",SqlDbType.VarChar,200 ),
                        new SqlParameter("@hyxm",SqlDbType.VarChar,200 ),
                        new SqlParameter("@ydrq",SqlDbType.VarChar,200 ),
                        new SqlParameter("@qdrq",SqlDbType.VarChar,200 ),
                        new SqlParameter("@czy",SqlDbType.VarChar,200 ),
                        new SqlParameter("@sjjlid",SqlDbType.Int),
                        new SqlParameter("@bz",SqlDbType.VarChar,200 ),
                        new SqlParameter("@state",SqlDbType.Int),
                    };

                                        parasInsert[0].Value = item.id;
                                        parasInsert[1].Value = item.kcmxid;
                                        parasInsert[2].Value = item.hybh;
                                        parasInsert[3].Value = item.hyxm;
                                        parasInsert[4].Value = item.ydrq;
                                        parasInsert[5].Value = item.qdrq;
                                        parasInsert[6].Value = item.czy;
                                        parasInsert[7].Value = item.sjjlid;
                                        parasInsert[8].Value = item.bz;
                                        parasInsert[9].Value = item.state;
                                        sqlHelper.ExecuteNonQuery(conn, strSql, parasInsert);//包括update 和 delete
                                    }

                                }
                            }
                        }
                    }
                }
                else if (oper == "bookedit")
                {
                    if (!string.IsNullOrEmpty(tablename))
                    {
                        if (tablename == "hyyd")
                        {
                            // Renumbers a booking by changing its id from oldid to newid. An empty
                            // value becomes "0" so that int.Parse succeeds, while a non-numeric
                            // one throws and comes back as an error result. For example, oldid "7"
                            // with newid "" sets id 0 on the row that had id 7.
                            if (value["oldid"] == null || value["newid"] == null)
                            {
                                return Json(new { result = "error", msg = "id为null" });
                            }
                            string oldid = value["oldid"].ToString();
                            if (string.IsNullOrEmpty(oldid))
                            {
                                oldid = "0";
                            }
                            string newid = value["newid"].ToString();
                            if (string.IsNullOrEmpty(newid))
                            {
                                newid = "0";
                            }

                            strSql = string.Format("UPDATE  wx_hyyd  set id=@newid  where id=@oldid");
                            SqlParameter[] parasIds = { new SqlParameter("@newid", SqlDbType.Int), new SqlParameter("@oldid", SqlDbType.Int) };
                            parasIds[0].Value = int.Parse(newid);
                            parasIds[1].Value = int.Parse(oldid);
                            sqlHelper.ExecuteNonQuery(conn, strSql, parasIds);
                        }
                    }
                }
                else if (oper == "bookdel")
                {
                    if (!string.IsNullOrEmpty(tablename))
                    {
                        if (tablename == "hyyd")
                        {
                            if (value["id"] == null)
                            {
                                return Json(new { result = "error", msg = "id为null" });
                            }
                            string cId = value["id"].ToString();
                            if (string.IsNullOrEmpty(cId))
                            {
                                cId = "0";
                            }
                            int ccId = int.Parse(cId);
                            // The posted id is used as a wx_sjjl id. Bookings that carry it as
                            // sjjlid are deleted first, then the record itself. An empty id
                            // becomes 0, so only rows with sjjlid 0 and the record with id 0 would
                            // be affected.
                            strSql = string.Format("delete  from  wx_hyyd  where  sjjlid=@sjjlid");
                            SqlParameter[] parasIds = { new SqlParameter("@sjjlid", SqlDbType.Int) };
                            parasIds[0].Value = ccId;
                            sqlHelper.ExecuteNonQuery(conn, strSql, parasIds);
                            strSql = string.Format("delete  from  wx_sjjl  where  id=@id");
                            SqlParameter[] parasIds2 = { new SqlParameter("@id", SqlDbType.Int) };
                            parasIds2[0].Value = ccId;
                            sqlHelper.ExecuteNonQuery(conn, strSql, parasIds2);
                        }
                    }
                }
                else if (oper == "booksure")
                {
                    if (!string.IsNullOrEmpty(tablename))
                    {
                        if (tablename == "hyyd")
                        {
                            if (value["rq"] == null || value["id"] == null)
                            {
                                return Json(new { result = "error", msg = "id为null" });
                            }
                            // The sign-in value rq is stored exactly as posted, with no parsing or
                            // reformatting, unlike SignIn, and an empty string is written as is.
                            // Only id defaults to "0" when it is empty.
                            string qdrq = value["rq"].ToString();
                            string id = value["id"].ToString();
                            if (string.IsNullOrEmpty(id))
                            {
                                id = "0";
                            }
                            strSql = string.Format("UPDATE  wx_hyyd  set qdrq=@qdrq  where id=@id");
                            SqlParameter[] parasIds = { new SqlParameter("@qdrq", SqlDbType.VarChar, 200), new SqlParameter("@id", SqlDbType.Int) };
                            parasIds[0].Value = qdrq;
                            parasIds[1].Value = int.Parse(id);
                            sqlHelper.ExecuteNonQuery(conn, strSql, parasIds);
                        }
                    }
                }
                /*预约管理结束*/
                /*会员管理开始*/
                else if (oper == "hyxxadd")
                {
                    if (!string.IsNullOrEmpty(tablename))
                    {
                        if (tablename == "hyxx")
                        {
                            if (value["data_hyxx"] == null)
                            {
                                return Json(new { result = "error", msg = "data_hyxx为null" });
                            }
                            sInputValue = value["data_hyxx"].ToString();
                            hyxxs = JsonConvert.DeserializeObject<List<weixin_api.Model.Hyxx>>(sInputValue);
                            // Delete and insert alternate for each item, so a batch that repeats
                            // one hykh ends with only the last item's row. The item's mm value is
                            // written to the hymm column.
                            foreach (weixin_api.Model.Hyxx item in hyxxs)
                            {
                                strDelSql = "delete from wx_hyxx where hykh=@hykh";
                                SqlParameter[] parasDel = { new SqlParameter("@hykh", SqlDbType.VarChar, 50) };
                                parasDel[0].Value = item.hykh;
                                sqlHelper.ExecuteNonQuery(conn, strDelSql, parasDel);
                                strSql = string.Format("INSERT INTO wx_hyxx (hykh,hyxm,hymm) VALUES (@hykh,@hyxm,@hymm) ");
                                SqlParameter[] parasInsert = 
                        {
                            new SqlParameter("@hykh",SqlDbType.VarChar,50 ),
                            new SqlParameter("@hyxm",SqlDbType.VarChar,50 ),
                            new SqlParameter("@hymm",SqlDbType.VarChar,50 ),
                        };
                                parasInsert[0].Value = item.hykh;
                                parasInsert[1].Value = item.hyxm;
                                parasInsert[2].Value = item.mm;

                                sqlHelper.ExecuteNonQuery(conn, strSql, parasInsert);//包括update 和 delete
                            }
                        }
                    }
                }
                else if (oper == "sjjladd")
                {
                    if (!string.IsNullOrEmpty(tablename))
                    {
                        if (tablename == "sjjl")
                        {
                            if (value["data_sjjl"] == null)
                            {
                                return Json(new { result = "error", msg = "data_sjjl为null" });
                            }
                            sInputValue = value["data_sjjl"].ToString();
                            sjjls = JsonConvert.DeserializeObject<List<weixin_api.Model.Sjjl>>(sInputValue);
                            // Replaces records one at a time by id. Unlike the sjjl part of
                            // bookadd, an existing row with the same id is deleted first, so
                            // posting a record again overwrites it, and a repeated id within one
                            // batch keeps the last item.
                            foreach (weixin_api.Model.Sjjl item in sjjls)
                            {
                                strDelSql = "delete from wx_sjjl where id=@id";
                                SqlParameter[] parasDel = { new SqlParameter("@id", SqlDbType.Int) };
                                parasDel[0].Value = item.id;
                                sqlHelper.ExecuteNonQuery(conn, strDelSql, parasDel);
                                strSql = string.Format("INSERT INTO  wx_sjjl (id, hykh, rq, dj, sl, sysl,jl,czy,zt,bz,xmmch,yxsj,jzfs,ssje,alipay,wxpay,payno,czk,xj,xyk,diy1,diy2,diy3,zdh,rq1,sksj) VALUES (@id, @hykh, @rq, @dj, @sl, @sysl,@jl,@czy,@zt,@bz,@xmmch,@yxsj,@jzfs,@ssje,@alipay,@wxpay,@payno,@czk,@xj,@xyk,@diy1,@diy2,@diy3,@zdh,@rq1,@sksj) ");
                                SqlParameter[] parasInsert = 
                        {
                            new SqlParameter("@id",SqlDbType.Int ),
                            new SqlParameter("@hykh",SqlDbType.VarChar ,50),
                            new SqlParameter("@rq",SqlDbType.VarChar,50 ),
                            new SqlParameter("@dj",SqlDbType.Money ),
                            new SqlParameter("@sl",SqlDbType.Int),
                            new SqlParameter("@sysl",SqlDbType.Int),
                            new SqlParameter("@jl",SqlDbType.VarChar ,50),
                            new SqlParameter("@czy",SqlDbType.VarChar,50 ),
                            new SqlParameter("@zt",SqlDbType.Int ),
                            new SqlParameter("@bz",SqlDbType.VarChar,200 ),
                            new SqlParameter("@xmmch",SqlDbType.VarChar,50 ),
                            new SqlParameter("@yxsj",SqlDbType.DateTime),
                            new SqlParameter("@jzfs",SqlDbType.VarChar,100 ),
                            new SqlParameter("@ssje",SqlDbType.Money ),
                            new SqlParameter("@alipay",SqlDbType.Money ),
                            new SqlParameter("@wxpay",SqlDbType.Money ),
                            new SqlParameter("@payno",SqlDbType.VarChar,100 ),
                            new SqlParameter("@czk",SqlDbType.Money ),
                            new SqlParameter("@xj",SqlDbType.Money ),
                            new SqlParameter("@xyk",SqlDbType.Money ),
                            new SqlParameter("@diy1",SqlDbType.Money),
                            new SqlParameter("@diy2",SqlDbType.Money ),
                            new SqlParameter("@diy3",SqlDbType.Money),
                            new SqlParameter("@zdh",SqlDbType.VarChar,50 ),
                            new SqlParameter("@rq1",SqlDbType.VarChar,50 ),
                            new SqlParameter("@sksj",SqlDbType.VarChar,100 ),
                        };

                                parasInsert[0].Value = item.id;
                                parasInsert[1].Value = item.hykh;
                                parasInsert[2].Value = item.rq;
                                parasInsert[3].Value = item.dj;
                                parasInsert[4].Value = item.sl;
                                parasInsert[5].Value = item.sysl;
                                parasInsert[6].Value = item.jl;
                                parasInsert[7].Value = item.czy;
                                parasInsert[8].Value = item.zt;
                                parasInsert[9].Value = item.bz;
                                parasInsert[10].Value = item.xmmch;
                                parasInsert[11].Value = item.yxsj;
                                parasInsert[12].Value = item.jzfs;
                                parasInsert[13].Value = item.ssje;
                                parasInsert[14].Value = item.alipay;
                                parasInsert[15].Value = item.wxpay;
                                parasInsert[16].Value = item.payno;
                                parasInsert[17].Value = item.czk;
                                parasInsert[18].Value = item.xj;
                                parasInsert[19].Value = item.xyk;
                                parasInsert[20].Value = item.diy1;
                                parasInsert[21].Value = item.diy2;
                                parasInsert[22].Value = item.diy3;
                                parasInsert[23].Value = item.zdh;
                                parasInsert[24].Value = item.rq1;
                                parasInsert[25].Value = item.sksj;
                                sqlHelper.ExecuteNonQuery(conn, strSql, parasInsert);//包括update 和 delete
                            }

                        }
                    }
                }
                else if (oper == "ygxxadd")
                {
                    if (!string.IsNullOrEmpty(tablename))
                    {
                        if (tablename == "ygxx")
                        {
                            if (value["data_ygxx"] == null)
                            {
                                return Json(new { result = "error", msg = "data_ygxx为null" });
                            }
                            sInputValue = value["data_ygxx"].ToString();
                            ygxxs = JsonConvert.DeserializeObject<List<weixin_api.Model.Ygxx>>(sInputValue);
                            // Replaces staff rows by bh in the same per-item delete-then-insert
                            // order, so for a repeated bh the last item wins.
                            foreach (weixin_api.Model.Ygxx item in ygxxs)
                            {
                                strDelSql = "delete from wx_ygxx where bh=@bh";
                                SqlParameter[] parasDel = { new SqlParameter("@bh", SqlDbType.VarChar, 50) };
                                parasDel[0].Value = item.bh;
                                sqlHelper.ExecuteNonQuery(conn, strDelSql, parasDel);
                                strSql = string.Format("INSERT INTO  wx_ygxx (bh,mm,ygmc,zt) VALUES (@bh,@mm,@ygmc,@zt) ");

                                SqlParameter[] parasInsert = 
                        {
                            new SqlParameter("@bh",SqlDbType.VarChar,50 ),
                            new SqlParameter("@mm",SqlDbType.VarChar,50 ),
                            new SqlParameter("@ygmc",SqlDbType.VarChar,50 ),
                            new SqlParameter("@zt",SqlDbType.VarChar,50 ),
                        };
                                parasInsert[0].Value = item.bh;
                                parasInsert[1].Value = item.mm;
                                parasInsert[2].Value = item.ygmc;
                                parasInsert[3].Value = item.zt;
                                sqlHelper.ExecuteNonQuery(conn, strSql, parasInsert);//包括update 和 delete
                            }
                        }
                    }
                }
                else if (oper == "posthyyd")
                {

                    // posthyyd updates bookings in place. Each item must match both hyydid (sent
                    // as wlydid) and id (sent as ydid), and then overwrites state, bz, hybh,
                    // kcmxid and sjjlid. An item that matches no row changes nothing and raises no
                    // error.
                    if (value["data_hyyd"] == null)
                    {
                        return Json(new { result = "error", msg = "hyyd为null" });

                    }
                    sInputValue = value["data_hyyd"].ToString();
                    posthyyds = JsonConvert.DeserializeObject<List<weixin_api.Model.PostHyyd>>(sInputValue);
                    foreach (weixin_api.Model.PostHyyd item in posthyyds)
                    {
                        strSql = string.Format("update wx_hyyd  set state=@ydzt,bz=@ydxx,hybh=@hybh,kcmxid=@kcmxid,sjjlid=@sjjlid  where  hyydid=@wlydid  and id=@ydid");
                        SqlParameter[] parasInsert = 
                        {
                            new SqlParameter("@ydzt",SqlDbType.Int ),
                            new SqlParameter("@ydxx",SqlDbType.VarChar,50 ),
                            new SqlParameter("@hybh",SqlDbType.VarChar,50 ),
                            new SqlParameter("@kcmxid",SqlDbType.Int ),
                            new SqlParameter("@sjjlid",SqlDbType.Int ),
                            new SqlParameter("@wlydid",SqlDbType.Int ),
                            new SqlParameter("@ydid",SqlDbType.Int ),
                        };
                        parasInsert[0].Value = item.ydzt;
                        parasInsert[1].Value = item.ydxx;
                        parasInsert[2].Value = item.hybh;
                        parasInsert[3].Value = item.kcmxid;
                        parasInsert[4].Value = item.sjjlid;
                        parasInsert[5].Value = item.wlydid;
                        parasInsert[6].Value = item.ydid;
                        sqlHelper.ExecuteNonQuery(conn, strSql, parasInsert);
                    }

                }
                else if (oper == "getdata")
                {

                    string jsonHyyd = "";
                    // Returns every booking with state 0 as JSON built by hand, read through the
                    // static SqlHelper instead of the open connection. hybh and hyxm pass through
                    // JsonConvert.ToString, which adds quotes and escapes. kcmxid and hyydid are
                    // wrapped in quotes without escaping, so they reach the client as strings,
                    // with hyydid renamed to wlydid.
                    strSql = string.Format("select *  from   wx_hyyd  where  state=0");
                    DataTable hydt = SqlHelper.ExecuteTable(strSql);

                    if (hydt != null && hydt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in hydt.Rows)
                        {
                            jsonHyyd += "{";
                            jsonHyyd += "\"hybh\": " + JsonConvert.ToString(dr["hybh"].ToString()) + ",";
                            jsonHyyd += "\"hyxm\": " + JsonConvert.ToString(dr["hyxm"].ToString()) + ",";
                            jsonHyyd += "\"kcmxid\": \"" + dr["kcmxid"].ToString() + "\",";
                            jsonHyyd += "\"wlydid\": \"" + dr["hyydid"].ToString() + "\" ";
                            jsonHyyd += "},";
                        }

                        // Each row ends with a comma, and removing the last character drops the
                        // final one, so two rows give "{...},{...}" inside the brackets. With no
                        // rows, jsonHyyd stays empty and the else branch returns "[]".
                        jsonHyyd = jsonHyyd.Substring(0, jsonHyyd.Length - 1);
                        return Json(new { result = "hyyddata", data = "[" + jsonHyyd + "]" });
                    }
                    else
                        return Json(new { result = "hyyddata", data = "[" + jsonHyyd + "]" });
                }

                /*会员管理结束*/
            }
            catch (Exception ex)
            {

                // Any exception from JSON conversion, int.Parse or SQL ends the whole request
                // here. Statements that already ran on the connection are not undone, because no
                // transaction is opened in this method.
                LogHelper.Info("post处理异常:" + ex.Message ?? "", LogType.Overall);
                return Json(new { result = "error", msg = ex.Message });
            }
            finally
            {
                conn.Close();
            }
            // Branches that finish without returning, including unknown oper values, end up here.
            // value cannot be null at this point, since a null body throws earlier, so its text is
            // never empty and the reply is "ok".
            if (!string.IsNullOrEmpty(value.ToString()))
            {
                return Json(new { result = "ok", msg = "post成功！" });
            }
            else
                return Json(new { result = "error", msg = "post失败！" });
        }

         /// <summary>
        /// 课程卡支付：获取会员可用课程列表
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetCourses(string memberid)
        {
            // Lists the wx_sjjl records for one member card number together with the member's name
            // from wx_hyxx. The inner join on hykh drops records whose card has no wx_hyxx row,
            // such as records posted through sjjladd before the matching hyxxadd.
            DataTable dt = null;
            try
            {
                string strSql = string.Format(" Select sjjl.id,hyxx.hyxm ,sjjl.jl, sjjl.xmmch,sjjl.sysl "+
                                              " From wx_sjjl  sjjl  inner join  wx_hyxx  hyxx on  sjjl.hykh=hyxx.hykh "+ 
                                              " Where sjjl.hykh=@hykh  ");
                SqlParameter[] parm = { new SqlParameter("@hykh", SqlDbType.VarChar) };
                parm[0].Value = memberid;
                dt = SqlHelper.ExecuteTable(strSql, parm);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Json(new { result = "ok", msg = JsonConvert.SerializeObject(dt) });
                }
                else
                    return Json(new { result = "ok", msg = "[]" });
            }
            catch (Exception ex)
            {
                return Json(new { result = "error", msg = ex.Message });
            }
        }

    }
}
