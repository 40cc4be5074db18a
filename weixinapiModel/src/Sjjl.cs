/*
 * Holds one record whose decimal properties are nullable in type but never read back as null: each
 * getter returns 0 when its field has no value, and the constructor also starts every such field
 * at 0. The remaining properties are auto-implemented, so their nullable ints, strings and
 * DateTime start as null.
 */
using System;

namespace weixin_api.Model
{
    public class Sjjl
    {
        /// <summary>
        /// Backing fields for the ten decimal properties with a zero fallback; a setter given null
        /// stores null, but the matching getter hides it.
        /// </summary>
        private decimal? _dj;
        private decimal? _ssje;
        private decimal? _alipay;
        private decimal? _wxpay;
        private decimal? _czk;
        private decimal? _xj;
        private decimal? _xyk;
        private decimal? _diy1;
        private decimal? _diy2;
        private decimal? _diy3;

        /// <summary>
        /// id, sl, sysl and zt have no such fallback and read as null until assigned.
        /// </summary>
        public int? id {get;set;}
        public string hykh {get;set;}
        public string rq {get;set;}
        public decimal? dj { get
        {
            // Example: after dj = null, _dj has no value and dj returns 0m; after dj = 12.5m, it
            // returns 12.5m.
            if (!_dj.HasValue)
            { return 0m; }
            else
                return _dj;
        }
        set { _dj = value; }
        }
        public int? sl {get;set;}
        public int? sysl {get;set;}
        public string jl {get;set;}
        public string czy {get;set;}
        public int? zt {get;set;}
        public string bz {get;set;}
        public string xmmch {get;set;}
        /// <summary>
        /// The only DateTime property; rq, rq1 and sksj are plain strings with no format enforced.
        /// </summary>
        public DateTime? yxsj {get;set;}
        public string jzfs {get;set;}
        public decimal? ssje {get
        {
            if (!_ssje.HasValue)
            { return 0m; }
            else
                return _ssje;
        }
        set { _ssje = value; }
        }
        /// <summary>
        /// alipay through diy3 follow the same rule as dj, each returning 0m for a field with no
        /// value.
        /// </summary>
        public decimal? alipay { get
        {
            if (!_alipay.HasValue)
            { return 0m; }
            else
                return _alipay;
        }
        set { _alipay = value; }
        }
        public decimal? wxpay { get
        {
            if (!_wxpay.HasValue)
            { return 0m; }
            else
                return _wxpay;
        }
        set { _wxpay = value; }
        }
        public string payno {get;set;}
        public decimal? czk { get
        {
            if (!_czk.HasValue)
            { return 0m; }
            else
                return _czk;
        }
        set { _czk = value; }
        }
        public decimal? xj { get
        {
            if (!_xj.HasValue)
            { return 0m; }
            else
                return _xj;
        }
        set { _xj = value; }
        }
        public decimal? xyk
        {
            get
            {
                if (!_xyk.HasValue)
                { return 0m; }
                else
                    return _xyk;
            }
            set { _xyk = value; }
        }
        public decimal? diy1 { get
        {
            if (!_diy1.HasValue)
            { return 0m; }
            else
                return _diy1;
        }
        set { _diy1 = value; }
        }
        public decimal? diy2 { get
        {
            if (!_diy2.HasValue)
            { return 0m; }
            else
                return _diy2;
        }
        set { _diy2 = value; }
        }
        public decimal? diy3 { get
        {
            if (!_diy3.HasValue)
            { return 0m; }
            else
                return _diy3;
        }
        set { _diy3 = value; }
        }
        public string zdh {get;set;}
        public string rq1 {get;set;}
        public string sksj {get;set;}

        /// <summary>
        /// Makes the fields themselves non-null from the start; reads would already give 0 through
        /// the getter fallback, but the fields stay non-null until a setter stores null.
        /// </summary>
        public Sjjl()
        {
            _dj = 0m;
            _ssje = 0m;
            _alipay = 0m;
            _wxpay = 0m;
            _czk = 0m;
            _xj = 0m;
            _xyk = 0m;
            _diy1 = 0m;
            _diy2 = 0m;
            _diy3 = 0m;
        }
    }
}
