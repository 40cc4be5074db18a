/*
 * Exposes an authenticated HTTP API over SQL Server tables named wx_ and sjxm. GET actions run
 * fixed, parameterized SELECTs through the static SqlHelper.ExecuteTable and return the rows.
 * SignIn, BookCourse and Post write data through a SqlHelperHandle instance; each call takes one
 * connection from it, shares that connection across all its statements and closes it in a finally
 * block. Most actions reply with an object holding status ("ok" or "error") and data, and when
 * data carries rows it is a JSON-encoded string that clients must decode a second time. BookCourse
 * publishes the hyydid column under the key wlydid, and Post's posthyyd branch later uses that
 * value to find the row whose hyydid it updates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Net.Http;
using System.Web.Http;//必须引用
using System.Web.Http.Cors;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using webapidal;

namespace WebApi.Controllers
{
    /// <summary>
    /// Every action needs an authenticated caller, because Authorize sits on the class. EnableCors
    /// accepts cross-origin requests from any origin with any header for GET, POST, PUT and DELETE.
    /// </summary>
    [Authorize]
    [EnableCors(origins: "*", headers: "*", methods: "GET,POST,PUT,DELETE")]
    public class MemberSubscribeController : ApiController
    {
        /// <summary>
        /// A fixed in-memory list that only PostTest searches. It is rebuilt with each controller
        /// instance, and no database call reads or changes it.
        /// </summary>
        WebApi.Models.MemberSubscribe[] products = new WebApi.Models.MemberSubscribe[] 
        { 
            new WebApi.Models.MemberSubscribe { memberid = "1", name = "Tomato Soup"}, 
            new WebApi.Models.MemberSubscribe { memberid = "2", name = "Yo-yo"}, 
            new WebApi.Models.MemberSubscribe { memberid = "3", name = "Hammer"}
        };

        [HttpGet]
        public IHttpActionResult GetAllProducts(string memberid)
        {
            // Ignores memberid and always returns the same one-element array, built by string
            // concatenation. Because it is a string, it is serialized as quoted text inside data,
            // in the same way as the DataTable results in the other actions.
            return Json<object>(new
            {
                status = "ok",
                data = "[{ \"memberid\":\"" + "1" + "\", \"name\": \"" + "Tomato Soup" + "\"}]"
            });
               
        }

        //获取科目类型
        [HttpGet]
        public IHttpActionResult GetKCType()
        {           
            DataTable dt = null;
            try
            {
                // Reads the mch column of every sjxm row with no filter and no ORDER BY, so the
                // row order is whatever SQL Server returns.
                string sql = " select mch from sjxm ";
              
                // With no parameters, the one-argument overload of the static helper runs the
                // query; the write actions use a SqlHelperHandle instance instead.
                dt = SqlHelper.ExecuteTable(sql);
                // A null table and a table with zero rows both fall to the else branch and reply
                // with the literal "[]", so the client gets the same shape either way.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Newtonsoft writes a DataTable as an array of objects keyed by column name,
                    // for example [{"mch":"..."}]. That text becomes the value of data, so the
                    // response holds a string rather than a nested array.
                    return Json<object>(new
                    {
                        status = "ok",
                        data = JsonConvert.SerializeObject(dt)
                    });
                }
                else
                {
                    return Json<object>(new
                    {
                        status = "ok",
                        data = "[]"
                    });
                }
            }
            catch (Exception ex)
            {
                
                // A failing query still produces a normal HTTP response whose body has status
                // error and the exception message in data. Nothing is logged here, unlike in
                // SignIn, BookCourse and Post.
                return Json<object>(new
                {
                    status = "error",
                    data =ex.Message
                });
            }
            finally
            {
                
            }
        }

        //根据课程级别获取课程
        [HttpGet]
        public IHttpActionResult GetJlCourses(string kcjl)
        {
            DataTable dt = null;
            try
            {
                // Joins wx_hyyd to wx_hykcmx on kcmxid, and wx_hykcmx to wx_hykc on kcid, keeping
                // only rows whose hykc.kcjl equals the argument. hyyd.id is aliased ydid so that
                // it does not collide with hykc.id, which keeps the column name id in the output.
                string sql = " select hyyd.id  as ydid,sjjlid,hybh,hyxm,hykc.mch,hykc.id , hykcmx.xh,hykc.kcmch,hykc.kcjl,hykcmx.kssj,hykcmx.jssj,ydrq,qdrq,hykcmx.bz,hyyd.kcmxid from wx_hyyd as hyyd ,wx_hykc as hykc,wx_hykcmx as hykcmx where hyyd.kcmxid = hykcmx.id and hykcmx.kcid = hykc.id and hykc.kcjl = @kcjl  ";
               
                // VarChar with no size lets ADO.NET take the size from the value assigned, so
                // strings of any length pass unchanged.
                SqlParameter[] parameters ={
                            new SqlParameter("@kcjl", SqlDbType.VarChar)
                    };
                parameters[0].Value = kcjl;
               
                dt = SqlHelper.ExecuteTable(sql, parameters);
                // With no matching wx_hyyd rows for the given kcjl, the reply is status ok with
                // data "[]", not an error.
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Json<object>(new
                    {
                        status = "ok",
                        data = JsonConvert.SerializeObject(dt)
                    });
                }
                else
                {
                    return Json<object>(new
                    {
                        status = "ok",
                        data = "[]"
                    });
                }
            }
            catch (Exception ex)
            {
                
                // Exceptions from the join, such as a closed or failing connection inside the
                // helper, come back as status error with the exception message.
                return Json<object>(new
                {
                    status = "error",
                    data =ex.Message
                });
            }
            finally
            {
                
            }
        }

        [HttpGet]
        public IHttpActionResult GetMemberSubscribe(string kcm,string kcjlmc)
        {
            DataTable dt = null;
            try
            {
                // The same three-table join as GetJlCourses. Filters are appended below depending
                // on kcm, so the final SQL text has one of three shapes.
                string sql = " select hyyd.id  as ydid,sjjlid,hybh,hyxm,hykc.mch,hykc.id , hykcmx.xh,hykc.kcmch,hykc.kcjl,hykcmx.kssj,hykcmx.jssj,ydrq,qdrq,hykcmx.bz ,hyyd.kcmxid from wx_hyyd as hyyd ,wx_hykc as hykc,wx_hykcmx as hykcmx where hyyd.kcmxid = hykcmx.id and hykcmx.kcid=hykc.id ";
                // When kcm is null or empty, no WHERE condition is appended. Every joined row is
                // then returned, and kcjlmc has no effect.
                if (!String.IsNullOrEmpty(kcm))
                {
                    // The comparison is ordinal and case-sensitive, so only exactly "All" takes
                    // this branch. For example, kcm=All and kcjlmc=A returns every row whose kcjl
                    // is A. kcm=B with kcjlmc=A returns only rows whose kcjl is A and whose kcmch
                    // is B.
                    if (kcm == "All")
                    {
                        sql += "  and  hykc.kcjl=@kcjlmc ";
                       
                    }
                    else
                    {
                        sql += "  and  hykc.kcjl=@kcjlmc and  hykc.kcmch=@kcm ";
                      
                    }
                }
                // Both parameters are bound whichever SQL shape was built, so one array serves all
                // three variants of the query.
                SqlParameter[] parameters ={
                            new SqlParameter("@kcm", SqlDbType.VarChar),
                            new SqlParameter("@kcjlmc", SqlDbType.VarChar)
                    };
                parameters[0].Value = kcm;
                parameters[1].Value = kcjlmc;
                // The parameter names in the array match the placeholders by name, so their order
                // here does not have to follow their order in the SQL text.
                dt = SqlHelper.ExecuteTable(sql, parameters);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Json<object>(new
                    {
                        status = "ok",
                        data = JsonConvert.SerializeObject(dt)
                    });
                }
                else
                {
                    return Json<object>(new
                    {
                        status = "ok",
                        data = "[]"
                    });
                }
            }
            catch (Exception ex)
            {
               
                return Json<object>(new
                {
                    status = "error",
                    data =ex.Message
                });
            }
            finally
            {
               
            }
        }


        /// <summary>
        /// There is no verb attribute, and the name does not start with an HTTP verb, so Web API's
        /// default convention routes this action as POST. The four simple-type arguments bind from
        /// the query string.
        /// </summary>
        public IHttpActionResult SignIn(string ydid,string kcmxid,string qdrq,string hybh)
        {
            

            string errMsg = "";
            // The connection is obtained before the try block so that the finally block can close
            // it, both after the update and after the catch block has built its error reply.
            SqlHelperHandle sqlHelper = new SqlHelperHandle();
            SqlConnection con = sqlHelper.RetConnection();
            try
            {
                // Sets qdrq and czy on the wx_hyyd row whose id and kcmxid both match. The
                // affected-row count is not checked, so a pair that matches no row still reports
                // success.
                string sql = "update wx_hyyd set qdrq=@qdrq ,czy=@czy  where  id=@id and  kcmxid=@kcmxid ";
                SqlParameter[] parameters ={
                            new SqlParameter("@id", SqlDbType.Int),
                            new SqlParameter("@kcmxid", SqlDbType.Int),
                            new SqlParameter("@qdrq", SqlDbType.VarChar),
                            new SqlParameter("@czy", SqlDbType.VarChar)
                    };
                // int.Parse throws FormatException for non-numeric text and ArgumentNullException
                // for null. Either exception lands in the catch block, is logged and becomes a
                // status error reply.
                parameters[0].Value = int.Parse(ydid);
                parameters[1].Value = int.Parse(kcmxid);
                parameters[2].Value = qdrq; 
                // The hybh argument is written into the czy column, while qdrq is stored exactly
                // as the caller sent it, with no date parsing.
                parameters[3].Value = hybh; 
            
                sqlHelper.ExecuteNonQuery(con, sql, parameters);
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                // Writes the exception message to the Overall log at Info level before answering,
                // so failures can be traced on the server.
                LogHelper.Info("signin处理异常:" + ex.Message ?? "", LogType.Overall);
                return Json<object>(new
                {
                    status = "error",
                    data = ex.Message
                });
            }
            finally
            {
                // The finally block runs after the catch block's return value has been computed,
                // so the connection is closed on the error path as well as on success.
                con.Close();
            }
         
            // Reached only when the update completed without an exception, which leads to the
            // success message.
            if (String.IsNullOrEmpty(errMsg))
            {
                return Json<object>(new
                {
                    status = "ok",
                    data = "签到成功！"
                });
            }
            else
            {
                return Json<object>(new
                {
                    status = "error",
                    data = "签到失败！" 
                });
            }
        }

        [HttpGet]
        public IHttpActionResult GetMyKCList(string memberbh, string kcjl, string kcmc)
        {
            DataTable dt = null;
            try
            {
                // The inner joins drop any wx_hyyd row whose kcmxid has no wx_hykcmx row, or whose
                // detail row has no wx_hykc course. All three filters must match; for example,
                // memberbh=M1, kcjl=A and kcmc=B returns only M1's rows for kcmch B at kcjl A.
                string sql = " select yd.id, yd.kcmxid,yd.hybh ,kc.kcjl,kc.kcmch, mx.kssj,mx.jssj,yd.ydrq,yd.qdrq   from wx_hyyd as yd    inner join wx_hykcmx as mx on yd.kcmxid=mx.id   inner join  wx_hykc  as kc on  mx.kcid =kc.id   where kc.kcjl=@kcjl and kc.kcmch=@kcmc and yd.hybh=@memberbh ";
                // The array order (memberbh, kcjl, kcmc) differs from the order in the SQL text.
                // SqlClient binds by name, so this causes no mismatch.
                SqlParameter[] parameters ={
                            new SqlParameter("@memberbh", SqlDbType.VarChar),
                            new SqlParameter("@kcjl", SqlDbType.VarChar),
                            new SqlParameter("@kcmc", SqlDbType.VarChar)
                    };
                parameters[0].Value = memberbh;
                parameters[1].Value = kcjl;
                parameters[2].Value = kcmc;
                dt = SqlHelper.ExecuteTable(sql,parameters);
                // An empty result is still status ok with "[]", so the caller cannot tell "no
                // rows" apart from a filter value that matches nothing.
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Json<object>(new
                    {
                        status = "ok",
                        data = JsonConvert.SerializeObject(dt)
                    });
                }
                else
                {
                    return Json<object>(new
                    {
                        status = "ok",
                        data = "[]"
                    });
                }
            }
            catch (Exception ex)
            {
               
                return Json<object>(new
                {
                    status = "error",
                    data =ex.Message
                });
            }
            finally
            {
               
            }
        }
        /// <summary>
        /// 预约课程
        /// </summary>
        /// <param name="courselists"></param>
        /// <returns></returns>
        public IHttpActionResult BookCourse(string courselists)
        {
            //将字符串courselists序列化成List对象
            JObject jo = JObject.Parse(courselists);

            //存取数据库
            SqlHelperHandle sqlHelper = new SqlHelperHandle();
            // JObject.Parse runs before this point and outside the try block, so malformed
            // courselists text throws out of the action instead of becoming a status error reply.
            // The connection is taken before the try so that the finally block can close it.
            SqlConnection con = sqlHelper.RetConnection();

            if (jo == null)
            {
                LogHelper.Info("对象为null值:" + jo.ToString() ?? "", LogType.Overall);
            }
            else
            {
                // Logs the whole parsed request before any database work, so the logged payload is
                // available even if a later statement fails.
                LogHelper.Info("Post:" + jo.ToString() ?? "", LogType.Overall);
            }
            // Collects one JSON object per row, each followed by a comma, and is trimmed and
            // wrapped in brackets before the reply.
            string resultrt = "";//返回结果            
            try
            {
                List<weixin_api.Model.Hyyd> hyyds = null;
                 string sql = "";
                string oper = "";
                string tablename = "";
                string data_hyyd = "";
                //操作类型
                oper = jo["oper"].ToString();
                // A missing oper or tablename key yields a null token, and calling ToString on it
                // throws inside the try, which produces a status error reply.
                tablename = jo["tablename"].ToString();
                // Only oper bookadd with tablename exactly hyyd does any database work. Any other
                // combination falls through to the reply after the finally block, which reports
                // success without writing anything.
                if (oper == "bookadd")//课程预约
                {
                    if (!String.IsNullOrEmpty(tablename))
                    {
                        if (tablename == "hyyd")
                        {
                            data_hyyd = jo["data_hyyd"].ToString();
                            // data_hyyd is a JSON array held as a string and deserialized into
                            // Hyyd objects. An empty array inserts nothing, but the state 0 query
                            // below still runs and its rows are returned.
                            hyyds = JsonConvert.DeserializeObject<List<weixin_api.Model.Hyyd>>(data_hyyd);                           

                            // Each item is a separate INSERT on the shared connection, and this
                            // method opens no transaction. If a later insert fails, the earlier
                            // rows stay written and the caller gets status error.
                            foreach (weixin_api.Model.Hyyd item in hyyds)
                            {

                                // string.Format with no arguments returns the text unchanged; all
                                // values travel as parameters.
                                sql = string.Format("INSERT INTO wx_hyyd (id, kcmxid, hybh, hyxm, ydrq, qdrq, czy, sjjlid,bz,state) VALUES (@id, @kcmxid, @hybh, @hyxm, @ydrq, @qdrq, @czy, @sjjlid,@bz,@state) ");

                                SqlParameter[] parameters ={
                                        new SqlParameter("@id", SqlDbType.Int),
                                        new SqlParameter("@kcmxid", SqlDbType.Int),
                                        new SqlParameter("@hybh", SqlDbType.VarChar,200),
                                        new SqlParameter("@hyxm", SqlDbType.VarChar,200),
                                        new SqlParameter("@ydrq", SqlDbType.VarChar,200),
                                        new SqlParameter("@qdrq", SqlDbType.VarChar,200),
                                        new SqlParameter("@czy", SqlDbType.VarChar,200),
                                        new SqlParameter("@sjjlid", SqlDbType.Int),
                                        new SqlParameter("@bz", SqlDbType.VarChar,200),
                                        new SqlParameter("@state", SqlDbType.Int)
                                       
                                };
                                // Values are copied from the model in the same order as the
                                // parameter array, from index 0 (id) through index 9 (state), and
                                // SqlClient converts each one to its declared SqlDbType at
                                // execution.
                                parameters[0].Value = item.id;
                                parameters[1].Value = item.kcmxid;
                                parameters[2].Value = item.hybh;
                                parameters[3].Value = item.hyxm;
                                parameters[4].Value = item.ydrq;
                                parameters[5].Value = item.qdrq;
                                parameters[6].Value = item.czy;
                                parameters[7].Value = item.sjjlid;
                                parameters[8].Value = item.bz;
                                parameters[9].Value = item.state;                               
                                sqlHelper.ExecuteNonQuery(con, sql, parameters);
                            }
                            // Reads every wx_hyyd row with state 0, not only the rows inserted by
                            // this call. The reply can therefore include pending rows from other
                            // members and from earlier requests.
                            sql = string.Format("select *  from   wx_hyyd  where  state=0");
                            DataTable dt = SqlHelper.ExecuteTable(sql);
                            // When no row has state 0, the loop adds nothing and the reply below
                            // becomes an empty array "[]".
                            foreach (DataRow dr in dt.Rows)
                            {
                                resultrt += "{";
                                // JsonConvert.ToString quotes and escapes the value, so a hyxm
                                // that contains a double quote still yields valid JSON. kcmxid and
                                // hyydid are wrapped in plain quotes without escaping.
                                resultrt += "\"" + "hybh" + "\": " + JsonConvert.ToString(dr["hybh"].ToString()) + ",";
                                resultrt += "\"" + "hyxm" + "\": " + JsonConvert.ToString(dr["hyxm"].ToString()) + ",";
                                resultrt += "\"" + "kcmxid" + "\": \"" + dr["kcmxid"].ToString() + "\",";
                                // The hyydid column is emitted under the key wlydid, the same name
                                // Post's posthyyd branch reads when it matches rows on hyydid.
                                resultrt += "\"" + "wlydid" + "\": \"" + dr["hyydid"].ToString() + "\" ";
                                resultrt += "},";
                            }
                            // The guard keeps Substring from being called with a length of -1 when
                            // no rows were appended.
                            if (resultrt.Length > 0)
                            {
                                // Drops the trailing comma after the last object; for example,
                                // {a},{b}, becomes {a},{b} before it is wrapped in brackets.
                                resultrt = resultrt.Substring(0, resultrt.Length - 1);
                            }
                            // The success reply carries only hyyddata, a string holding the array,
                            // and has no status field, unlike the error and fallback replies.
                            return Json<Object>(new
                            {
                                hyyddata = "[" + resultrt + "]"

                            });
                        }

                    }
                }
                
                
            }
            catch (System.Exception e)
            {
                // Logs and answers status error with the message; the finally block then closes
                // the connection.
                LogHelper.Info("post处理异常:" + e.Message ?? "", LogType.Overall);
                return Json<Object>(new
                {
                    status = "error",
                    data = e.Message
                });
            }
            finally
            {
                con.Close();
            }

            // Reached when no exception occurred and the bookadd/hyyd path did not return, that is
            // for any other oper, or for bookadd with an empty or different tablename.
            if (!String.IsNullOrEmpty(jo.ToString()))
            {
                return Json<object>(new
                {
                    status = "ok",
                    data = "post成功！"
                });
            }
            else
            {
                return Json<object>(new
                {
                    status = "error",
                    data = "post失败！" 
                });
            }
        }
        /// <summary>
        /// 根据课程级别获取课程列表
        /// </summary>
        /// <param name="kcjl"></param>
        /// <param name="kcmch"></param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetCourseList(string kcjl,string kcmch,string sjjlid,string hybh)
        {
            DataTable dt = null;
            try
            {
                // A wx_hykcmx row is listed when all of these hold: its course matches kcjl and
                // kcmch; rs is greater than a count of wx_hyyd rows; rq differs from today's date
                // written yyyy-mm-dd by style 120; the server time is at or before kssj minus tq
                // minutes; and hybh has not already booked that detail id. Style 108 returns kssj
                // and jssj as hh:mi:ss text. For example, with kssj at 10:00 tomorrow and tq 30,
                // the row is offered until 09:30 tomorrow.
                string sql = " select mx.id, kc.kcjl,kc.kcmch, mx.rq, convert(char(8),mx.kssj,108) as kssj,convert(char(8),mx.jssj,108) as jssj  from wx_hykcmx as mx   inner join wx_hykc as kc  on mx.kcid = kc.id where kc.kcjl = @kcjl  and  kc.kcmch = @kcmch and mx.rs > (select COUNT(*) as ydrs  from wx_hyyd where sjjlid = @sjjlid  and hybh = @hybh)  and mx.rq<>convert(varchar(10),GETDATE(),120)  and GETDATE()<=DATEADD(mi,-mx.tq,mx.kssj)  and mx.id not in (select kcmxid  from  wx_hyyd where hybh=@hybh) ";
                // The count compared with rs does not refer to mx, so one number applies to every
                // row. For example, if three wx_hyyd rows carry this sjjlid and hybh, only detail
                // rows with rs of 4 or more pass.
                SqlParameter[] parameters ={
                            new SqlParameter("@kcjl", SqlDbType.VarChar),
                            new SqlParameter("@kcmch", SqlDbType.VarChar),
                            new SqlParameter("@sjjlid", SqlDbType.VarChar),
                            new SqlParameter("@hybh", SqlDbType.VarChar)
                    };
                // @hybh appears twice in the SQL text, in the count and in the NOT IN list, but it
                // is declared once, so both uses take the same value.
                parameters[0].Value = kcjl;
                parameters[1].Value = kcmch;
                parameters[2].Value = sjjlid;
                parameters[3].Value = hybh;



                // sjjlid is sent as VarChar and compared against wx_hyyd.sjjlid, so SQL Server
                // applies its own type conversion during the comparison.
                dt = SqlHelper.ExecuteTable(sql, parameters);
                // No matching detail rows, whether from the filters, the time window or earlier
                // bookings, gives status ok with "[]".
                if (dt != null && dt.Rows.Count>0)
                {
                    return Json<object>(new
                    {
                        status = "ok",
                        data = JsonConvert.SerializeObject(dt)
                    });
                }
                else
                {
                    return Json<object>(new
                    {
                        status = "ok",
                        data = "[]"
                    });
                }
            }
            catch (Exception ex)
            {
                return Json<object>(new
                {
                    status = "error",
                    data =ex.Message
                });
            }
            finally
            {
                
            }
        }
        //添加
        /// <summary>
        /// 同步数据用的Post接口.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public IHttpActionResult Post([FromBody]JObject value)
        {
            //存取数据库
            SqlHelperHandle sqlHelper = new SqlHelperHandle();
            // A single connection serves every statement of whichever oper branch runs, and the
            // finally block closes it.
            SqlConnection con = sqlHelper.RetConnection();

            if (value == null)
            {
                // A null body is only logged here. Reading value["oper"] inside the try then
                // throws, and the caller gets status error.
                LogHelper.Info("对象为null值:", LogType.Overall);
            }
            else
            {
                LogHelper.Info("Post:" + value.ToString() ?? "", LogType.Overall);
            }
            try
            {

                List<weixin_api.Model.Hykc> hykcs = null;
                 List<weixin_api.Model.Hykcmx> hykcmxs = null;
                 List<weixin_api.Model.Hyyd> hyyds = null;
                 List<weixin_api.Model.Sjjl> sjjls = null;
                 List<weixin_api.Model.Hyxx> hyxxs = null;
                 List<weixin_api.Model.Ygxx> ygxxs = null;
                 List<weixin_api.Model.PostHyyd> posthyyds = null;
                string sql = "";
                string oper = "";
                string tablename = "";
                string data_hykc = "";
                string data_hykcmx = "";
                string data_sjjl = "";
                string data_hyyd = "";
                string data_hyxx = "";
                string data_ygxx = "";

                //操作类型               
                    oper = value["oper"].ToString();
                    // Both oper and tablename must be present for every branch, including
                    // posthyyd, which never uses tablename, because a missing key throws when
                    // ToString is called.
                    tablename = value["tablename"].ToString();

                    // The oper checks are separate if statements, but each compares oper to a
                    // different literal, so at most one branch runs per request.
                    if (oper == "classadd")//课程增加或修改
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            // classadd acts only when tablename contains a semicolon. For example,
                            // "hykc;hykcmx" processes hykc and then hykcmx in the listed order,
                            // while a bare "hykc" does nothing and still reports success.
                            if (tablename.Contains(';'))
                            {
                                string[] tablenames = tablename.Split(';');                              

                                for (int i = 0; i < tablenames.Length; i++)
                                {
                                    if (tablenames[i] == "hykc")
                                    {
                                        data_hykc = value["data_hykc"].ToString();
                                        hykcs = JsonConvert.DeserializeObject<List<weixin_api.Model.Hykc>>(data_hykc);

                                        foreach (weixin_api.Model.Hykc item in hykcs)
                                        {
                                            // Each course is replaced by deleting any row with its
                                            // id and then inserting it again. If the list repeats
                                            // an id, only the last copy remains.
                                            sql = "delete from wx_hykc  where  id=@id";
                                            // A null id becomes DBNull.Value, and id = NULL
                                            // matches no row, so that delete removes nothing
                                            // before the insert.
                                            sqlHelper.ExecuteNonQuery(con, sql, new SqlParameter[] { new SqlParameter("@id", (object)item.id ?? DBNull.Value) });

                                            sql = string.Format("INSERT INTO wx_hykc (id, mch, kcmch, kcjl, rq, ksrq, jsrq, bz) VALUES (@id, @mch, @kcmch, @kcjl, @rq, @ksrq, @jsrq, @bz) ");

                                            SqlParameter[] parameters ={
                                                new SqlParameter("@id", SqlDbType.VarChar,50),
                                                new SqlParameter("@mch", SqlDbType.VarChar,200),
                                                new SqlParameter("@kcmch", SqlDbType.VarChar,200),
                                                new SqlParameter("@kcjl", SqlDbType.VarChar,200),
                                                new SqlParameter("@rq", SqlDbType.VarChar,200),
                                                new SqlParameter("@ksrq", SqlDbType.VarChar,200),
                                                new SqlParameter("@jsrq", SqlDbType.VarChar,200),
                                                new SqlParameter("@bz", SqlDbType.VarChar,200)        
                                         };
                                            parameters[0].Value = item.id;
                                            parameters[1].Value = item.mch;
                                            parameters[2].Value = item.kcmch;
                                            parameters[3].Value = item.kcjl;
                                            parameters[4].Value = item.rq;
                                            parameters[5].Value = item.ksrq;
                                            parameters[6].Value = item.jsrq;
                                            parameters[7].Value = item.bz;                             
                                            sqlHelper.ExecuteNonQuery(con, sql, parameters);
                                        }
                                    }
                                    if (tablenames[i] == "hykcmx")
                                    {
                                        data_hykcmx = value["data_hykcmx"].ToString();
                                        hykcmxs = JsonConvert.DeserializeObject<List<weixin_api.Model.Hykcmx>>(data_hykcmx);

                                        // All old detail rows for every kcid in the list are
                                        // deleted before any insert. Deleting inside the insert
                                        // loop would wipe rows just inserted for the same kcid;
                                        // for example, two items with kcid 7 run two deletes, then
                                        // two inserts, leaving both rows.
                                        foreach (weixin_api.Model.Hykcmx item in hykcmxs)
                                        {
                                            sql = "delete from wx_hykcmx where kcid=@kcid ";
                                            sqlHelper.ExecuteNonQuery(con, sql, new SqlParameter[] { new SqlParameter("@kcid", (object)item.kcid ?? DBNull.Value) });
                                        }
                                        foreach (weixin_api.Model.Hykcmx item in hykcmxs)
                                        {
                                            // id is left out of the column list, so the request
                                            // never chooses wx_hykcmx ids; GetCourseList and the
                                            // booking tables refer to those ids.
                                            sql = string.Format("INSERT INTO wx_hykcmx (kcid, xh, rq, kssj, jssj, rs, tq, bz) VALUES (@kcid, @xh, @rq, @kssj, @jssj, @rs, @tq, @bz) ");

                                            SqlParameter[] parameters ={
                                                new SqlParameter("@kcid", SqlDbType.VarChar,50),
                                                new SqlParameter("@xh", SqlDbType.Int),
                                                new SqlParameter("@rq", SqlDbType.VarChar,200),
                                                new SqlParameter("@kssj", SqlDbType.VarChar,200),
                                                new SqlParameter("@jssj", SqlDbType.VarChar,200),
                                                new SqlParameter("@rs", SqlDbType.Int),
                                                new SqlParameter("@tq", SqlDbType.Int),                             
                                                 new SqlParameter("@bz", SqlDbType.VarChar,200)               
                                         };
                                            parameters[0].Value = item.kcid;
                                            parameters[1].Value = item.xh;
                                            parameters[2].Value = item.rq;
                                            parameters[3].Value = item.kssj;
                                            parameters[4].Value = item.jssj;
                                            parameters[5].Value = item.rs;
                                            parameters[6].Value = item.tq;
                                            parameters[7].Value = item.bz;                               
                                            sqlHelper.ExecuteNonQuery(con, sql, parameters);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (oper == "classdel")//课程删除
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            if (tablename == "hykc")
                            {
                                // The request's id is treated as the course id. Its wx_hykcmx
                                // detail rows are removed first and then the wx_hykc row, so no
                                // detail row is left pointing at that kcid.
                                string kcid = value["id"].ToString();

                                sql = string.Format("delete  from  wx_hykcmx  where  kcid=@kcid");

                                SqlParameter[] parametersKcmx =
						        {
					                    new SqlParameter("@kcid", SqlDbType.VarChar,50),
				                 };

                                parametersKcmx[0].Value = kcid;

                                sqlHelper.ExecuteNonQuery(con, sql, parametersKcmx);

                                sql = string.Format("delete  from  wx_hykc  where  id=@id");

                                SqlParameter[] parametersKc =
						        {
					                    new SqlParameter("@id", SqlDbType.VarChar,50),
				                 };

                                parametersKc[0].Value = kcid;

                                sqlHelper.ExecuteNonQuery(con, sql, parametersKc);
                            }
                        }
                    }

                    // Like classadd, this branch needs a semicolon-separated tablename, such as
                    // "sjjl;hyyd", and processes the tables in that order. Unlike sjjladd, these
                    // sjjl and hyyd inserts run without a delete first.
                    if (oper == "bookadd")//课程预约
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            if (tablename.Contains(';'))
                            {
                                string[] tablenames = tablename.Split(';');

                                for (int i = 0; i < tablenames.Length; i++)
                                {
                                    if (tablenames[i] == "sjjl")
                                    {
                                        data_sjjl = value["data_sjjl"].ToString();
                                        sjjls = JsonConvert.DeserializeObject<List<weixin_api.Model.Sjjl>>(data_sjjl);

                                        foreach (weixin_api.Model.Sjjl item in sjjls)
                                        {                                            

                                            // The column list and the 26-entry parameter array
                                            // must stay in step. Any change to one needs the same
                                            // change in the sjjladd branch, which repeats this
                                            // statement.
                                            sql = string.Format("INSERT INTO  wx_sjjl (id, hykh, rq, dj, sl, sysl,jl,czy,zt,bz,xmmch,yxsj,jzfs,ssje,alipay,wxpay,payno,czk,xj,xyk,diy1,diy2,diy3,zdh,rq1,sksj) VALUES (@id, @hykh, @rq, @dj, @sl, @sysl,@jl,@czy,@zt,@bz,@xmmch,@yxsj,@jzfs,@ssje,@alipay,@wxpay,@payno,@czk,@xj,@xyk,@diy1,@diy2,@diy3,@zdh,@rq1,@sksj) ");

                                            SqlParameter[] parameters ={
                                        new SqlParameter("@id", SqlDbType.Int),
                                        new SqlParameter("@hykh", SqlDbType.VarChar,50),
                                        new SqlParameter("@rq", SqlDbType.VarChar,50),
                                        new SqlParameter("@dj", SqlDbType.Money),
                                        new SqlParameter("@sl", SqlDbType.Int),
                                        new SqlParameter("@sysl", SqlDbType.Int),
                                        new SqlParameter("@jl", SqlDbType.VarChar,50),
                                        new SqlParameter("@czy", SqlDbType.VarChar,50),
                                        new SqlParameter("@zt", SqlDbType.Int),
                                        new SqlParameter("@bz", SqlDbType.VarChar,200),
                                        new SqlParameter("@xmmch", SqlDbType.VarChar, 50),
                                        new SqlParameter("@yxsj", SqlDbType.DateTime),
                                        new SqlParameter("@jzfs", SqlDbType.VarChar,100),
                                        new SqlParameter("@ssje", SqlDbType.Money),
                                        new SqlParameter("@alipay", SqlDbType.Money),
                                        new SqlParameter("@wxpay", SqlDbType.Money),
                                        new SqlParameter("@payno", SqlDbType.VarChar,100),
                                        new SqlParameter("@czk", SqlDbType.Money),
                                        new SqlParameter("@xj", SqlDbType.Money),
                                        new SqlParameter("@xyk", SqlDbType.Money),
                                        new SqlParameter("@diy1", SqlDbType.Money),
                                        new SqlParameter("@diy2", SqlDbType.Money),
                                        new SqlParameter("@diy3", SqlDbType.Money),
                                        new SqlParameter("@zdh", SqlDbType.VarChar,50),
                                        new SqlParameter("@rq1", SqlDbType.VarChar,50),
                                        new SqlParameter("@sksj", SqlDbType.VarChar,100)
                                    };
                                            parameters[0].Value = item.id;
                                            parameters[1].Value = item.hykh;
                                            parameters[2].Value = item.rq;
                                            parameters[3].Value = item.dj;
                                            parameters[4].Value = item.sl;
                                            parameters[5].Value = item.sysl;
                                            parameters[6].Value = item.jl;
                                            parameters[7].Value = item.czy;
                                            parameters[8].Value = item.zt;
                                            parameters[9].Value = item.bz;
                                            parameters[10].Value = item.xmmch;
                                            parameters[11].Value = item.yxsj;
                                            parameters[12].Value = item.jzfs;
                                            parameters[13].Value = item.ssje;
                                            parameters[14].Value = item.alipay;
                                            parameters[15].Value = item.wxpay;
                                            parameters[16].Value = item.payno;
                                            parameters[17].Value = item.czk;
                                            parameters[18].Value = item.xj;
                                            parameters[19].Value = item.xyk;
                                            parameters[20].Value = item.diy1;
                                            parameters[21].Value = item.diy2;
                                            parameters[22].Value = item.diy3;
                                            parameters[23].Value = item.zdh;
                                            parameters[24].Value = item.rq1;
                                            parameters[25].Value = item.sksj;
                                            // Each sjjl record is a separate INSERT with no
                                            // transaction opened here, so a failure leaves the
                                            // earlier records and any tables already processed in
                                            // place.
                                            sqlHelper.ExecuteNonQuery(con, sql, parameters);
                                        }
                                    }
                                    if (tablenames[i] == "hyyd")
                                    {
                                        data_hyyd = value["data_hyyd"].ToString();
                                        hyyds = JsonConvert.DeserializeObject<List<weixin_api.Model.Hyyd>>(data_hyyd);                                        

                                        foreach (weixin_api.Model.Hyyd item in hyyds)
                                        {

                                            // This is the same insert as BookCourse, but no rows
                                            // are read back, and the reply is the generic post
                                            // message.
                                            sql = string.Format("INSERT INTO wx_hyyd (id, kcmxid, hybh, hyxm, ydrq, qdrq, czy, sjjlid,bz,state) VALUES (@id, @kcmxid, @hybh, @hyxm, @ydrq, @qdrq, @czy, @sjjlid,@bz,@state) ");

                                            SqlParameter[] parameters ={
                                        new SqlParameter("@id", SqlDbType.Int),
                                        new SqlParameter("@kcmxid", SqlDbType.Int),
                                        new SqlParameter("@hybh", SqlDbType.VarChar,200),
                                        new SqlParameter("@hyxm", SqlDbType.VarChar,200),
                                        new SqlParameter("@ydrq", SqlDbType.VarChar,200),
                                        new SqlParameter("@qdrq", SqlDbType.VarChar,200),
                                        new SqlParameter("@czy", SqlDbType.VarChar,200),
                                        new SqlParameter("@sjjlid", SqlDbType.Int),
                                        new SqlParameter("@bz", SqlDbType.VarChar,200),
                                        new SqlParameter("@state", SqlDbType.Int)
                                       
                                    };
                                            parameters[0].Value = item.id;
                                            parameters[1].Value = item.kcmxid;
                                            parameters[2].Value = item.hybh;
                                            parameters[3].Value = item.hyxm;
                                            parameters[4].Value = item.ydrq;
                                            parameters[5].Value = item.qdrq;
                                            parameters[6].Value = item.czy;
                                            parameters[7].Value = item.sjjlid;
                                            parameters[8].Value = item.bz;
                                            parameters[9].Value = item.state;                                            
                                            sqlHelper.ExecuteNonQuery(con, sql, parameters);
                                        }
                                    }
                                }
                            }

                        }
                    }


                    if (oper == "bookedit")//课程预约编辑
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            if (tablename == "hyyd")
                            {
                                // A missing key throws, while an empty string becomes "0" so that
                                // int.Parse succeeds. For example, oldid "" with newid "15" moves
                                // the row with id 0 to id 15.
                                string oldid = value["oldid"].ToString();
                                if (String.IsNullOrEmpty(oldid))
                                {
                                    oldid = "0";
                                }

                                string newid = value["newid"].ToString();
                                if (String.IsNullOrEmpty(newid))
                                {
                                    newid = "0";
                                }

                                // Rewrites id on every row holding oldid. When none match, nothing
                                // changes and success is still reported.
                                sql = string.Format("UPDATE  wx_hyyd  set id=@newid  where id=@oldid");
                                SqlParameter[] parameters =
						                {
					                new SqlParameter("@newid", SqlDbType.Int),
                                     new SqlParameter("@oldid", SqlDbType.Int),
				                 };
                                parameters[0].Value = int.Parse(newid);
                                parameters[1].Value = int.Parse(oldid);
                                sqlHelper.ExecuteNonQuery(con, sql, parameters);

                            }
                        }
                    }

                    if (oper == "bookdel")//课程预约删除
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            if (tablename == "hyyd")
                            {
                                // The request's id is used as a sjjlid. An empty value becomes 0
                                // and non-numeric text throws in int.Parse, giving status error.
                                string id = value["id"].ToString();
                                if (String.IsNullOrEmpty(id))
                                {
                                    id = "0";
                                }
                                int sjjlid = int.Parse(id);
                                // wx_hyyd rows pointing at the sjjlid are deleted before the
                                // wx_sjjl row with that id, so no wx_hyyd row is left referring to
                                // a removed sjjl record.
                                sql = string.Format("delete  from  wx_hyyd  where  sjjlid=@sjjlid");

                                SqlParameter[] parametersHyyd =
						        {
					                    new SqlParameter("@sjjlid", SqlDbType.Int),
				                 };

                                parametersHyyd[0].Value = sjjlid;

                                sqlHelper.ExecuteNonQuery(con, sql, parametersHyyd);

                                sql = string.Format("delete  from  wx_sjjl  where  id=@id");

                                SqlParameter[] parametersSjjl =
						        {
					                    new SqlParameter("@id", SqlDbType.Int),
				                 };

                                parametersSjjl[0].Value = sjjlid;

                                sqlHelper.ExecuteNonQuery(con, sql, parametersSjjl);

                            }
                        }
                    }


                    if (oper == "booksure")//课程预约签到
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            if (tablename == "hyyd")
                            {
                                // rq is copied into qdrq unchanged. An empty id becomes 0, which
                                // updates only a row whose id is 0.
                                string rq = value["rq"].ToString();                                
                                string id = value["id"].ToString();
                                if (String.IsNullOrEmpty(id))
                                {
                                    id = "0";
                                }

                                sql = string.Format("UPDATE  wx_hyyd  set qdrq=@qdrq  where id=@id");

                                SqlParameter[] parameters =
						        {
					                new SqlParameter("@qdrq", SqlDbType.VarChar,200),
                                    new SqlParameter("@id", SqlDbType.Int)
				                 };

                                parameters[0].Value = rq;
                                parameters[1].Value = int.Parse(id);
                               

                                sqlHelper.ExecuteNonQuery(con, sql, parameters);

                            }
                        }
                    }

                    if (oper == "hyxxadd")//会员信息
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            if (tablename == "hyxx")
                            {
                                // Each member record replaces any row with the same hykh, so
                                // resending a member overwrites it. item.mm is written into the
                                // hymm column.
                                data_hyxx = value["data_hyxx"].ToString();
                                hyxxs= JsonConvert.DeserializeObject<List<weixin_api.Model.Hyxx>>(data_hyxx);

                                foreach (weixin_api.Model.Hyxx item in hyxxs)
                                {
                                    sql = "delete from wx_hyxx where hykh=@hykh";
                                    // A null hykh is sent as DBNull.Value, matches nothing in the
                                    // delete, and is then inserted as NULL.
                                    sqlHelper.ExecuteNonQuery(con, sql, new SqlParameter[] { new SqlParameter("@hykh", (object)item.hykh ?? DBNull.Value) });

                                    sql = string.Format("INSERT INTO wx_hyxx (hykh,hyxm,hymm) VALUES (@hykh,@hyxm,@hymm) ");

                                    SqlParameter[] parameters ={
                                        new SqlParameter("@hykh", SqlDbType.VarChar,50),
                                        new SqlParameter("@hyxm", SqlDbType.VarChar,50),
                                        new SqlParameter("@hymm", SqlDbType.VarChar,50)
                                     };
                                    parameters[0].Value = item.hykh;
                                    parameters[1].Value = item.hyxm;
                                    parameters[2].Value = item.mm;
                                    sqlHelper.ExecuteNonQuery(con, sql, parameters);
                                }
                            }
                        }
                    }


                    if (oper == "sjjladd")//消费卡
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            if (tablename == "sjjl")
                            {
                                // Unlike the sjjl insert under bookadd, each record here first
                                // deletes any row with the same id, so resending a record replaces
                                // it instead of adding a second copy.
                                data_sjjl = value["data_sjjl"].ToString();
                                sjjls = JsonConvert.DeserializeObject<List<weixin_api.Model.Sjjl>>(data_sjjl);

                                foreach (weixin_api.Model.Sjjl item in sjjls)
                                {
                                    sql = "delete from wx_sjjl where id=@id";
                                    // The delete and insert for one record run back to back on the
                                    // same connection. A failing insert therefore leaves that id
                                    // deleted and returns status error.
                                    sqlHelper.ExecuteNonQuery(con, sql, new SqlParameter[] { new SqlParameter("@id", (object)item.id ?? DBNull.Value) });

                                    sql = string.Format("INSERT INTO  wx_sjjl (id, hykh, rq, dj, sl, sysl,jl,czy,zt,bz,xmmch,yxsj,jzfs,ssje,alipay,wxpay,payno,czk,xj,xyk,diy1,diy2,diy3,zdh,rq1,sksj) VALUES (@id, @hykh, @rq, @dj, @sl, @sysl,@jl,@czy,@zt,@bz,@xmmch,@yxsj,@jzfs,@ssje,@alipay,@wxpay,@payno,@czk,@xj,@xyk,@diy1,@diy2,@diy3,@zdh,@rq1,@sksj) ");

                                    SqlParameter[] parameters ={
                                        new SqlParameter("@id", SqlDbType.Int),
                                        new SqlParameter("@hykh", SqlDbType.VarChar,50),
                                        new SqlParameter("@rq", SqlDbType.VarChar,50),
                                        new SqlParameter("@dj", SqlDbType.Money),
                                        new SqlParameter("@sl", SqlDbType.Int),
                                        new SqlParameter("@sysl", SqlDbType.Int),
                                        new SqlParameter("@jl", SqlDbType.VarChar,50),
                                        new SqlParameter("@czy", SqlDbType.VarChar,50),
                                        new SqlParameter("@zt", SqlDbType.Int),
                                        new SqlParameter("@bz", SqlDbType.VarChar,200),
                                        new SqlParameter("@xmmch", SqlDbType.VarChar, 50),
                                        new SqlParameter("@yxsj", SqlDbType.DateTime),
                                        new SqlParameter("@jzfs", SqlDbType.VarChar,100),
                                        new SqlParameter("@ssje", SqlDbType.Money),
                                        new SqlParameter("@alipay", SqlDbType.Money),
                                        new SqlParameter("@wxpay", SqlDbType.Money),
                                        new SqlParameter("@payno", SqlDbType.VarChar,100),
                                        new SqlParameter("@czk", SqlDbType.Money),
                                        new SqlParameter("@xj", SqlDbType.Money),
                                        new SqlParameter("@xyk", SqlDbType.Money),
                                        new SqlParameter("@diy1", SqlDbType.Money),
                                        new SqlParameter("@diy2", SqlDbType.Money),
                                        new SqlParameter("@diy3", SqlDbType.Money),
                                        new SqlParameter("@zdh", SqlDbType.VarChar,50),
                                        new SqlParameter("@rq1", SqlDbType.VarChar,50),
                                        new SqlParameter("@sksj", SqlDbType.VarChar,100)
                                    };
                                    parameters[0].Value = item.id;
                                    parameters[1].Value = item.hykh;
                                    parameters[2].Value = item.rq;
                                    parameters[3].Value = item.dj;
                                    parameters[4].Value = item.sl;
                                    parameters[5].Value = item.sysl;
                                    parameters[6].Value = item.jl;
                                    parameters[7].Value = item.czy;
                                    parameters[8].Value = item.zt;
                                    parameters[9].Value = item.bz;
                                    parameters[10].Value = item.xmmch;
                                    parameters[11].Value = item.yxsj;
                                    parameters[12].Value = item.jzfs;
                                    parameters[13].Value = item.ssje;
                                    parameters[14].Value = item.alipay;
                                    parameters[15].Value = item.wxpay;
                                    parameters[16].Value = item.payno;
                                    parameters[17].Value = item.czk;
                                    parameters[18].Value = item.xj;
                                    parameters[19].Value = item.xyk;
                                    parameters[20].Value = item.diy1;
                                    parameters[21].Value = item.diy2;
                                    parameters[22].Value = item.diy3;
                                    parameters[23].Value = item.zdh;
                                    parameters[24].Value = item.rq1;
                                    parameters[25].Value = item.sksj;
                                    sqlHelper.ExecuteNonQuery(con, sql, parameters);
                                }
                            }
                        }
                    }


                    if (oper == "ygxxadd")//员工信息
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            if (tablename == "ygxx")
                            {
                                // Each staff record replaces any wx_ygxx row with the same bh; zt
                                // is stored as VarChar text here.
                                data_ygxx = value["data_ygxx"].ToString();
                                ygxxs = JsonConvert.DeserializeObject<List<weixin_api.Model.Ygxx>>(data_ygxx);

                                foreach (weixin_api.Model.Ygxx item in ygxxs)
                                {
                                    sql = "delete from wx_ygxx where bh=@bh";
                                    sqlHelper.ExecuteNonQuery(con, sql, new SqlParameter[] { new SqlParameter("@bh", (object)item.bh ?? DBNull.Value) });

                                    sql = string.Format("INSERT INTO  wx_ygxx (bh,mm,ygmc,zt) VALUES (@bh,@mm,@ygmc,@zt) ");

                                    SqlParameter[] parameters ={
                                        new SqlParameter("@bh", SqlDbType.VarChar,50),
                                        new SqlParameter("@mm", SqlDbType.VarChar,50),
                                        new SqlParameter("@ygmc", SqlDbType.VarChar,50),
                                        new SqlParameter("@zt", SqlDbType.VarChar,50)
                                    };
                                    parameters[0].Value = item.bh;
                                    parameters[1].Value = item.mm;
                                    parameters[2].Value = item.ygmc;
                                    parameters[3].Value = item.zt;
                                    sqlHelper.ExecuteNonQuery(con, sql, parameters);
                                }
                            }
                        }
                    }

                    if (oper == "posthyyd")//预订信息反馈
                    {
                        // This branch reads data_hyyd without checking tablename, but tablename
                        // was still read earlier and must exist in the body.
                        data_hyyd = value["data_hyyd"].ToString();
                        posthyyds = JsonConvert.DeserializeObject<List<weixin_api.Model.PostHyyd>>(data_hyyd);

                        foreach (weixin_api.Model.PostHyyd item in posthyyds)
                        {
                            // Each item updates only rows whose hyydid equals wlydid and whose id
                            // equals ydid. It sets state from ydzt, bz from ydxx, and overwrites
                            // hybh, kcmxid and sjjlid. Setting state away from 0 removes the row
                            // from BookCourse's state 0 list.
                            sql = string.Format("update wx_hyyd  set state=@ydzt,bz=@ydxx,hybh=@hybh,kcmxid=@kcmxid,sjjlid=@sjjlid  where  hyydid=@wlydid  and id=@ydid");
                            SqlParameter[] parameters ={
                                        new SqlParameter("@ydzt", SqlDbType.Int),
                                        new SqlParameter("@ydxx", SqlDbType.VarChar,50),
                                        new SqlParameter("@hybh", SqlDbType.VarChar,50),
                                        new SqlParameter("@kcmxid", SqlDbType.Int),
                                        new SqlParameter("@sjjlid", SqlDbType.Int),
                                        new SqlParameter("@wlydid", SqlDbType.Int),
                                        new SqlParameter("@ydid", SqlDbType.Int)
                                    };
                            parameters[0].Value = item.ydzt;
                            parameters[1].Value = item.ydxx;
                            parameters[2].Value = item.hybh;
                            parameters[3].Value = item.kcmxid;
                            parameters[4].Value = item.sjjlid;
                            parameters[5].Value = item.wlydid;
                            parameters[6].Value = item.ydid;
                            sqlHelper.ExecuteNonQuery(con, sql, parameters);
                        }
                    }
                
                
            }
            catch (System.Exception e)
            {
                // Logs the exception message; statements already executed in this request stay
                // applied, because no transaction is opened here.
                LogHelper.Info("post处理异常:" + e.Message ?? "", LogType.Overall);
                return Json<Object>(new
                {
                    status = "error",
                    data = e.Message
                });
            }
            finally
            {
                // Closes the shared connection after every branch, including after the error reply
                // has been built.
                con.Close();
            }

            // Reached for any oper, including one that matches no branch, so an unknown oper also
            // answers with the success text.
            if (!String.IsNullOrEmpty(value.ToString()))
            {
                return Json<object>(new
                {
                    status = "ok",
                    data = "post成功！"
                });
            }
            else
            {
                return Json<object>(new
                {
                    status = "error",
                    data = "post失败！" 
                });
            }
        }
        [HttpGet]
        public IHttpActionResult GetCourses(string memberid)
        {
            DataTable dt = null;
            try
            {
                // Returns one row per wx_sjjl record of the member with hyxm taken from wx_hyxx.
                // The inner join drops records whose hykh has no wx_hyxx row, and memberid is
                // compared against hykh.
                string sql = " Select hyxx.hyxm ,sjjl.jl, sjjl.xmmch,sjjl.sysl  From wx_sjjl  sjjl  inner join  wx_hyxx  hyxx on  sjjl.hykh=hyxx.hykh  Where sjjl.hykh=@hykh  ";
                SqlParameter[] parameters ={
                            new SqlParameter("@hykh", SqlDbType.VarChar)
                    };
                parameters[0].Value = memberid;
                dt = SqlHelper.ExecuteTable(sql,parameters);
                // A member with no wx_sjjl rows, or with no matching wx_hyxx row, gets status ok
                // with "[]".
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Json<object>(new
                    {
                        status = "ok",
                        data = JsonConvert.SerializeObject(dt)
                    });
                }
                else
                {
                    return Json<object>(new
                    {
                        status = "ok",
                        data = "[]"
                    });
                }
            }
            catch (Exception ex)
            {
               
                return Json<object>(new
                {
                    status = "error",
                    data =ex.Message
                });
            }
            finally
            {
               
            }
        }

        /// <summary>
        /// 自定义Post函数，返回对象
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult PostTest([FromBody] WebApi.Models.MemberSubscribe t)
        {
            // Compares memberid exactly against the three built-in entries. A body with memberid
            // "2" returns the Yo-yo entry with 200 OK, and "4" matches nothing and returns 404.
            var product = products.FirstOrDefault((p) => p.memberid == t.memberid);
            if (product == null)
            {
                return NotFound();
            }
            return Ok(product);
        }
    }
}
