/*
 * Holds eight values; int fields start at 0 and string fields at an empty string. Most accessors
 * pass values straight through, but the getters of sjjlid and ydid turn a stored null back into an
 * empty string.
 */
namespace weixin_api.Model
{
    public class PostHyyd
    {
        private int _kcmxid = 0;
        private string _hybh = "";
        private string _hyxm = "";
        private int _wlydid = 0;
        private string _sjjlid = "";
        private int _ydzt = 0;
        private string _ydxx = "";
        private string _ydid = "";

        public int   kcmxid { get { return _kcmxid; } set { _kcmxid = value; } }
        public string hybh { get { return _hybh; } set { _hybh = value; } }
        public string hyxm { get { return _hyxm; } set { _hyxm = value; } }
        public int wlydid { get { return _wlydid; } set { _wlydid = value; } }
        /// <summary>
        /// A string here, unlike the int sjjlid in Hyyd.
        /// </summary>
        public string sjjlid
        {
            get
            {
                // Null and empty both map to "": after sjjlid = null, reading sjjlid returns ""
                // rather than null.
                if (string.IsNullOrEmpty(_sjjlid))
                {
                    return "";
                }
                else
                    return _sjjlid;
            }
            set {
                _sjjlid = value;
            }
        }
        public int ydzt { get { return _ydzt; } set { _ydzt = value; } }
        public string ydxx { get { return _ydxx; } set { _ydxx = value; } }
        public string ydid
        {
            get
            {
                // Same rule as sjjlid: after ydid = null, reading ydid returns "".
                if (string.IsNullOrEmpty(_ydid))
                {
                    return  "";
                }
                else
                    return _ydid;
            }
            set
            {
                _ydid = value;
            }
        }
    }
}
