using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using System.Net.Http;
using System.Web.Http;//必须引用
using System.Web.Http.Cors;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using webapidal;

namespace WebApi.Controllers
{
    [Authorize]
    [EnableCors(origins: "*", headers: "*", methods: "GET,POST,PUT,DELETE")]
    public class MemberSubscribeController : ApiController
    {
        WebApi.Models.MemberSubscribe[] products = new WebApi.Models.MemberSubscribe[] 
        { 
            new WebApi.Models.MemberSubscribe { memberid = "1", name = "Tomato Soup"}, 
            new WebApi.Models.MemberSubscribe { memberid = "2", name = "Yo-yo"}, 
            new WebApi.Models.MemberSubscribe { memberid = "3", name = "Hammer"}
        };

        [HttpGet]
        public IHttpActionResult GetAllProducts(string memberid)
        {
            var re = products.ToList();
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
                string sql = " select mch from sjxm ";
              
                dt = SqlHelper.ExecuteTable(sql);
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

        //根据课程级别获取课程
        [HttpGet]
        public IHttpActionResult GetJlCourses(string kcjl)
        {
            DataTable dt = null;
            try
            {
                string sql = " select hyyd.id  as ydid,sjjlid,hybh,hyxm,hykc.mch,hykc.id , hykcmx.xh,hykc.kcmch,hykc.kcjl,hykcmx.kssj,hykcmx.jssj,ydrq,qdrq,hykcmx.bz,hyyd.kcmxid from wx_hyyd as hyyd ,wx_hykc as hykc,wx_hykcmx as hykcmx where hyyd.kcmxid = hykcmx.id and hykcmx.kcid = hykc.id and hykc.kcjl = @kcjl  ";
               
                SqlParameter[] parameters ={
                            new SqlParameter("@kcjl", SqlDbType.VarChar)
                    };
                parameters[0].Value = kcjl;
               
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

        [HttpGet]
        public IHttpActionResult GetMemberSubscribe(string kcm,string kcjlmc)
        {
            DataTable dt = null;
            try
            {
                string sql = " select hyyd.id  as ydid,sjjlid,hybh,hyxm,hykc.mch,hykc.id , hykcmx.xh,hykc.kcmch,hykc.kcjl,hykcmx.kssj,hykcmx.jssj,ydrq,qdrq,hykcmx.bz ,hyyd.kcmxid from wx_hyyd as hyyd ,wx_hykc as hykc,wx_hykcmx as hykcmx where hyyd.kcmxid = hykcmx.id and hykcmx.kcid=hykc.id ";
                if (!String.IsNullOrEmpty(kcm))
                {
                    if (kcm == "All")
                    {
                        sql += "  and  hykc.kcjl=@kcjlmc ";
                       
                    }
                    else
                    {
                        sql += "  and  hykc.kcjl=@kcjlmc and  hykc.kcmch=@kcm ";
                      
                    }
                }
                SqlParameter[] parameters ={
                            new SqlParameter("@kcm", SqlDbType.VarChar),
                            new SqlParameter("@kcjlmc", SqlDbType.VarChar)
                    };
                parameters[0].Value = kcm;
                parameters[1].Value = kcjlmc;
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


        public IHttpActionResult SignIn(string ydid,string kcmxid,string qdrq,string hybh)
        {
            

            string errMsg = "";
            SqlHelperHandle qhsqlconn = new SqlHelperHandle();
            SqlConnection con = qhsqlconn.RetConnection();
            try
            {
                string sql2 = "";
                sql2 = "update wx_hyyd set qdrq=@qdrq ,czy=@czy  where  id=@id and  kcmxid=@kcmxid ";
                SqlParameter[] parameters2 ={
                            new SqlParameter("@id", SqlDbType.Int),
                            new SqlParameter("@kcmxid", SqlDbType.Int),
                            new SqlParameter("@qdrq", SqlDbType.VarChar),
                            new SqlParameter("@czy", SqlDbType.VarChar)
                    };
                parameters2[0].Value = int.Parse(ydid);
                parameters2[1].Value = int.Parse(kcmxid);
                parameters2[2].Value = qdrq; 
                parameters2[3].Value = hybh; 
            
                qhsqlconn.ExecuteNonQuery(con, sql2, parameters2);
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                LogHelper.Info("signin处理异常:" + ex.Message ?? "", LogType.Overall);
                return Json<object>(new
                {
                    status = "error",
                    data = ex.Message
                });
            }
            finally
            {
                con.Close();
            }
         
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
                string sql = " select yd.id, yd.kcmxid,yd.hybh ,kc.kcjl,kc.kcmch, mx.kssj,mx.jssj,yd.ydrq,yd.qdrq   from wx_hyyd as yd    inner join wx_hykcmx as mx on yd.kcmxid=mx.id   inner join  wx_hykc  as kc on  mx.kcid =kc.id   where kc.kcjl=@kcjl and kc.kcmch=@kcmc and yd.hybh=@memberbh ";
                SqlParameter[] parameters ={
                            new SqlParameter("@memberbh", SqlDbType.VarChar),
                            new SqlParameter("@kcjl", SqlDbType.VarChar),
                            new SqlParameter("@kcmc", SqlDbType.VarChar)
                    };
                parameters[0].Value = memberbh;
                parameters[1].Value = kcjl;
                parameters[2].Value = kcmc;
                dt = SqlHelper.ExecuteTable(sql,parameters);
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
            SqlHelperHandle qhsqlconn = new SqlHelperHandle();
            SqlConnection con = qhsqlconn.RetConnection();

            if (jo == null)
            {
                LogHelper.Info("对象为null值:" + jo.ToString() ?? "", LogType.Overall);
            }
            else
            {
                LogHelper.Info("Post:" + jo.ToString() ?? "", LogType.Overall);
            }
            string resultrt = "";//返回结果            
            try
            {
                List<weixin_api.Model.Hyyd> myreslist1 = null;
                 string sql = "";
                string oper = "";
                string tablename = "";
                string data_hyyd = "";
                //操作类型
                var jop = jo;
                oper = jop["oper"].ToString();
                tablename = jop["tablename"].ToString();
                if (oper == "bookadd")//课程预约
                {
                    if (!String.IsNullOrEmpty(tablename))
                    {
                        if (tablename == "hyyd")
                        {
                            data_hyyd = jop["data_hyyd"].ToString();
                            myreslist1 = JsonConvert.DeserializeObject<List<weixin_api.Model.Hyyd>>(data_hyyd);                           

                            foreach (weixin_api.Model.Hyyd mymodel2 in myreslist1)
                            {

                                sql = string.Format("INSERT INTO wx_hyyd (id, kcmxid, hybh, hyxm, ydrq, qdrq, czy, sjjlid,bz,state) VALUES (@id, @kcmxid, @hybh, @hyxm, @ydrq, @qdrq, @czy, @sjjlid,@bz,@state) ");

                                SqlParameter[] parameters28 ={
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
                                parameters28[0].Value = mymodel2.id;
                                parameters28[1].Value = mymodel2.kcmxid;
                                parameters28[2].Value = mymodel2.hybh;
                                parameters28[3].Value = mymodel2.hyxm;
                                parameters28[4].Value = mymodel2.ydrq;
                                parameters28[5].Value = mymodel2.qdrq;
                                parameters28[6].Value = mymodel2.czy;
                                parameters28[7].Value = mymodel2.sjjlid;
                                parameters28[8].Value = mymodel2.bz;
                                parameters28[9].Value = mymodel2.state;                               
                                qhsqlconn.ExecuteNonQuery(con, sql, parameters28);
                            }
                            sql = string.Format("select *  from   wx_hyyd  where  state=0");
                            DataTable dt = SqlHelper.ExecuteTable(sql);
                            foreach (DataRow dr in dt.Rows)
                            {
                                resultrt += "{";
                                resultrt += "\"" + "hybh" + "\": " + JsonConvert.ToString(dr["hybh"].ToString()) + ",";
                                resultrt += "\"" + "hyxm" + "\": " + JsonConvert.ToString(dr["hyxm"].ToString()) + ",";
                                resultrt += "\"" + "kcmxid" + "\": \"" + dr["kcmxid"].ToString() + "\",";
                                resultrt += "\"" + "wlydid" + "\": \"" + dr["hyydid"].ToString() + "\" ";
                                resultrt += "},";
                            }
                            if (resultrt.Length > 0)
                            {
                                resultrt = resultrt.Substring(0, resultrt.Length - 1);
                            }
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
                string sql = " select mx.id, kc.kcjl,kc.kcmch, mx.rq, convert(char(8),mx.kssj,108) as kssj,convert(char(8),mx.jssj,108) as jssj  from wx_hykcmx as mx   inner join wx_hykc as kc  on mx.kcid = kc.id where kc.kcjl = @kcjl  and  kc.kcmch = @kcmch and mx.rs > (select COUNT(*) as ydrs  from wx_hyyd where sjjlid = @sjjlid  and hybh = @hybh)  and mx.rq<>convert(varchar(10),GETDATE(),120)  and GETDATE()<=DATEADD(mi,-mx.tq,mx.kssj)  and mx.id not in (select kcmxid  from  wx_hyyd where hybh=@hybh) ";
                SqlParameter[] parameters28 ={
                            new SqlParameter("@kcjl", SqlDbType.VarChar),
                            new SqlParameter("@kcmch", SqlDbType.VarChar),
                            new SqlParameter("@sjjlid", SqlDbType.VarChar),
                            new SqlParameter("@hybh", SqlDbType.VarChar)
                    };
                parameters28[0].Value = kcjl;
                parameters28[1].Value = kcmch;
                parameters28[2].Value = sjjlid;
                parameters28[3].Value = hybh;



                dt = SqlHelper.ExecuteTable(sql, parameters28);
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
            SqlHelperHandle qhsqlconn = new SqlHelperHandle();
            SqlConnection con = qhsqlconn.RetConnection();

            if (value == null)
            {
                LogHelper.Info("对象为null值:", LogType.Overall);
            }
            else
            {
                LogHelper.Info("Post:" + value.ToString() ?? "", LogType.Overall);
            }
            try
            {

                string resultrt = "";//返回结果
          
                List<weixin_api.Model.Hykc> myreslist = null;
                 List<weixin_api.Model.Hykcmx> myreslist0 = null;
                 List<weixin_api.Model.Hyyd> myreslist1 = null;
                 List<weixin_api.Model.Sjjl> myreslist2 = null;
                 List<weixin_api.Model.Sjjl> myreslist3 = null;
                 List<weixin_api.Model.Hyxx> myreslist4 = null;
                 List<weixin_api.Model.Ygxx> myreslist5 = null;
                 List<weixin_api.Model.PostHyyd> myreslist6 = null;
                string sql = "";
                string oper = "";
                string tablename = "";
                string data_hykc = "";
                string data_hykcmx = "";
                string data_sjjl = "";
                string data_hyyd = "";
                string data_hyxx = "";
                string data_ygxx = "";
               JObject model = null;

                //操作类型               
                    model = value;
                    oper = model["oper"].ToString();
                    tablename = model["tablename"].ToString();

                    if (oper == "classadd")//课程增加或修改
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            if (tablename.Contains(';'))
                            {
                                string[] tablenames = tablename.Split(';');                              

                                for (int i = 0; i < tablenames.Length; i++)
                                {
                                    if (tablenames[i] == "hykc")
                                    {
                                        data_hykc = model["data_hykc"].ToString();
                                        myreslist = JsonConvert.DeserializeObject<List<weixin_api.Model.Hykc>>(data_hykc);

                                        foreach (weixin_api.Model.Hykc mymodel in myreslist)
                                        {
                                            sql = "delete from wx_hykc  where  id=@id";
                                            qhsqlconn.ExecuteNonQuery(con, sql, new SqlParameter[] { new SqlParameter("@id", (object)mymodel.id ?? DBNull.Value) });

                                            sql = string.Format("INSERT INTO wx_hykc (id, mch, kcmch, kcjl, rq, ksrq, jsrq, bz) VALUES (@id, @mch, @kcmch, @kcjl, @rq, @ksrq, @jsrq, @bz) ");

                                            SqlParameter[] parameters17 ={
                                                new SqlParameter("@id", SqlDbType.VarChar,50),
                                                new SqlParameter("@mch", SqlDbType.VarChar,200),
                                                new SqlParameter("@kcmch", SqlDbType.VarChar,200),
                                                new SqlParameter("@kcjl", SqlDbType.VarChar,200),
                                                new SqlParameter("@rq", SqlDbType.VarChar,200),
                                                new SqlParameter("@ksrq", SqlDbType.VarChar,200),
                                                new SqlParameter("@jsrq", SqlDbType.VarChar,200),
                                                new SqlParameter("@bz", SqlDbType.VarChar,200)        
                                         };
                                            parameters17[0].Value = mymodel.id;
                                            parameters17[1].Value = mymodel.mch;
                                            parameters17[2].Value = mymodel.kcmch;
                                            parameters17[3].Value = mymodel.kcjl;
                                            parameters17[4].Value = mymodel.rq;
                                            parameters17[5].Value = mymodel.ksrq;
                                            parameters17[6].Value = mymodel.jsrq;
                                            parameters17[7].Value = mymodel.bz;                             
                                            qhsqlconn.ExecuteNonQuery(con, sql, parameters17);
                                        }
                                    }
                                    if (tablenames[i] == "hykcmx")
                                    {
                                        data_hykcmx = model["data_hykcmx"].ToString();
                                        myreslist0 = JsonConvert.DeserializeObject<List<weixin_api.Model.Hykcmx>>(data_hykcmx);

                                        foreach (weixin_api.Model.Hykcmx mymodel0 in myreslist0)
                                        {
                                            sql = "delete from wx_hykcmx where kcid=@kcid ";
                                            qhsqlconn.ExecuteNonQuery(con, sql, new SqlParameter[] { new SqlParameter("@kcid", (object)mymodel0.kcid ?? DBNull.Value) });
                                        }
                                        foreach (weixin_api.Model.Hykcmx mymodel0 in myreslist0)
                                        {
                                            sql = string.Format("INSERT INTO wx_hykcmx (kcid, xh, rq, kssj, jssj, rs, tq, bz) VALUES (@kcid, @xh, @rq, @kssj, @jssj, @rs, @tq, @bz) ");

                                            SqlParameter[] parameters18 ={
                                                new SqlParameter("@kcid", SqlDbType.VarChar,50),
                                                new SqlParameter("@xh", SqlDbType.Int),
                                                new SqlParameter("@rq", SqlDbType.VarChar,200),
                                                new SqlParameter("@kssj", SqlDbType.VarChar,200),
                                                new SqlParameter("@jssj", SqlDbType.VarChar,200),
                                                new SqlParameter("@rs", SqlDbType.Int),
                                                new SqlParameter("@tq", SqlDbType.Int),                             
                                                 new SqlParameter("@bz", SqlDbType.VarChar,200)               
                                         };
                                            parameters18[0].Value = mymodel0.kcid;
                                            parameters18[1].Value = mymodel0.xh;
                                            parameters18[2].Value = mymodel0.rq;
                                            parameters18[3].Value = mymodel0.kssj;
                                            parameters18[4].Value = mymodel0.jssj;
                                            parameters18[5].Value = mymodel0.rs;
                                            parameters18[6].Value = mymodel0.tq;
                                            parameters18[7].Value = mymodel0.bz;                               
                                            qhsqlconn.ExecuteNonQuery(con, sql, parameters18);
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
                                string signid = model["id"].ToString();

                                sql = string.Format("delete  from  wx_hykcmx  where  kcid=@kcid");

                                SqlParameter[] parameters27 =
						        {
					                    new SqlParameter("@kcid", SqlDbType.VarChar,50),
				                 };

                                parameters27[0].Value = signid;

                                qhsqlconn.ExecuteNonQuery(con, sql, parameters27);

                                sql = string.Format("delete  from  wx_hykc  where  id=@id");

                                SqlParameter[] parameters0 =
						        {
					                    new SqlParameter("@id", SqlDbType.VarChar,50),
				                 };

                                parameters0[0].Value = signid;

                                qhsqlconn.ExecuteNonQuery(con, sql, parameters0);
                            }
                        }
                    }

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
                                        data_sjjl = model["data_sjjl"].ToString();
                                        myreslist2 = JsonConvert.DeserializeObject<List<weixin_api.Model.Sjjl>>(data_sjjl);

                                        foreach (weixin_api.Model.Sjjl mymodel2 in myreslist2)
                                        {                                            

                                            sql = string.Format("INSERT INTO  wx_sjjl (id, hykh, rq, dj, sl, sysl,jl,czy,zt,bz,xmmch,yxsj,jzfs,ssje,alipay,wxpay,payno,czk,xj,xyk,diy1,diy2,diy3,zdh,rq1,sksj) VALUES (@id, @hykh, @rq, @dj, @sl, @sysl,@jl,@czy,@zt,@bz,@xmmch,@yxsj,@jzfs,@ssje,@alipay,@wxpay,@payno,@czk,@xj,@xyk,@diy1,@diy2,@diy3,@zdh,@rq1,@sksj) ");

                                            SqlParameter[] parameters24 ={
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
                                            parameters24[0].Value = mymodel2.id;
                                            parameters24[1].Value = mymodel2.hykh;
                                            parameters24[2].Value = mymodel2.rq;
                                            parameters24[3].Value = mymodel2.dj;
                                            parameters24[4].Value = mymodel2.sl;
                                            parameters24[5].Value = mymodel2.sysl;
                                            parameters24[6].Value = mymodel2.jl;
                                            parameters24[7].Value = mymodel2.czy;
                                            parameters24[8].Value = mymodel2.zt;
                                            parameters24[9].Value = mymodel2.bz;
                                            parameters24[10].Value = mymodel2.xmmch;
                                            parameters24[11].Value = mymodel2.yxsj;
                                            parameters24[12].Value = mymodel2.jzfs;
                                            parameters24[13].Value = mymodel2.ssje;
                                            parameters24[14].Value = mymodel2.alipay;
                                            parameters24[15].Value = mymodel2.wxpay;
                                            parameters24[16].Value = mymodel2.payno;
                                            parameters24[17].Value = mymodel2.czk;
                                            parameters24[18].Value = mymodel2.xj;
                                            parameters24[19].Value = mymodel2.xyk;
                                            parameters24[20].Value = mymodel2.diy1;
                                            parameters24[21].Value = mymodel2.diy2;
                                            parameters24[22].Value = mymodel2.diy3;
                                            parameters24[23].Value = mymodel2.zdh;
                                            parameters24[24].Value = mymodel2.rq1;
                                            parameters24[25].Value = mymodel2.sksj;
                                            qhsqlconn.ExecuteNonQuery(con, sql, parameters24);
                                        }
                                    }
                                    if (tablenames[i] == "hyyd")
                                    {
                                        data_hyyd = model["data_hyyd"].ToString();
                                        myreslist1 = JsonConvert.DeserializeObject<List<weixin_api.Model.Hyyd>>(data_hyyd);                                        

                                        foreach (weixin_api.Model.Hyyd mymodel2 in myreslist1)
                                        {

                                            sql = string.Format("INSERT INTO wx_hyyd (id, kcmxid, hybh, hyxm, ydrq, qdrq, czy, sjjlid,bz,state) VALUES (@id, @kcmxid, @hybh, @hyxm, @ydrq, @qdrq, @czy, @sjjlid,@bz,@state) ");

                                            SqlParameter[] parameters28 ={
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
                                            parameters28[0].Value = mymodel2.id;
                                            parameters28[1].Value = mymodel2.kcmxid;
                                            parameters28[2].Value = mymodel2.hybh;
                                            parameters28[3].Value = mymodel2.hyxm;
                                            parameters28[4].Value = mymodel2.ydrq;
                                            parameters28[5].Value = mymodel2.qdrq;
                                            parameters28[6].Value = mymodel2.czy;
                                            parameters28[7].Value = mymodel2.sjjlid;
                                            parameters28[8].Value = mymodel2.bz;
                                            parameters28[9].Value = mymodel2.state;                                            
                                            qhsqlconn.ExecuteNonQuery(con, sql, parameters28);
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
                                string oldid = model["oldid"].ToString();
                                if (String.IsNullOrEmpty(oldid))
                                {
                                    oldid = "0";
                                }

                                string newid = model["newid"].ToString();
                                if (String.IsNullOrEmpty(newid))
                                {
                                    newid = "0";
                                }

                                sql = string.Format("UPDATE  wx_hyyd  set id=@newid  where id=@oldid");
                                SqlParameter[] parameters48 =
						                {
					                new SqlParameter("@newid", SqlDbType.Int),
                                     new SqlParameter("@oldid", SqlDbType.Int),
				                 };
                                parameters48[0].Value = int.Parse(newid);
                                parameters48[1].Value = int.Parse(oldid);
                                qhsqlconn.ExecuteNonQuery(con, sql, parameters48);

                            }
                        }
                    }

                    if (oper == "bookdel")//课程预约删除
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            if (tablename == "hyyd")
                            {
                                string signid = model["id"].ToString();
                                if (String.IsNullOrEmpty(signid))
                                {
                                    signid = "0";
                                }
                                int sjjlid = int.Parse(signid);
                                sql = string.Format("delete  from  wx_hyyd  where  sjjlid=@sjjlid");

                                SqlParameter[] parameters33 =
						        {
					                    new SqlParameter("@sjjlid", SqlDbType.Int),
				                 };

                                parameters33[0].Value = sjjlid;

                                qhsqlconn.ExecuteNonQuery(con, sql, parameters33);

                                sql = string.Format("delete  from  wx_sjjl  where  id=@id");

                                SqlParameter[] parameters34 =
						        {
					                    new SqlParameter("@id", SqlDbType.Int),
				                 };

                                parameters34[0].Value = sjjlid;

                                qhsqlconn.ExecuteNonQuery(con, sql, parameters34);

                            }
                        }
                    }


                    if (oper == "booksure")//课程预约签到
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            if (tablename == "hyyd")
                            {
                                string rq = model["rq"].ToString();                                
                                string signid = model["id"].ToString();
                                if (String.IsNullOrEmpty(signid))
                                {
                                    signid = "0";
                                }

                                sql = string.Format("UPDATE  wx_hyyd  set qdrq=@qdrq  where id=@id");

                                SqlParameter[] parameters36 =
						        {
					                new SqlParameter("@qdrq", SqlDbType.VarChar,200),
                                    new SqlParameter("@id", SqlDbType.Int)
				                 };

                                parameters36[0].Value = rq;
                                parameters36[1].Value = int.Parse(signid);
                               

                                qhsqlconn.ExecuteNonQuery(con, sql, parameters36);

                            }
                        }
                    }

                    if (oper == "hyxxadd")//会员信息
                    {
                        if (!String.IsNullOrEmpty(tablename))
                        {
                            if (tablename == "hyxx")
                            {
                                data_hyxx = model["data_hyxx"].ToString();
                                myreslist4= JsonConvert.DeserializeObject<List<weixin_api.Model.Hyxx>>(data_hyxx);

                                foreach (weixin_api.Model.Hyxx mymodel4 in myreslist4)
                                {
                                    sql = "delete from wx_hyxx where hykh=@hykh";
                                    qhsqlconn.ExecuteNonQuery(con, sql, new SqlParameter[] { new SqlParameter("@hykh", (object)mymodel4.hykh ?? DBNull.Value) });

                                    sql = string.Format("INSERT INTO wx_hyxx (hykh,hyxm,hymm) VALUES (@hykh,@hyxm,@hymm) ");

                                    SqlParameter[] parameters49 ={
                                        new SqlParameter("@hykh", SqlDbType.VarChar,50),
                                        new SqlParameter("@hyxm", SqlDbType.VarChar,50),
                                        new SqlParameter("@hymm", SqlDbType.VarChar,50)
                                     };
                                    parameters49[0].Value = mymodel4.hykh;
                                    parameters49[1].Value = mymodel4.hyxm;
                                    parameters49[2].Value = mymodel4.mm;
                                    qhsqlconn.ExecuteNonQuery(con, sql, parameters49);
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
                                data_sjjl = model["data_sjjl"].ToString();
                                myreslist3 = JsonConvert.DeserializeObject<List<weixin_api.Model.Sjjl>>(data_sjjl);

                                foreach (weixin_api.Model.Sjjl mymodel3 in myreslist3)
                                {
                                    sql = "delete from wx_sjjl where id=@id";
                                    qhsqlconn.ExecuteNonQuery(con, sql, new SqlParameter[] { new SqlParameter("@id", (object)mymodel3.id ?? DBNull.Value) });

                                    sql = string.Format("INSERT INTO  wx_sjjl (id, hykh, rq, dj, sl, sysl,jl,czy,zt,bz,xmmch,yxsj,jzfs,ssje,alipay,wxpay,payno,czk,xj,xyk,diy1,diy2,diy3,zdh,rq1,sksj) VALUES (@id, @hykh, @rq, @dj, @sl, @sysl,@jl,@czy,@zt,@bz,@xmmch,@yxsj,@jzfs,@ssje,@alipay,@wxpay,@payno,@czk,@xj,@xyk,@diy1,@diy2,@diy3,@zdh,@rq1,@sksj) ");

                                    SqlParameter[] parameters24 ={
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
                                    parameters24[0].Value = mymodel3.id;
                                    parameters24[1].Value = mymodel3.hykh;
                                    parameters24[2].Value = mymodel3.rq;
                                    parameters24[3].Value = mymodel3.dj;
                                    parameters24[4].Value = mymodel3.sl;
                                    parameters24[5].Value = mymodel3.sysl;
                                    parameters24[6].Value = mymodel3.jl;
                                    parameters24[7].Value = mymodel3.czy;
                                    parameters24[8].Value = mymodel3.zt;
                                    parameters24[9].Value = mymodel3.bz;
                                    parameters24[10].Value = mymodel3.xmmch;
                                    parameters24[11].Value = mymodel3.yxsj;
                                    parameters24[12].Value = mymodel3.jzfs;
                                    parameters24[13].Value = mymodel3.ssje;
                                    parameters24[14].Value = mymodel3.alipay;
                                    parameters24[15].Value = mymodel3.wxpay;
                                    parameters24[16].Value = mymodel3.payno;
                                    parameters24[17].Value = mymodel3.czk;
                                    parameters24[18].Value = mymodel3.xj;
                                    parameters24[19].Value = mymodel3.xyk;
                                    parameters24[20].Value = mymodel3.diy1;
                                    parameters24[21].Value = mymodel3.diy2;
                                    parameters24[22].Value = mymodel3.diy3;
                                    parameters24[23].Value = mymodel3.zdh;
                                    parameters24[24].Value = mymodel3.rq1;
                                    parameters24[25].Value = mymodel3.sksj;
                                    qhsqlconn.ExecuteNonQuery(con, sql, parameters24);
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
                                data_ygxx = model["data_ygxx"].ToString();
                                myreslist5 = JsonConvert.DeserializeObject<List<weixin_api.Model.Ygxx>>(data_ygxx);

                                foreach (weixin_api.Model.Ygxx mymodel5 in myreslist5)
                                {
                                    sql = "delete from wx_ygxx where bh=@bh";
                                    qhsqlconn.ExecuteNonQuery(con, sql, new SqlParameter[] { new SqlParameter("@bh", (object)mymodel5.bh ?? DBNull.Value) });

                                    sql = string.Format("INSERT INTO  wx_ygxx (bh,mm,ygmc,zt) VALUES (@bh,@mm,@ygmc,@zt) ");

                                    SqlParameter[] parameters50 ={
                                        new SqlParameter("@bh", SqlDbType.VarChar,50),
                                        new SqlParameter("@mm", SqlDbType.VarChar,50),
                                        new SqlParameter("@ygmc", SqlDbType.VarChar,50),
                                        new SqlParameter("@zt", SqlDbType.VarChar,50)
                                    };
                                    parameters50[0].Value = mymodel5.bh;
                                    parameters50[1].Value = mymodel5.mm;
                                    parameters50[2].Value = mymodel5.ygmc;
                                    parameters50[3].Value = mymodel5.zt;
                                    qhsqlconn.ExecuteNonQuery(con, sql, parameters50);
                                }
                            }
                        }
                    }

                    if (oper == "posthyyd")//预订信息反馈
                    {
                        data_hyyd = model["data_hyyd"].ToString();
                        myreslist6 = JsonConvert.DeserializeObject<List<weixin_api.Model.PostHyyd>>(data_hyyd);

                        foreach (weixin_api.Model.PostHyyd mymodel6 in myreslist6)
                        {
                            sql = string.Format("update wx_hyyd  set state=@ydzt,bz=@ydxx,hybh=@hybh,kcmxid=@kcmxid,sjjlid=@sjjlid  where  hyydid=@wlydid  and id=@ydid");
                            SqlParameter[] parameters51 ={
                                        new SqlParameter("@ydzt", SqlDbType.Int),
                                        new SqlParameter("@ydxx", SqlDbType.VarChar,50),
                                        new SqlParameter("@hybh", SqlDbType.VarChar,50),
                                        new SqlParameter("@kcmxid", SqlDbType.Int),
                                        new SqlParameter("@sjjlid", SqlDbType.Int),
                                        new SqlParameter("@wlydid", SqlDbType.Int),
                                        new SqlParameter("@ydid", SqlDbType.Int)
                                    };
                            parameters51[0].Value = mymodel6.ydzt;
                            parameters51[1].Value = mymodel6.ydxx;
                            parameters51[2].Value = mymodel6.hybh;
                            parameters51[3].Value = mymodel6.kcmxid;
                            parameters51[4].Value = mymodel6.sjjlid;
                            parameters51[5].Value = mymodel6.wlydid;
                            parameters51[6].Value = mymodel6.ydid;
                            qhsqlconn.ExecuteNonQuery(con, sql, parameters51);
                        }
                    }
                
                
            }
            catch (System.Exception e)
            {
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
                string sql = " Select hyxx.hyxm ,sjjl.jl, sjjl.xmmch,sjjl.sysl  From wx_sjjl  sjjl  inner join  wx_hyxx  hyxx on  sjjl.hykh=hyxx.hykh  Where sjjl.hykh=@hykh  ";
                SqlParameter[] parameters ={
                            new SqlParameter("@hykh", SqlDbType.VarChar)
                    };
                parameters[0].Value = memberid;
                dt = SqlHelper.ExecuteTable(sql,parameters);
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
            var product = products.FirstOrDefault((p) => p.memberid == t.memberid);
            if (product == null)
            {
                return NotFound();
            }
            return Ok(product);
        }
    }
}
