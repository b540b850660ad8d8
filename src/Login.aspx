<%@ Page language="c#" AutoEventWireup="false" Inherits="gbookmdb.Login" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>管理登录</title>
</head>
<body>
<form id="Form1" method="post" runat="server">
	<asp:Label id="Label1" runat="server">管理密码：</asp:Label>
	<asp:TextBox id="txtPassWord" runat="server" TextMode="Password"></asp:TextBox>
	<asp:Button id="btnLogin" runat="server" Text="登录"></asp:Button>
</form>
</body>
</html>
