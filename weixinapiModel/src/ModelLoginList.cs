/*
 * Carries five login strings, each in a private field starting empty, with pass-through getters
 * and setters that add no checks or conversions.
 */
namespace weixin_api.Model
{
    public class ModelLoginList
    {
        private string hideuserbh = "";
        private string hidtype = "";
        private string username = "";
        private string userpwd = "";
        private string m_UserSignID = "";

        public string Hideuserbh
        {
            get { return hideuserbh; }
            set { hideuserbh = value; }
        }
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
        /// <summary>
        /// Only a stored copy: unlike LoginCookiesInfo.UserSignID, this neither reads nor writes
        /// any cookie.
        /// </summary>
        public string UserSignID
        {
            get
            {
                return m_UserSignID;
            }
            set
            {
                m_UserSignID = value;
            }
        }
    }
}
