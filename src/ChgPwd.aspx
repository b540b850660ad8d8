<%@ Page language="c#" AutoEventWireup="false" Inherits="gbookmdb.ChgPwd" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>修改密码</title>
</head>
<body>
<form id="Form1" method="post" runat="server">
<table>
	<tr><td>原密码：</td><td><asp:TextBox id="txtOldPwd" runat="server" TextMode="Password"></asp:TextBox>
		<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="txtOldPwd" ErrorMessage="请填写原密码"></asp:RequiredFieldValidator></td></tr>
	<tr><td>新密码：</td><td><asp:TextBox id="txtPwd1" runat="server" TextMode="Password"></asp:TextBox>
		<asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="txtPwd1" ErrorMessage="请填写新密码" Display="Dynamic"></asp:RequiredFieldValidator>
		<asp:RegularExpressionValidator id="RegularExpressionValidator1" runat="server" ControlToValidate="txtPwd1" ErrorMessage="密码最多 10 个字符" ValidationExpression=".{1,10}"></asp:RegularExpressionValidator></td></tr>
	<tr><td>确认新密码：</td><td><asp:TextBox id="txtPwd2" runat="server" TextMode="Password"></asp:TextBox>
		<asp:RequiredFieldValidator id="RequiredFieldValidator3" runat="server" ControlToValidate="txtPwd2" ErrorMessage="请再次填写新密码" Display="Dynamic"></asp:RequiredFieldValidator>
		<asp:CompareValidator id="CompareValidator1" runat="server" ControlToValidate="txtPwd2" ControlToCompare="txtPwd1" ErrorMessage="两次输入的新密码不一致"></asp:CompareValidator></td></tr>
	<tr><td></td><td><asp:Button id="btnSubmit" runat="server" Text="修改"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
