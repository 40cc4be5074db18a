<%@ WebHandler Language="C#" Class="web.Ashx.GetDataHandler" %>
