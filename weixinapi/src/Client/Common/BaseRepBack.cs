/*
 * Builds JSON response strings with Json.NET. Each CommonMethod overload fills a BaseRepBack with
 * a state and a content text, plus optional print or sign texts, and serializes it with default
 * settings. Properties an overload does not set stay null and are written to the JSON as null.
 */
using System.Web;
using Newtonsoft.Json;

namespace Client.Common
{
    public class BaseRepBack
    {
        public string ReState { get; set; }
        public string ReContent { get; set; }
        public string PrintContent { get; set; }
        public string SignContent { get; set; }
        public string CancelSignContent { get; set; }
    }

    public class CommonMethod
    {
        public static string RepBack(string strState, string strValue)
        {
            return JsonConvert.SerializeObject(new BaseRepBack
            {
                ReState = strState,
                ReContent = strValue
            });
        }

        public static string RepBack(string strState, string strValue, string PrintContent)
        {
            return JsonConvert.SerializeObject(new BaseRepBack
            {
                ReState = strState,
                ReContent = strValue,
                PrintContent = PrintContent
            });
        }

        /// <summary>
        /// Pairs the sign and cancel-sign texts with the state and content. PrintContent is left
        /// null in this overload.
        /// </summary>
        public static string RepSignBack(string strState, string strValue, string signContent, string cancelsignContent)
        {
            return JsonConvert.SerializeObject(new BaseRepBack
            {
                ReState = strState,
                ReContent = strValue,
                SignContent = signContent,
                CancelSignContent = cancelsignContent
            });
        }
    }
}
