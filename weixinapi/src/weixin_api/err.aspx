<%@ Page Language="C#" AutoEventWireup="true" Inherits="WelvaVia.Web._err" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>错误</title>
</head>
<body>
<form id="form1" runat="server">
<p><asp:Label ID="Label_err" runat="server" Text="出错了"></asp:Label></p>
<p><asp:Button ID="Button1" runat="server" Text="返回登录" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
