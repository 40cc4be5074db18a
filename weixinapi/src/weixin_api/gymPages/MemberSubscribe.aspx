<%@ Page Language="C#" AutoEventWireup="true" Inherits="weixin_api.gymPages.MemberSubscribe" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>MemberSubscribe</title>
</head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="hidjl" runat="server" />
<asp:HiddenField ID="hidmch" runat="server" />
<asp:HiddenField ID="texthidjl" runat="server" />
<asp:HiddenField ID="texthidmch" runat="server" />
<asp:HiddenField ID="hidsjid" runat="server" />
<asp:HiddenField ID="innnerhidsjid" runat="server" />
<asp:HiddenField ID="hidhybh" runat="server" />
<asp:HiddenField ID="hidtokensubscribe" runat="server" />
<asp:HiddenField ID="hidhyxm" runat="server" />
<asp:HiddenField ID="jumpbh" runat="server" />
<asp:HiddenField ID="jumpjlid" runat="server" />
<asp:HiddenField ID="jumpkcmch" runat="server" />
<asp:HiddenField ID="jumpkcjl" runat="server" />
<asp:HiddenField ID="innerhidhybh" runat="server" />
<asp:HiddenField ID="innerhidjl" runat="server" />
<asp:HiddenField ID="innerhidmch" runat="server" />
</form>
</body>
</html>
