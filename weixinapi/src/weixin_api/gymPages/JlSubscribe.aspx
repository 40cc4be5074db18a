<%@ Page Language="C#" AutoEventWireup="true" Inherits="weixin_api.gymPages.JlSubscribe" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>JlSubscribe</title>
</head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="hidjumpjl" runat="server" />
<asp:HiddenField ID="hidjlid" runat="server" />
<asp:HiddenField ID="hidtokenjl" runat="server" />
</form>
</body>
</html>
