<%@ Page Language="C#" AutoEventWireup="true" Inherits="weixin_api.gymPages.TestPost" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>TestPost</title>
</head>
<body>
<form id="form1" runat="server">
<p><asp:Button ID="testpost" runat="server" Text="测试提交" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
