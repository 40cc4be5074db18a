/*
 * Turns incoming message XML into an echo reply: a text message comes back with the same content,
 * and any other message gets an empty string.
 */
using System;
using System.Xml;

namespace weixin_api
{
    /// <summary>
    /// 微信消息处理
    /// </summary>
    public class messageHelp
    {
        /// <summary>
        /// 文本消息原样回复给发送者，其他消息不回复
        /// </summary>
        public string ReturnMessage(string postStr)
        {
            XmlDocument doc = new XmlDocument();
            // Malformed XML throws here instead of producing an empty reply.
            doc.LoadXml(postStr);
            XmlElement root = doc.DocumentElement;
            if (root.SelectSingleNode("MsgType") == null || root.SelectSingleNode("MsgType").InnerText != "text")
            {
                return string.Empty;
            }
            // Sender and recipient are swapped so the reply goes back to whoever sent it, and
            // CreateTime is the current UTC time in Unix seconds.
            return string.Format("<xml><ToUserName><![CDATA[{0}]]></ToUserName><FromUserName><![CDATA[{1}]]></FromUserName><CreateTime>{2}</CreateTime><MsgType><![CDATA[text]]></MsgType><Content><![CDATA[{3}]]></Content></xml>",
                root.SelectSingleNode("FromUserName").InnerText, root.SelectSingleNode("ToUserName").InnerText,
                DateTimeOffset.UtcNow.ToUnixTimeSeconds(), root.SelectSingleNode("Content").InnerText);
        }
    }
}
