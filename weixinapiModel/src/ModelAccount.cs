/*
 * Holds four account strings, each backed by a private field initialized to an empty string, so
 * getters return null only if null is assigned.
 */
namespace weixin_api.Model
{
    public class ModelAccount
    {
        //登录用户类别
        private string userbh = "";
        private string hidtype = "";
        private string username = "";
        private string userpwd = "";

        public string UserBh
        {
            get { return userbh; }
            set { userbh = value; }
        }
        /// <summary>
        /// Free text; nothing here restricts which values are allowed.
        /// </summary>
        public string HidType
        {
            get { return hidtype; }
            set { hidtype = value; }
        }
        public string UserName
        {
            get { return username; }
            set { username = value; }
        }
        public string UserPwd
        {
            get { return userpwd; }
            set { userpwd = value; }
        }
    }
}
