/*
 * Looks up named string values in the application's appSettings section each time a property is
 * read; nothing is cached in this class. Each getter calls ToString on the looked-up value, so a
 * key missing from the configuration raises a NullReferenceException rather than returning null.
 */
using System.Configuration;
using webapidal;

namespace Client.Common
{
    public class AppSettingsConfig
    {
        /// <summary>
        /// 获取token身份验证负责获取token地址
        /// </summary>
        public static string GetTokenApi
        {
            get
            {
                // The indexer returns null for an absent key, so ToString throws here. Every
                // property below follows the same pattern with its own key name.
                return ConfigurationManager.AppSettings["GetTokenApi"].ToString();
            }
        }

        public static string StaffId
        {
            get
            {
                return ConfigurationManager.AppSettings["StaffId"].ToString();
            }
        }

        /// <summary>
        /// 微信公众平台接口地址
        /// </summary>
        public static string WeChatApi
        {
            get
            {
                return ConfigurationManager.AppSettings["WeChatApi"].ToString();
            }
        }

        /// <summary>
        /// 微信公众平台服务器配置中填写的Token
        /// </summary>
        public static string WeChatToken
        {
            get
            {
                return ConfigurationManager.AppSettings["WeChatToken"].ToString();
            }
        }

        /// <summary>
        /// 同步接口地址(api/Service/PostData)
        /// </summary>
        public static string SyncApi
        {
            get
            {
                return ConfigurationManager.AppSettings["SyncApi"].ToString();
            }
        }
    }
}
