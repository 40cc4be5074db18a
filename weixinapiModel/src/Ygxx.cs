/*
 * Holds five string values, each backed by a private field that starts empty, so a new instance
 * reads "" for every property until set; zt is a string here, unlike the int zt elsewhere.
 */
namespace weixin_api.Model
{
    public class Ygxx
    {
        private string _bh = "";
        private string _ygmc = "";
        private string _mm = "";
        private string _zt = "";
        private string _lxdh = "";

        public string bh { get { return _bh; } set { _bh = value; } }
        public string ygmc { get { return _ygmc; } set { _ygmc = value; } }
        public string mm { get { return _mm; } set { _mm = value; } }
        public string zt { get { return _zt; } set { _zt = value; } }
        public string lxdh { get { return _lxdh; } set { _lxdh = value; } }
    }
}
