/*
 * Holds one record of nine properties: those backed by explicit fields start at 0 or an empty
 * string, while the auto-properties id and state start at 0.
 */
namespace weixin_api.Model
{
    public class Hyyd
    {
        private int _kcmxid = 0;
        private string _hyxm = "";
        private string _ydrq = "";
        private string _qdrq = "";
        private string _czy = "";
        private int _sjjlid = 0;
        private string _bz = "";

        public int id { get; set; }
        public int kcmxid { get { return _kcmxid; } set { _kcmxid = value; } }
        /// <summary>
        /// Has no backing field with a default, so unlike hyxm this reads null until assigned.
        /// </summary>
        public string hybh { get; set; }
        public string hyxm { get { return _hyxm; } set { _hyxm = value; } }
        public string ydrq { get { return _ydrq; } set { _ydrq = value; } }
        public string qdrq { get { return _qdrq; } set { _qdrq = value; } }
        public string czy { get { return _czy; } set { _czy = value; } }
        public int sjjlid { get { return _sjjlid; } set { _sjjlid = value; } }
        public string bz { get { return _bz; } set { _bz = value; } }
        public int state { get; set; }
    }
}
