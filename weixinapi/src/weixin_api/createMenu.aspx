<%@ Page Language="C#" AutoEventWireup="true" Inherits="weixin_api.createMenu" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>createMenu</title>
</head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
