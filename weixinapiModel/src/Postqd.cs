/*
 * Holds id, qdzt and qdxx, starting at 0, 0 and an empty string, with plain getters and setters
 * that add no checks.
 */
namespace weixin_api.Model
{
    public class Postqd
    {
        private int _id = 0;
        private int _qdzt = 0;
        private string _qdxx = "";

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        public int qdzt
        {
            get { return _qdzt; }
            set { _qdzt = value; }
        }
        public string qdxx
        {
            get { return _qdxx; }
            set { _qdxx = value; }
        }
    }
}
