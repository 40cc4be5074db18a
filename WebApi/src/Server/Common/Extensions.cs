/*
 * Extension helpers for building responses: GetEnumText looks up the [Text] attribute on the enum
 * member's field and falls back to the member name when none is set, and toJson wraps a string as
 * a UTF-8 application/json HttpResponseMessage body.
 */
using System;
using System.Net.Http;
using System.Text;

namespace Server.Common
{
    public static class Extensions
    {
        /// <summary>
        /// 枚举值上[Text]特性的文字
        /// </summary>
        public static string GetEnumText(this Enum value)
        {
            TextAttribute text = (TextAttribute)Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(TextAttribute));
            return text == null ? value.ToString() : text.Value;
        }

        /// <summary>
        /// 把Json字符串作为应答内容
        /// </summary>
        public static HttpResponseMessage toJson(this string json)
        {
            return new HttpResponseMessage { Content = new StringContent(json, Encoding.UTF8, "application/json") };
        }
    }
}
