<%@ Page Language="C#" AutoEventWireup="true" Inherits="weixin_api.selectMenu" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>selectMenu</title>
</head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
