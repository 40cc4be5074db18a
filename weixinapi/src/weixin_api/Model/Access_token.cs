/*
 * Data holder with two string properties backed by private fields. expires_in is stored as a
 * string, not a number.
 */
using System.Runtime.Serialization.Json;

/// <summary>
///Access_token 的摘要说明
/// </summary>
namespace weixin_api.Model
{
    public class Access_token
    {
        private string _access_token;
        private string _expires_in;

        public Access_token()
        {

        }

        public string access_token
        {
            get { return _access_token; }
            set { _access_token = value; }
        }

        public string expires_in
        {
            get { return _expires_in; }
            set { _expires_in = value; }
        }
    }
}
