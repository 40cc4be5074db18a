<%@ Page Language="C#" AutoEventWireup="true" Inherits="weixin_api.gymPages.MySubscribeList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>MySubscribeList</title>
</head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="hidsubcribemember" runat="server" />
<asp:HiddenField ID="hidjl" runat="server" />
<asp:HiddenField ID="hidkc" runat="server" />
<asp:HiddenField ID="hidtokenmyyuyue" runat="server" />
<asp:HiddenField ID="jmjl" runat="server" />
<asp:HiddenField ID="jmkcmch" runat="server" />
<asp:HiddenField ID="jmkcjl" runat="server" />
<asp:HiddenField ID="jmhybh" runat="server" />
</form>
</body>
</html>
