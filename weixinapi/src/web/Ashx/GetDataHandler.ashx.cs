/*
 * Serves an HTTP endpoint for course scheduling and booking: ProcessRequest reads the "oper"
 * request value, lower-cases it and dispatches to one handler method, whose returned string
 * becomes the whole response. The read methods check their request values, some of them first
 * decrypted with the shared key field. Each then runs one parameterised query over the wx_ course,
 * course-detail, booking, member and wx_sjjl tables through SqlHelper.ExecuteTable and returns the
 * rows as JSON, or "[]" when none match. BookCourse, SignIn and CancelSignIn first require a
 * current login from BLLLoginList, then run statements on a SqlHelperHandle connection that they
 * close in finally. Their SQL lets a login whose HidType is "jl" act on any member's rows, while
 * other logins reach only rows whose hybh equals their Hideuserbh.
 */
using Client.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using weixin_api.Model;
using webapidal;

namespace web.Ashx
{
    /// <summary>
    /// Holds no per-request state apart from the key field, so each request's data flows only
    /// through the HttpContext passed to the methods.
    /// </summary>
    public class GetDataHandler : IHttpHandler
    {
        /// <summary>
        /// Key handed to every Crypto.Decrypt_AES call in this class, so callers must encrypt the
        /// kcjl, kcjlmc, memberbh, kcmc, kcmch, sjjlid, hybh and memberid parameters with this same
        /// key.
        /// </summary>
        private string key = "11111111111111111111111111111111";

        /// <summary>
        /// Entry point: picks the handler by the "oper" value, writes that handler's RepBack string
        /// and ends the response.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            string oper = context.Request["oper"];
            // Preset error reply; a switch branch replaces it, or the catch does if dispatch
            // throws.
            string result = CommonMethod.RepBack("error", "oper 未有对应值");

            try
            {
                // Matching is case-insensitive because oper is lower-cased first. When "oper" is
                // absent, oper is null and ToLower throws inside the try, so the caller gets an
                // error reply carrying that exception's message.
                switch (oper.ToLower())
                {
                    case "cancelsignin"://课程-取消签到
                        result = CancelSignIn(context);
                        break;
                    case "getkctype"://获取课程种类
                        result = GetKCType(context);
                        break;
                    case "getjlcourses"://课程-获取教练执教课程
                        result = GetJlCourses(context);
                        break;
                    case "getmembersubscribe"://课程-获取会员预约数据
                        result = GetMemberSubscribe(context);
                        break;
                    case "signin"://课程-预约签到
                        result = SignIn(context);
                        break;
                    case "getmykclist"://获取会员预约课程列表  memberbh
                        result = GetMyKCList(context);
                        break;
                    case "bookcourse"://预约课程  
                        result = BookCourse(context);
                        break;
                    case "getcourselist"://获取预约课程列表
                        result = GetCourseList(context);
                        break;
                    case "getcourses"://教练端-获取本人训练的课程列表-hykh  
                        result = GetCourses(context);
                        break;
                    case "getmysubscribelist"://获取我的预约课程列表 memberbh
                        result = GetMySubscribeList(context);
                        break;
                    case "loadkcdatetime":// 加载预约课程信息 课程种类，教练等  mch ,jl
                        result = LoadKCDateTime(context);
                        break;
                    case "getsubscribeinfo"://获取预约课程信息  kcrq,kcm,kcjlmc
                        result = GetSubscribeInfo(context);
                        break;
                    case "getmemberinfo"://根据预约课程明细ID获取预约会员信息 mxid
                        result = GetMemberInfo(context);
                        break;
                    default:
                        result = CommonMethod.RepBack("error", "oper 未有对应值");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Catches what a handler lets escape, for example malformed JSON in BookCourse's
                // "courselists", which is parsed before that method's own try.
                result = CommonMethod.RepBack("error", ex.Message);
            }
            // Writing and ending happen outside the try, so any reply built above is sent the same
            // way; Response.End stops further processing of the request.
            context.Response.Write(result);
            context.Response.End();


        }

        /// <summary>
        /// Lists the booked members of one course-detail entry ("mxid") with their name and mobile
        /// number, counting only bookings with ydstate 1 whose cancelstate is not 1.
        /// </summary>
        public string GetMemberInfo(HttpContext context)
        {
            string mxid = context.Request["mxid"];
            if (string.IsNullOrEmpty(mxid))
            {
                return CommonMethod.RepBack("error", "mxid为空");
            }
            string msg = "";
            // A null login means no current session; msg then carries the reason and is returned
            // as the error text.
            ModelLoginList login = new BLLLoginList().GetCurrentModelLoginList(ref msg);
            if (login == null)
            {
                return CommonMethod.RepBack("error", msg);
            }

            DataTable dt = null;
            try
            {
                // The (@hidtype='jl' or hybh=@hybh) clause scopes the result. For a "jl" login
                // every matching booking is returned; for any other login only the booking whose
                // hybh equals the login's Hideuserbh. A null mobile number becomes "" and a null
                // qdstate is reported as 8.
                string sql = "select hyyd.hyydid,hyyd.hybh,hyyd.kcmxid, wx_hyxx.hyxm ,isnull(wx_hyxx.mobileno,'') as  mobileno,isnull(hyyd.qdstate,8) as qdstate  from  wx_hyyd  as hyyd , wx_hyxx  where  wx_hyxx.hykh=hyyd.hybh  and  hyyd.kcmxid=@mxid  and hyyd.ydstate=1 and (hyyd.cancelstate<>1 or hyyd.cancelstate is null) and (@hidtype='jl' or hyyd.hybh=@hybh) ";
                SqlParameter[] paras = { new SqlParameter("@mxid", SqlDbType.Int), new SqlParameter("@hidtype", SqlDbType.VarChar), new SqlParameter("@hybh", SqlDbType.VarChar) };
                // int.Parse throws FormatException on a non-numeric mxid; the catch below turns
                // that into an error reply.
                paras[0].Value = int.Parse(mxid);
                paras[1].Value = login.HidType;
                paras[2].Value = login.Hideuserbh;
                dt = SqlHelper.ExecuteTable(sql, paras);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Newtonsoft serialises a DataTable as a JSON array with one object per row,
                    // keyed by column name.
                    return CommonMethod.RepBack("success", JsonConvert.SerializeObject(dt));
                }
                else
                {
                    // Sends an empty JSON array instead of an error, so the client can always
                    // parse the payload as a list.
                    return CommonMethod.RepBack("success", "[]");
                }
            }
            catch (Exception ex)
            {
                return CommonMethod.RepBack("error", ex.Message ?? "");
            }
        }


        /// <summary>
        /// Returns the time slots (mxid plus a start-end range) a coach has for one course name on
        /// one date, ordered by start time.
        /// </summary>
        public string GetSubscribeInfo(HttpContext context)
        {
            string kcrq = context.Request["kcrq"];
            if (string.IsNullOrEmpty(kcrq))
            {
                return CommonMethod.RepBack("error", "rq为空");
            }
            string kcm = context.Request["kcm"];
            if (string.IsNullOrEmpty(kcm))
            {
                return CommonMethod.RepBack("error", "mch为空");
            }
            string kcjlmc = context.Request["kcjlmc"];
            if (string.IsNullOrEmpty(kcjlmc))
            {
                return CommonMethod.RepBack("error", "jl为空");
            }
            DataTable dt = null;
            try
            {
                // Style 108 gives hh:mi:ss and char(5) keeps hh:mi, so a slot with kssj 09:00:00
                // and jssj 10:30:00 yields timerange "09:00-10:30". kcrq is compared with
                // hykcmx.rq exactly, so it must use the same text form as the stored date.
                string sql = "select hykcmx.mxid,convert(char(5), CONVERT(datetime,hykcmx.kssj),108)+'-'+convert(char(5), CONVERT(datetime,hykcmx.jssj),108) as timerange " +
                                      " from wx_hykc as hykc ,wx_hykcmx as " +
                                      " hykcmx  where hykc.id=hykcmx.kcid and hykcmx.rq=@rq " +
                                      " and  hykc.kcjl=@kcjl " +
                                      " and kcmch=@kcmch order by kssj  ";
                SqlParameter[] paras = {new SqlParameter("@rq", SqlDbType.VarChar),
                                      new SqlParameter("@kcjl", SqlDbType.VarChar),
                                      new SqlParameter("@kcmch", SqlDbType.VarChar)
                                   };
                paras[0].Value = kcrq;
                paras[1].Value = kcjlmc;
                paras[2].Value = kcm;
                dt = SqlHelper.ExecuteTable(sql, paras);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return CommonMethod.RepBack("success", JsonConvert.SerializeObject(dt));
                }
                else
                {
                    return CommonMethod.RepBack("success", "[]");
                }
            }
            catch (Exception ex)
            {
                return CommonMethod.RepBack("error", ex.Message ?? "");
            }

        }

        /// <summary>
        /// Finds the dates around today on which a coach teaches a given course, for a date picker.
        /// </summary>
        public string LoadKCDateTime(HttpContext context)
        {
            string kcmch = context.Request["mch"];
            if (string.IsNullOrEmpty(kcmch))
            {
                return CommonMethod.RepBack("error", "mch为空");
            }
            string kcjl = context.Request["jl"];
            if (string.IsNullOrEmpty(kcjl))
            {
                return CommonMethod.RepBack("error", "jl为空");
            }
            DataTable dt = null;
            try
            {
                // Unions at most one row, the latest date before today, with at most two rows, the
                // earliest dates from today on. With course dates D1 < D2 < D3 < D4 and today
                // between D2 and D3, the rows are D2, D3 and D4. GROUP BY removes duplicate dates
                // from several slots on one day, and currentday is the weekday name in the SQL
                // Server session language.
                string sql = " select * from (select top 1 hykcmx.rq ,datename(weekday,hykcmx.rq) as currentday  from wx_hykc as hykc ,wx_hykcmx " +
                            " as hykcmx where hykc.id=hykcmx.kcid and hykcmx.rq<convert(varchar(10),GETDATE(),120) " +
                            " and  hykc.kcjl=@kcjl " +
                            " and kcmch=@kcmch " +
                            " group by hykcmx.rq " +
                            " order by hykcmx.rq  desc ) as last   " +
                            " union all " +
                            "  select * from  (select top 2 hykcmx.rq ,datename(weekday,hykcmx.rq) as currentday  from wx_hykc as hykc ,wx_hykcmx " +
                             " as hykcmx where hykc.id=hykcmx.kcid" +
                            " and hykcmx.rq>=convert(varchar(10),GETDATE(),120) " +
                             " and  hykc.kcjl=@kcjl " +
                            " and kcmch=@kcmch " +
                            " group by hykcmx.rq " +
                            " order by hykcmx.rq ) as next  ";
                SqlParameter[] paras = { new SqlParameter("@kcjl", SqlDbType.VarChar),
                                      new SqlParameter("@kcmch", SqlDbType.VarChar)
                                   };
                paras[0].Value = kcjl;
                paras[1].Value = kcmch;
                dt = SqlHelper.ExecuteTable(sql, paras);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return CommonMethod.RepBack("success", JsonConvert.SerializeObject(dt));
                }
                else
                {
                    return CommonMethod.RepBack("success", "[]");
                }
            }
            catch (Exception ex)
            {
                return CommonMethod.RepBack("error", ex.Message ?? "");
            }
        }
        /// <summary>
        /// 获取课程种类
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string GetKCType(HttpContext context)
        {
            string kcmch = context.Request["mch"];
            if (string.IsNullOrEmpty(kcmch))
            {
                return CommonMethod.RepBack("error", "mch为空");
            }
            string kcjl = context.Request["jl"];
            if (string.IsNullOrEmpty(kcjl))
            {
                return CommonMethod.RepBack("error", "jl为空");
            }

            DataTable dt = null;
            try
            {
                string sql = " select distinct xmmch  from wx_sjjl  where  jl=@jl ";

                SqlParameter[] paras = { new SqlParameter("@jl", SqlDbType.VarChar) };
                paras[0].Value = kcjl;
                dt = SqlHelper.ExecuteTable(sql, paras);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return CommonMethod.RepBack("success", JsonConvert.SerializeObject(dt));
                }
                else
                {
                    return CommonMethod.RepBack("success", "[]");
                }
            }
            catch (Exception ex)
            {
                return CommonMethod.RepBack("error", ex.Message ?? "");
            }

        }


        /// <summary>
        /// 课程-获取教练执教课程
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string GetJlCourses(HttpContext context)
        {
            // The coach name arrives encrypted and is decrypted before the empty check, so an
            // empty decryption result is rejected as "kcjl为空".
            string kcjl = Crypto.Decrypt_AES(context.Request["kcjl"], key, System.Text.Encoding.UTF8);
            if (string.IsNullOrEmpty(kcjl))
            {
                return CommonMethod.RepBack("error", "kcjl为空");
            }

            DataTable dt = null;
            try
            {
                // Returns every booking on any course detail of courses taught by that coach, with
                // no date or state filter; ydid aliases hyyd.id, not hyydid.
                string sql = " select hyyd.id  as ydid,sjjlid,hybh,hyxm,hykc.mch,hykc.id , hykcmx.xh,hykc.kcmch,hykc.kcjl,hykcmx.kssj,hykcmx.jssj,ydrq,qdrq,hykcmx.bz,hyyd.kcmxid from wx_hyyd as hyyd ,"
                           + "wx_hykc as hykc,wx_hykcmx as hykcmx where hyyd.kcmxid = hykcmx.mxid and hykcmx.kcid = hykc.id and hykc.kcjl = @kcjl  ";
                SqlParameter[] paras = { new SqlParameter("@kcjl", SqlDbType.VarChar) };
                paras[0].Value = kcjl;
                dt = SqlHelper.ExecuteTable(sql, paras);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return CommonMethod.RepBack("success", JsonConvert.SerializeObject(dt));
                }
                else
                {
                    return CommonMethod.RepBack("success", "[]");
                }
            }
            catch (Exception ex)
            {
                return CommonMethod.RepBack("error", ex.Message ?? "");
            }

        }

        /// <summary>
        /// 课程-获取会员预约数据
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string GetMemberSubscribe(HttpContext context)
        {
            // "kcm" is a course name, or the literal "All" to take every course of the coach.
            string kcm = context.Request["kcm"];
            if (string.IsNullOrEmpty(kcm))
            {
                return CommonMethod.RepBack("error", "kcm为空");
            }
            string kcjlmc = Crypto.Decrypt_AES(context.Request["kcjlmc"], key, System.Text.Encoding.UTF8);
            if (string.IsNullOrEmpty(kcjlmc))
            {
                return CommonMethod.RepBack("error", "kcjlmc为空");
            }
            DataTable dt = null;
            try
            {
                // The base query joins bookings to course details only. The branch below adds both
                // the join to wx_hykc and the coach filter, so both branches restrict the rows to
                // the decrypted coach.
                string sql = " select hyyd.id  as ydid,sjjlid,hybh,hyxm,hykc.mch,hykc.id , hykcmx.xh,hykc.kcmch,hykc.kcjl,hykcmx.kssj,hykcmx.jssj,ydrq,qdrq,hykcmx.bz ,hyyd.kcmxid from wx_hyyd as hyyd ,"
                           + "wx_hykc as hykc,wx_hykcmx as hykcmx where hyyd.kcmxid = hykcmx.mxid  ";
                if (!string.IsNullOrEmpty(kcm))
                {
                    // Comparison is case-sensitive: "all" is treated as a course name, not as
                    // every course.
                    if (kcm == "All")
                    {
                        sql += "  and hykcmx.kcid=hykc.id and  hykc.kcjl=@kcjlmc ";
                    }
                    else
                    {
                        sql += "  and hykcmx.kcid=hykc.id and  hykc.kcjl=@kcjlmc and  hykc.kcmch=@kcm ";
                    }
                }
                // @kcm is supplied even when the "All" SQL does not reference it; SQL Server
                // accepts an unused parameter.
                SqlParameter[] paras = { new SqlParameter("@kcm", SqlDbType.VarChar),
                                       new SqlParameter("@kcjlmc", SqlDbType.VarChar)
                                   };
                paras[0].Value = kcm;
                paras[1].Value = kcjlmc;
                dt = SqlHelper.ExecuteTable(sql, paras);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return CommonMethod.RepBack("success", JsonConvert.SerializeObject(dt));
                }
                else
                {
                    return CommonMethod.RepBack("success", "[]");
                }
            }
            catch (Exception ex)
            {
                return CommonMethod.RepBack("error", ex.Message ?? "");
            }

        }

        /// <summary>
        /// 课程-取消签到
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string CancelSignIn(HttpContext context)
        {
            string ydid = context.Request["ydid"];
            if (string.IsNullOrEmpty(ydid))
            {
                return CommonMethod.RepBack("error", " ydid为空");
            }
            string msg = "";
            ModelLoginList login = new BLLLoginList().GetCurrentModelLoginList(ref msg);
            if (login == null)
            {
                return CommonMethod.RepBack("error", msg);
            }
            string error = "";
            SqlHelperHandle sqlhandle = new SqlHelperHandle();
            SqlConnection mycon = sqlhandle.RetConnection();
            string sql = "";
            try
            {
                // A non-"jl" login can update only its own booking, because hybh must equal its
                // Hideuserbh. The reply does not read how many rows were changed.
                sql = "update wx_hyyd  set  cancelstate=0  where  hyydid=@hyydid and (@hidtype='jl' or hybh=@hybh) ";
                SqlParameter[] paras = {
                                           new SqlParameter("@hyydid", SqlDbType.Int),
                                           new SqlParameter("@hidtype", SqlDbType.VarChar),
                                           new SqlParameter("@hybh", SqlDbType.VarChar) };

                // A non-numeric ydid throws here, inside the try, so it is logged and answered as
                // an error; finally still closes the connection.
                paras[0].Value = int.Parse(ydid);
                paras[1].Value = login.HidType;
                paras[2].Value = login.Hideuserbh;
                sqlhandle.ExecuteNonQuery(mycon, sql, paras);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                LogHelper.Info("signin处理异常:" + ex.Message ?? "", LogType.Overall);

                return CommonMethod.RepBack("error", ex.Message ?? "");
            }
            finally
            {
                mycon.Close();
            }

            if (string.IsNullOrEmpty(error))
            {
                return CommonMethod.RepBack("success", "取消预约已提交审核，请2秒后刷新查看结果！");
            }
            else
            {
                return CommonMethod.RepBack("error", "取消预约失败！");
            }
        }

        /// <summary>
        /// 预约签到
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string SignIn(HttpContext context)
        {
            string ydid = context.Request["ydid"];
            if (string.IsNullOrEmpty(ydid))
            {
                return CommonMethod.RepBack("error", " ydid为空");
            }
            string kcmxid = context.Request["kcmxid"];
            if (string.IsNullOrEmpty(kcmxid))
            {
                return CommonMethod.RepBack("error", "kcmxid为空");
            }
            string msg = "";
            ModelLoginList login = new BLLLoginList().GetCurrentModelLoginList(ref msg);
            if (login == null)
            {
                return CommonMethod.RepBack("error", msg);
            }

            string error = "";
            SqlHelperHandle sqlhandle = new SqlHelperHandle();
            SqlConnection mycon = sqlhandle.RetConnection();
            string sql = "";
            try
            {
                string[] idlist;
                // "ydid" may be a comma-separated list. "12,15" gives two UPDATE statements, one
                // per id, both checked against the same kcmxid.
                if (ydid.Contains(','))
                {
                    idlist = ydid.Split(',');
                }
                else
                {
                    idlist = new string[1] { ydid };
                }
                // Each id runs as its own statement on the shared connection, and no transaction
                // is opened here. If a later id fails to parse, for example the empty entry in
                // "12,", earlier ids have already been executed when the error is returned.
                for (int i = 0; i < idlist.Length; i++)
                {
                    // Requiring kcmxid as well as hyydid means an id that belongs to another
                    // course detail matches no row and changes nothing.
                    sql = "update wx_hyyd set qdrq=@qdrq ,czy=@czy,qdstate=@qdstate  where  hyydid=@id  and  kcmxid=@kcmxid and (@hidtype='jl' or hybh=@hybh) ";
                    SqlParameter[] paras = {
                                           new SqlParameter("@id", SqlDbType.Int),
                                           new SqlParameter("@kcmxid", SqlDbType.Int),
                                           new SqlParameter("@qdrq",SqlDbType.VarChar),
                                           new SqlParameter("@czy",SqlDbType.VarChar),
                                            new SqlParameter("@qdstate",SqlDbType.Int),
                                           new SqlParameter("@hidtype", SqlDbType.VarChar),
                                           new SqlParameter("@hybh", SqlDbType.VarChar)};

                    paras[0].Value = int.Parse(idlist[i]);
                    paras[1].Value = int.Parse(kcmxid);
                    // qdrq is stored as text in yyyy-MM-dd HH:mm:ss from the web server's clock,
                    // czy is the login's UserName, and qdstate is set to 0.
                    paras[2].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    paras[3].Value = login.UserName;
                    paras[4].Value = 0;
                    paras[5].Value = login.HidType;
                    paras[6].Value = login.Hideuserbh;
                    sqlhandle.ExecuteNonQuery(mycon, sql, paras);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                LogHelper.Info("signin处理异常:" + ex.Message ?? "", LogType.Overall);

                return CommonMethod.RepBack("error", ex.Message ?? "");
            }
            finally
            {
                mycon.Close();
            }

            if (string.IsNullOrEmpty(error))
            {
                return CommonMethod.RepBack("success", "签到数据已提交审核，请2秒后刷新查看!");
            }
            else
            {
                return CommonMethod.RepBack("error", "签到失败！");
            }

        }

        /// <summary>
        /// 获取我的预约课程列表
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string GetMySubscribeList(HttpContext context)
        {
            // Decryption is skipped when the parameter is missing, so a missing memberbh gives
            // "memberbh为空" without a call to Decrypt_AES.
            string memberbh = string.IsNullOrEmpty(context.Request["memberbh"]) ? "" : Crypto.Decrypt_AES(context.Request["memberbh"], key, System.Text.Encoding.UTF8);
            if (string.IsNullOrEmpty(memberbh))
            {
                return CommonMethod.RepBack("error", "memberbh为空");
            }
            DataTable dt = null;
            try
            {
                // subscribflag is "yes" while now is at or before kssj (tq 0) or before kssj minus
                // tq minutes (tq > 0). With tq 30 and kssj 10:00, it turns to "no" after 9:30. A
                // null or negative tq matches neither case and gives "no". Hours below 12 show 上午,
                // others 下午. Rows are ordered by date only.
                string sql = " select case when  ((mx.tq=0 and GETDATE()<=mx.kssj) or (mx.tq>0  " +
                             " and   GETDATE()<=DATEADD(mi,-mx.tq,mx.kssj))) then 'yes' else 'no' end  as subscribflag," +
                             " datename(weekday,mx.rq) as currentday,datename(mm,mx.rq)+'月'+DATENAME(dd,mx.rq)+'日' as newdate, case when DATENAME(hh,mx.kssj)<12  then '上午' else '下午'  end + '   '+ " +
                             "convert(char(5), CONVERT(datetime,mx.kssj),108)+'-'+convert(char(5),convert(datetime,mx.jssj),108) as timerange,mx.tq, yd.bz, yd.id, yd.kcmxid,yd.hybh " +
                             ",kc.kcjl,kc.kcmch, mx.kssj,mx.jssj,yd.ydrq,yd.qdrq ,yd.hyydid,yd.ydstate,yd.cancelstate  from wx_hyyd as yd  " +
                             "  inner join wx_hykcmx as mx on yd.kcmxid=mx.mxid " +
                             "  inner join  wx_hykc  as kc on  mx.kcid =kc.id " +
                             "  where  yd.hybh=@memberbh  and  mx.rq>=convert(varchar(10),GETDATE(),120)  order by  mx.rq ";

                SqlParameter[] paras = { new SqlParameter("@memberbh", SqlDbType.VarChar) };
                paras[0].Value = memberbh;
                dt = SqlHelper.ExecuteTable(sql, paras);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return CommonMethod.RepBack("success", JsonConvert.SerializeObject(dt));
                }
                else
                {
                    return CommonMethod.RepBack("success", "[]");
                }
            }
            catch (Exception ex)
            {
                return CommonMethod.RepBack("error", ex.Message ?? "");
            }

        }

        /// <summary>
        /// 获取会员预约课程列表
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string GetMyKCList(HttpContext context)
        {
            string memberbh = Crypto.Decrypt_AES(context.Request["memberbh"], key, System.Text.Encoding.UTF8);
            if (string.IsNullOrEmpty(memberbh))
            {
                return CommonMethod.RepBack("error", "memberbh为空");
            }
            string kcjl = Crypto.Decrypt_AES(context.Request["kcjl"], key, System.Text.Encoding.UTF8);
            if (string.IsNullOrEmpty(kcjl))
            {
                return CommonMethod.RepBack("error", "kcjl为空");
            }
            string kcmc = Crypto.Decrypt_AES(context.Request["kcmc"], key, System.Text.Encoding.UTF8);
            if (string.IsNullOrEmpty(kcmc))
            {
                return CommonMethod.RepBack("error", "kcmc为空");
            }
            DataTable dt = null;
            try
            {
                // Identical select list and subscribflag rule as GetMySubscribeList; only the
                // WHERE clause adds the kc.kcjl and kc.kcmch filters.
                string sql = " select case when  ((mx.tq=0 and GETDATE()<=mx.kssj) or (mx.tq>0  " +
                             " and   GETDATE()<=DATEADD(mi,-mx.tq,mx.kssj))) then 'yes' else 'no' end  as subscribflag," +
                             " datename(weekday,mx.rq) as currentday,datename(mm,mx.rq)+'月'+DATENAME(dd,mx.rq)+'日' as newdate, case when DATENAME(hh,mx.kssj)<12  then '上午' else '下午'  end + '   '+ " +
                             "convert(char(5), CONVERT(datetime,mx.kssj),108)+'-'+convert(char(5),convert(datetime,mx.jssj),108) as timerange,mx.tq, yd.bz, yd.id, yd.kcmxid,yd.hybh " +
                             ",kc.kcjl,kc.kcmch, mx.kssj,mx.jssj,yd.ydrq,yd.qdrq ,yd.hyydid,yd.ydstate,yd.cancelstate  from wx_hyyd as yd  " +
                             "  inner join wx_hykcmx as mx on yd.kcmxid=mx.mxid " +
                             "  inner join  wx_hykc  as kc on  mx.kcid =kc.id " +
                             "  where kc.kcjl=@kcjl and kc.kcmch=@kcmc and yd.hybh=@memberbh  and  mx.rq>=convert(varchar(10),GETDATE(),120)  order by  mx.rq ";
                SqlParameter[] paras = { new SqlParameter("@memberbh", SqlDbType.VarChar),
                                       new SqlParameter("@kcjl", SqlDbType.VarChar),
                                       new SqlParameter("@kcmc", SqlDbType.VarChar),
                                   };
                paras[0].Value = memberbh;
                paras[1].Value = kcjl;
                paras[2].Value = kcmc;
                dt = SqlHelper.ExecuteTable(sql, paras);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return CommonMethod.RepBack("success", JsonConvert.SerializeObject(dt));
                }
                else
                {
                    return CommonMethod.RepBack("success", "[]");
                }
            }
            catch (Exception ex)
            {
                return CommonMethod.RepBack("error", ex.Message ?? "");
            }
        }

        /// <summary>
        /// 预约课程  
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string BookCourse(HttpContext context)
        {
            string msg = "";
            ModelLoginList login = new BLLLoginList().GetCurrentModelLoginList(ref msg);
            if (login == null)
            {
                return CommonMethod.RepBack("error", msg);
            }
            // Runs before the try, so invalid or missing JSON throws out of this method and is
            // answered by ProcessRequest's catch.
            JObject dataObject = JObject.Parse(context.Request["courselists"]);
            SqlHelperHandle sqlhandle = new SqlHelperHandle();
            SqlConnection mycon = sqlhandle.RetConnection();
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
                string sql = "";
                string oper = "";
                string tableName = "";

                // An absent key yields null from the JObject indexer, which is checked here before
                // ToString is called.
                if (dataObject["oper"] == null)
                {
                    LogHelper.Info("dataObject[\"oper\"]为null值", LogType.Overall);
                    return CommonMethod.RepBack("error", "dataObject[\"oper\"]为null值");
                }
                oper = dataObject["oper"].ToString();
                if (dataObject["tablename"] == null)
                {
                    LogHelper.Info("dataObject[\"tablename\"]为null值", LogType.Overall);
                    return CommonMethod.RepBack("error", "dataObject[\"tablename\"]为null值");
                }
                tableName = dataObject["tablename"].ToString();
                // Any other oper or tablename skips the insert and falls through to the "预约失败！"
                // reply after finally closes the connection.
                if (oper == "wx_bookadd" && !string.IsNullOrEmpty(tableName) && tableName == "hyyd")
                {
                    var listdata = JsonConvert.DeserializeObject<List<Hyyd>>(dataObject["data_hyyd"].ToString());
                    foreach (var item in listdata)
                    {
                        // Each item in data_hyyd becomes one INSERT on the shared connection, with
                        // no transaction opened here. If an item fails, for example on a bad qdrq,
                        // the loop stops with items before it already executed.
                        sql = string.Format("INSERT INTO wx_hyyd (id, kcmxid, hybh, hyxm, ydrq, qdrq, czy, sjjlid,bz,ydstate) VALUES (@id, @kcmxid, @hybh, @hyxm, @ydrq, @qdrq, @czy, @sjjlid,@bz,@state) ");
                        SqlParameter[] paras = {new SqlParameter("@id",SqlDbType.Int),
                                           new SqlParameter("@kcmxid",SqlDbType.Int),
                                           new SqlParameter("@hybh",SqlDbType.VarChar,200),
                                           new SqlParameter("@hyxm",SqlDbType.VarChar,200),
                                           new SqlParameter("@ydrq",SqlDbType.VarChar,200),
                                           new SqlParameter("@qdrq",SqlDbType.VarChar,200),
                                           new SqlParameter("@czy",SqlDbType.VarChar,200),
                                           new SqlParameter("@sjjlid",SqlDbType.Int),
                                           new SqlParameter("@bz",SqlDbType.VarChar,200),
                                           new SqlParameter("@state",SqlDbType.Int)
                                  };
                        paras[0].Value = item.id;
                        paras[1].Value = item.kcmxid;
                        // Only a "jl" login may book on behalf of the member named in the item;
                        // other logins always book under their own Hideuserbh, whatever hybh the
                        // item carries.
                        paras[2].Value = login.HidType == "jl" ? item.hybh : login.Hideuserbh;
                        paras[3].Value = item.hyxm;
                        // ydrq is always server time, whatever the client sends.
                        paras[4].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        // A supplied qdrq is parsed with DateTime.Parse and re-formatted. A
                        // missing one is stored as "", and an unparsable one throws into the
                        // catch.
                        paras[5].Value = !string.IsNullOrEmpty(item.qdrq) ? DateTime.Parse(item.qdrq).ToString("yyyy-MM-dd HH:mm:ss") : "";
                        paras[6].Value = item.czy;
                        paras[7].Value = item.sjjlid;
                        paras[8].Value = item.bz;
                        paras[9].Value = item.state;
                        sqlhandle.ExecuteNonQuery(mycon, sql, paras);
                    }
                    return CommonMethod.RepBack("success", "预约数据已提交审核，请自行查询预约结果！");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Info("post处理异常:" + ex.Message ?? "", LogType.Overall);

                return CommonMethod.RepBack("error", ex.Message ?? "");
            }
            finally
            {
                mycon.Close();
            }

            return CommonMethod.RepBack("error", "预约失败！");

        }
        /// <summary>
        /// 获取预约课程列表
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string GetCourseList(HttpContext context)
        {
            string kcjl = Crypto.Decrypt_AES(context.Request["kcjl"], key, System.Text.Encoding.UTF8);
            if (string.IsNullOrEmpty(kcjl))
            {
                return CommonMethod.RepBack("error", "kcjl 未有值");
            }
            string kcmch = Crypto.Decrypt_AES(context.Request["kcmch"], key, System.Text.Encoding.UTF8);
            if (string.IsNullOrEmpty(kcmch))
            {
                return CommonMethod.RepBack("error", "kcmch 未有值");
            }
            string sjjlid = Crypto.Decrypt_AES(context.Request["sjjlid"], key, System.Text.Encoding.UTF8);
            if (string.IsNullOrEmpty(sjjlid))
            {
                return CommonMethod.RepBack("error", "sjjlid 未有值");
            }
            string hybh = Crypto.Decrypt_AES(context.Request["hybh"], key, System.Text.Encoding.UTF8);
            if (string.IsNullOrEmpty(hybh))
            {
                return CommonMethod.RepBack("error", "hybh 未有值");
            }
            DataTable dt = null;
            try
            {
                // isdone is "done" when the member has a booking on the slot whose ydstate is not
                // 2 and whose cancelstate is not 1. isovertime uses the inverse of subscribflag's
                // cutoff: with tq 30 and kssj 10:00, it becomes "overtime" after 9:30. A null or
                // negative tq gives "".
                string sql = " select case when (mx.mxid in (select kcmxid  from  wx_hyyd where hybh=@hybh "
                     + " and  ydstate<>2  and  (cancelstate<>1 or cancelstate is null) ) ) then 'done' else ''  end as isdone"
                     + ",  case when ((mx.tq=0 and GETDATE()>mx.kssj) or (mx.tq>0  and   GETDATE()>DATEADD(mi,-mx.tq,mx.kssj)))"
                     + " then 'overtime'  else '' end as isovertime, " +
                     " datename(weekday,mx.rq) as currentday,datename(mm,mx.rq)+'月'+DATENAME(dd,mx.rq)+'日' as newdate, case when DATENAME(hh,mx.kssj)<12  then '上午' else '下午'  end + '   '+ convert(char(5), CONVERT(datetime,mx.kssj),108)+'-'+convert(char(5),convert(datetime,mx.jssj),108) as "
                     + " timerange, mx.rs,   case when mx.rs > 0  then (mx.rs - (select COUNT(*) from wx_hyyd  where kcmxid = mx.mxid  and (cancelstate<>1 or cancelstate is null ))) else 0 end as sycount,mx.mxid, mx.id, kc.kcjl,kc.kcmch, mx.rq, convert(char(8), convert(datetime, mx.kssj), 108) as kssj,convert(char(8), convert(datetime, mx.jssj), 108) as jssj "
                 + " from wx_hykcmx as mx  "
                 + " inner join wx_hykc as kc  on mx.kcid = kc.id where kc.kcjl = @kcjl  "
                 + " and kc.kcmch = @kcmch  and  mx.rq>=convert(varchar(10),GETDATE(),120)  order by  mx.rq";
                SqlParameter[] paras = { new SqlParameter("@kcjl", SqlDbType.VarChar),
                                      new SqlParameter("@kcmch", SqlDbType.VarChar),
                                      new SqlParameter("@hybh", SqlDbType.VarChar)
                                   };
                paras[0].Value = kcjl;
                paras[1].Value = kcmch;
                paras[2].Value = hybh;
                dt = SqlHelper.ExecuteTable(sql, paras);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return CommonMethod.RepBack("success", JsonConvert.SerializeObject(dt));
                }
                else
                {
                    return CommonMethod.RepBack("success", "[]");
                }
            }
            catch (Exception ex)
            {
                return CommonMethod.RepBack("error", ex.Message ?? "");
            }
        }

        /// <summary>
        /// 教练端-获取本人训练的课程列表
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string GetCourses(HttpContext context)
        {
            string memberid = Crypto.Decrypt_AES(context.Request["memberid"], key, System.Text.Encoding.UTF8);
            if (string.IsNullOrEmpty(memberid))
            {
                return CommonMethod.RepBack("error", "memberid 未有值");
            }

            DataTable dt = null;
            try
            {
                // The inner join drops wx_sjjl rows whose hykh has no wx_hyxx record.
                string sql = " Select sjjl.id,hyxx.hyxm ,sjjl.jl, sjjl.xmmch,sjjl.sysl " +
                             " From wx_sjjl  sjjl  inner join  wx_hyxx  hyxx on  sjjl.hykh=hyxx.hykh " +
                             " Where sjjl.hykh=@hykh  ";

                SqlParameter[] paras = { new SqlParameter("@hykh", SqlDbType.VarChar) };
                paras[0].Value = memberid;
                dt = SqlHelper.ExecuteTable(sql, paras);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return CommonMethod.RepBack("success", JsonConvert.SerializeObject(dt));
                }
                else
                {
                    return CommonMethod.RepBack("success", "[]");
                }
            }
            catch (Exception ex)
            {
                return CommonMethod.RepBack("error", ex.Message ?? "");
            }
        }

        /// <summary>
        /// False makes ASP.NET create a new handler instance for each request instead of pooling
        /// this one.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
