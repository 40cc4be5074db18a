<%@ Page Language="C#" AutoEventWireup="true" Inherits="weixin_api.gymPages.MemberCourse" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>MemberCourse</title>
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
<asp:HiddenField ID="updatebh" runat="server" />
<asp:HiddenField ID="updatetype" runat="server" />
</form>
</body>
</html>
