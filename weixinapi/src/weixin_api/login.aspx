<%@ Page Language="C#" AutoEventWireup="true" Inherits="ERPMobileCheckout.Login" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>登录</title>
</head>
<body>
<form id="cd_form" runat="server">
<asp:HiddenField ID="hidagenttype" runat="server" />
<asp:HiddenField ID="hidlogintype" runat="server" Value="jl" />
<asp:HiddenField ID="hidBusinessNum" runat="server" />
<p><input type="checkbox" id="checkboxcmember" runat="server" onclick="document.getElementById('hidlogintype').value=this.checked?'member':'jl';" /> <label for="checkboxcmember">会员登录（不选为教练登录）</label></p>
<p>账号：<input type="text" id="username" runat="server" /></p>
<p>密码：<input type="password" id="password" runat="server" /></p>
<p><asp:Button ID="login" runat="server" Text="登录" OnClick="btnLogin_Click" /></p>
<p><span id="spanTitle" runat="server"></span></p>
<p>版本：<span id="lblVer" runat="server"></span></p>
</form>
</body>
</html>
