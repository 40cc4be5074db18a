<%@ WebHandler Language="C#" Class="weixin_api.Ashx.GetTokenHandler" %>
