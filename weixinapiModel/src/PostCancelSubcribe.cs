/*
 * Holds id, zt and ztxx, starting at 0, 0 and an empty string, with setters that store whatever
 * they receive unchecked.
 */
namespace weixin_api.Model
{
    public class PostCancelSubcribe
    {
        private int _id = 0;
        private int _zt = 0;
        private string _ztxx = "";

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        public int zt
        {
            get { return _zt; }
            set { _zt = value; }
        }
        public string ztxx
        {
            get { return _ztxx; }
            set { _ztxx = value; }
        }
    }
}
