<%@ Page Language="C#" AutoEventWireup="true" Inherits="weixin_api.gymPages.UpdatePwd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>UpdatePwd</title>
</head>
<body>
<form id="cd_form" runat="server">
<asp:HiddenField ID="hidlogintype" runat="server" />
<asp:HiddenField ID="hidBusinessNum" runat="server" />
<p>原密码：<input type="password" id="oldpwd" runat="server" /></p>
<p>新密码：<input type="password" id="newpwd" runat="server" /></p>
<p>确认密码：<input type="password" id="confirmpwd" runat="server" /></p>
<p><asp:Button ID="btnUpdatePwd" runat="server" Text="修改密码" OnClick="btnUpdate_Click" /></p>
<p><span id="spanTitle" runat="server"></span></p>
</form>
</body>
</html>
