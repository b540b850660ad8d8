<%@ Page language="c#" AutoEventWireup="false" Inherits="gbookmdb.index" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>留言本</title>
</head>
<body>
<form id="Form1" method="post" runat="server">
<p>
	<asp:HyperLink id="hlkLogin" runat="server"></asp:HyperLink>
	<asp:HyperLink id="hlkChgPwd" runat="server" NavigateUrl="ChgPwd.aspx">修改密码</asp:HyperLink>
</p>
<asp:Repeater id="rptList" runat="server">
	<ItemTemplate>
		<table width="600" border="1" cellspacing="0" cellpadding="4">
			<tr>
				<td width="100" rowspan="2" align="center">
					<img src='images/<%# DataBinder.Eval(Container.DataItem,"Face") %>.gif' width="32" height="32"><br>
					<%# DataBinder.Eval(Container.DataItem,"UserName") %>
				</td>
				<td>
					发表于 <%# DataBinder.Eval(Container.DataItem,"AddTime") %>　
					<%# ShowInfo(DataBinder.Eval(Container.DataItem,"Email","{0}"),"email") %>
					<%# ShowInfo(DataBinder.Eval(Container.DataItem,"HomePage","{0}"),"web") %>
					<%# ShowInfo(DataBinder.Eval(Container.DataItem,"QQ","{0}"),"oicq") %>
				</td>
			</tr>
			<tr>
				<td>
					<%# ShowContent(Convert.ToBoolean(DataBinder.Eval(Container.DataItem,"IsHidden")),DataBinder.Eval(Container.DataItem,"Content","{0}")) %>
					<%# ShowReply(Convert.ToBoolean(DataBinder.Eval(Container.DataItem,"IsReplyed")),DataBinder.Eval(Container.DataItem,"ReplyTime","{0}"),DataBinder.Eval(Container.DataItem,"ReplyContent","{0}")) %>
					<asp:Panel id="panControl" runat="server">
						<a href='Reply.aspx?id=<%# DataBinder.Eval(Container.DataItem,"ID") %>'>回复</a>
						<a href='Del.aspx?id=<%# DataBinder.Eval(Container.DataItem,"ID") %>&amp;key=<%# Session["DelKey"] %>'>删除</a>
					</asp:Panel>
				</td>
			</tr>
		</table>
	</ItemTemplate>
</asp:Repeater>
<p>
	共 <asp:Label id="lbTotalPage" runat="server"></asp:Label> 页，第 <asp:Label id="lbCurrentPage" runat="server"></asp:Label> 页
	<asp:HyperLink id="hlkFirstPage" runat="server">首页</asp:HyperLink>
	<asp:HyperLink id="hlkPrevPage" runat="server">上一页</asp:HyperLink>
	<asp:HyperLink id="hlkNextPage" runat="server">下一页</asp:HyperLink>
	<asp:HyperLink id="hlkLastPage" runat="server">尾页</asp:HyperLink>
</p>
<table>
	<tr><td>姓名：</td><td><asp:TextBox id="txtUserName" runat="server" MaxLength="50"></asp:TextBox>
		<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="txtUserName" ErrorMessage="请填写姓名"></asp:RequiredFieldValidator></td></tr>
	<tr><td>性别：</td><td><asp:RadioButton id="rbtnBoy" runat="server" GroupName="Sex" Text="男孩" Checked="True"></asp:RadioButton>
		<asp:RadioButton id="rbtnGirl" runat="server" GroupName="Sex" Text="女孩"></asp:RadioButton></td></tr>
	<tr><td>邮箱：</td><td><asp:TextBox id="txtEmail" runat="server" MaxLength="50"></asp:TextBox>
		<asp:RegularExpressionValidator id="RegularExpressionValidator1" runat="server" ControlToValidate="txtEmail" ErrorMessage="邮箱格式不正确" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"></asp:RegularExpressionValidator></td></tr>
	<tr><td>主页：</td><td><asp:TextBox id="txtHomePage" runat="server" MaxLength="50"></asp:TextBox>
		<asp:RegularExpressionValidator id="RegularExpressionValidator2" runat="server" ControlToValidate="txtHomePage" ErrorMessage="主页格式不正确" ValidationExpression="http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&amp;=]*)?"></asp:RegularExpressionValidator></td></tr>
	<tr><td>QQ：</td><td><asp:TextBox id="txtQQ" runat="server" MaxLength="20"></asp:TextBox>
		<asp:RegularExpressionValidator id="RegularExpressionValidator3" runat="server" ControlToValidate="txtQQ" ErrorMessage="QQ 号码格式不正确" ValidationExpression="[1-9][0-9]{4,11}"></asp:RegularExpressionValidator></td></tr>
	<tr><td>内容：</td><td><asp:TextBox id="txtContent" runat="server" TextMode="MultiLine" Rows="6" Columns="50"></asp:TextBox>
		<asp:RequiredFieldValidator id="valContent1" runat="server" ControlToValidate="txtContent" ErrorMessage="请填写留言内容" Display="Dynamic"></asp:RequiredFieldValidator>
		<asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="txtContent" ErrorMessage="请填写留言内容" Display="None"></asp:RequiredFieldValidator></td></tr>
	<tr><td></td><td><asp:CheckBox id="chkIsHidden" runat="server" Text="悄悄话（只有管理员可见）"></asp:CheckBox>
		<asp:Button id="btnSubmit" runat="server" Text="提交留言"></asp:Button></td></tr>
</table>
</form>
</body>
</html>
