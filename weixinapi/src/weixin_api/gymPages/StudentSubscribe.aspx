<%@ Page Language="C#" AutoEventWireup="true" Inherits="weixin_api.gymPages.StudentSubscribe" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>StudentSubscribe</title>
</head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="updatejlname" runat="server" />
<asp:HiddenField ID="updatelogintype" runat="server" />
<asp:HiddenField ID="updateygbh" runat="server" />
<asp:HiddenField ID="hidkcjl" runat="server" />
<asp:HiddenField ID="hidtokenstudentyuyue" runat="server" />
<asp:HiddenField ID="hidejumpjl" runat="server" />
</form>
</body>
</html>
