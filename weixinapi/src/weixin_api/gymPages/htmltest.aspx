<%@ Page Language="C#" AutoEventWireup="true" Inherits="weixin_api.gymPages.htmltest" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>htmltest</title>
</head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
