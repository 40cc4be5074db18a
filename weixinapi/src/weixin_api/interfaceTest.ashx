<%@ WebHandler Language="C#" Class="weixin_api.interfaceTest" %>
