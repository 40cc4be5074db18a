/*
 * Result envelope holding a numeric status, message text and any payload object.
 */
namespace Server.Models
{
    /// <summary>
    /// 接口返回结果
    /// </summary>
    public class ResultMsg
    {
        public int StatusCode { get; set; }
        public string Info { get; set; }
        public object Data { get; set; }
    }
}
