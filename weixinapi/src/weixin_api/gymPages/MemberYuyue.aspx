<%@ Page Language="C#" AutoEventWireup="true" Inherits="weixin_api.gymPages.MemberYuyue" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>MemberYuyue</title>
</head>
<body>
<form id="form1" runat="server">
<p><asp:Button ID="Button1" runat="server" Text="提交" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
