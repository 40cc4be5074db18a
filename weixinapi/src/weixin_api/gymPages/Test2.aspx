<%@ Page Language="C#" AutoEventWireup="true" Inherits="weixin_api.gymPages.Test2" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>Test2</title>
</head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="hidhykh" runat="server" />
<asp:HiddenField ID="hidtimeStamp" runat="server" />
<asp:HiddenField ID="hidnonce" runat="server" />
<asp:HiddenField ID="hidstaffid" runat="server" />
<asp:HiddenField ID="hidsignature" runat="server" />
<asp:HiddenField ID="hidtoken" runat="server" />
<asp:HiddenField ID="hidjumphybh" runat="server" />
</form>
</body>
</html>
