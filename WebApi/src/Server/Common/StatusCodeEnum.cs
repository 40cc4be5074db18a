/*
 * Status codes whose [Text] message is what GetEnumText returns.
 */
namespace Server.Common
{
    public enum StatusCodeEnum
    {
        [Text("请求参数不完整或不正确")]
        ParameterError = 400,
    }
}
