/*
 * Declares two plain data holders, Hykc and Hykcmx, made only of auto-implemented read/write
 * properties with no logic, defaults or validation, so strings start as null and ints as 0. Hykc
 * keeps every value as a string, while Hykcmx uses ints for id, xh, rs, tq and mxid and strings
 * for the rest.
 */
using System.Data.Common;
using System.Data.OracleClient;
namespace weixin_api.Model
{
    /// <summary>
    /// 实体类
    /// </summary>
    public class Hykc
    {
        /// <summary>
        /// A string, so any text is accepted as the key; Hykcmx.id is an int instead.
        /// </summary>
        public string id
        {
            set;
            get;
        }
        public string mch
        {
            set;
            get;
        }
        public string kcmch
        {
            set;
            get;
        }
        public string kcjl
        {
            set;
            get;
        }
        public string rq
        {
            set;
            get;
        }
        public string ksrq
        {
            set;
            get;
        }
        public string jsrq
        {
            set;
            get;
        }
        public string bz
        {
            set;
            get;
        }
    }
    /// <summary>
    /// 实体类
    /// </summary>
    public class Hykcmx
    {
        /// <summary>
        /// An int, so an unassigned instance reads 0 here rather than null.
        /// </summary>
        public int id
        {
            set;
            get;
        }
        public string kcid
        {
            set;
            get;
        }
        public int xh
        {
            set;
            get;
        }
        public string rq
        {
            set;
            get;
        }
        public string kssj
        {
            set;
            get;
        }
        public string jssj
        {
            set;
            get;
        }
        public int rs
        {
            set;
            get;
        }
        public int tq
        {
            set;
            get;
        }
        public string bz
        {
            set;
            get;
        }
        /// <summary>
        /// Separate from id; both are ints that start at 0, and nothing here keeps the two
        /// distinct.
        /// </summary>
        public int mxid
        {
            get;
            set;
        }
    }
}
