/*
 * Main guestbook page: lists five messages per page, newest first, takes new posts, and shows
 * admin links according to the GuestBookAdmin session flag. On the first request Page_Load reads
 * ToPage and calls Bind_rptList, which counts rows, clamps the page, fetches one page, and fills
 * the repeater and paging links. Afterwards the flag sets each item's panControl visibility.
 * ShowContent, ShowReply and ShowInfo return HTML fragments for the list. btnSubmit_Click saves
 * the form through Operate.SaveInfo.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

	namespace gbookmdb
	{	
	/// <summary>
	/// GuestBook 的摘要说明。
	/// </summary>
	public class GuestBook
	{
		public string UserName;
		public string Email;
		public string Content;
		public bool IsHidden;
		/// <summary>
		/// Sex is 0 for boy and 1 otherwise, set together with Face in btnSubmit_Click.
		/// </summary>
		public int Sex;
		public string Ip;
		public string HomePage;
		public string QQ;
		public string Face;
	}

	/// <summary>
	/// index 的摘要说明。
	/// </summary>
	public class index : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.HyperLink hlkLogin;
		protected System.Web.UI.WebControls.TextBox txtUserName;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.TextBox txtContent;
		protected System.Web.UI.WebControls.CheckBox chkIsHidden;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Label lbTotalPage;
		protected System.Web.UI.WebControls.HyperLink hlkFirstPage;
		protected System.Web.UI.WebControls.HyperLink hlkPrevPage;
		protected System.Web.UI.WebControls.HyperLink hlkNextPage;
		protected System.Web.UI.WebControls.HyperLink hlkLastPage;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;
		protected System.Web.UI.WebControls.TextBox txtHomePage;
		protected System.Web.UI.WebControls.TextBox txtQQ;
		protected System.Web.UI.WebControls.RadioButton rbtnBoy;
		protected System.Web.UI.WebControls.RadioButton rbtnGirl;
		protected System.Web.UI.WebControls.RequiredFieldValidator valContent1;
		protected System.Web.UI.WebControls.Button btnSubmit;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
		protected System.Web.UI.WebControls.HyperLink hlkChgPwd;
		protected System.Web.UI.WebControls.Label lbCurrentPage;
		protected System.Web.UI.WebControls.Repeater rptList;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// A missing or non-positive ToPage falls back to page 1; a too-large one is
				// clamped later in Bind_rptList.
				string ToPage = Request.QueryString["ToPage"] ;
				if(ToPage == null)
					ToPage = "1";
				if(StrRegExp.IsID(ToPage) == false)
					ToPage = "1";
				Bind_rptList(Convert.ToInt32(ToPage));
			}

			if(Session["GuestBookAdmin"]==null)
				Session["GuestBookAdmin"]="no";
			if(Session["GuestBookAdmin"].ToString()=="yes")
			{
				hlkLogin.Text = "退出管理";
				hlkLogin.NavigateUrl = "Logout.aspx";	
				hlkChgPwd.Visible=true; //管理员可见修改密码链接
				// Each repeater item must contain a Panel with ID panControl; otherwise
				// FindControl returns null and the assignment throws.
				foreach(RepeaterItem ritemControl in rptList.Items)
				{
					Panel panControl=(Panel)ritemControl.FindControl("panControl");
					panControl.Visible=true ;	//管理员可见管理链接
				}
			}
			else
			{
				hlkLogin.Text = "管理登录";
				hlkLogin.NavigateUrl = "Login.aspx";
				hlkChgPwd.Visible=false;
				foreach(RepeaterItem ritemControl in rptList.Items)
				{
					Panel panControl=(Panel)ritemControl.FindControl("panControl");
					panControl.Visible=false ;
				}
			}
		}

		private void Bind_rptList(int ToPage)
		{
			int thisPage = ToPage ;//当前页
			int pageSize = 5;//每页记录数量
			int countPage ;//总页数
			string Sql ;				
			string TableName="Content" ;
			string KeyColumn="ID" ;
			string Columns="ID,UserName,Face,Sex,Ip,QQ,HomePage,Email,IsHidden,AddTime,Content,IsReplyed,ReplyTime,ReplyContent " ;
			string OrderColumn="ID Desc" ;
			
			//总页数计算部分
			OleDbConnection conn = db.CreateConnection();			
			conn.Open();			
			try
			{
				OleDbCommand sqlTotal = new OleDbCommand("Select Count("+KeyColumn+") From " + TableName ,conn);
				int Counter = Convert.ToInt32(sqlTotal.ExecuteScalar());
				// Ceiling division: 12 rows give 12 % 5 = 2, so 12 / 5 + 1 = 3 pages; 10 rows give
				// exactly 2.
				if(Counter % pageSize != 0)
					countPage = Counter / pageSize + 1;
				else
					countPage = Counter / pageSize;

				// Only the upper bound is clamped here; with no rows countPage is 0, so page 1
				// becomes 0 and takes the first-page query below.
				if(ToPage>countPage)
				{
					thisPage=countPage;
				}
			
				//分页算法
				if(thisPage <= 1)
					Sql = "Select Top "+ pageSize +" " + Columns + " From " + TableName  + " Order By " + OrderColumn;
				else
				{
					// Skips the first pageSize*(thisPage-1) IDs in the same order and takes the
					// next five: for page 3 the subquery holds the top 10 IDs, and the outer query
					// returns the five after them.
					Sql = "Select Top "+ pageSize +" " + Columns + " From " + TableName +
						" Where " + KeyColumn + " Not In ( Select Top " + pageSize*(thisPage-1) +
						" " + KeyColumn + " From " + TableName +" Order By " + OrderColumn +" ) Order By " +OrderColumn;
				}
				
				OleDbDataAdapter odaPost=new OleDbDataAdapter(Sql,conn);
				DataSet dsPost=new DataSet();
				odaPost.Fill(dsPost,"infList");
				//设置分页样式
				lbTotalPage.Text = Convert.ToString(countPage);  
				hlkFirstPage.NavigateUrl = "?ToPage=1";  
				hlkLastPage.NavigateUrl = "?ToPage="+countPage;  
				// The label shows thisPage before the lower clamp below, so an empty table
				// displays page 0 of 0.
				lbCurrentPage.Text = Convert.ToString(thisPage);  
			  
				if (thisPage <=1)  
				{  
					hlkPrevPage.Enabled=false;
					thisPage =1;
				}  
				else  
				{  
					hlkPrevPage.Enabled=true;
					hlkPrevPage.NavigateUrl = "?ToPage=" + Convert.ToString(thisPage-1);  
				}  
				if (thisPage>=countPage)  
				{  
					hlkNextPage.Enabled=false;
					thisPage = countPage;
				}  
				else  
				{  
					hlkNextPage.Enabled=true;
					// ToPage equals thisPage here, because they differ only when thisPage was
					// clamped to countPage, and then this branch is not taken.
					hlkNextPage.NavigateUrl = "?ToPage=" + Convert.ToString(ToPage+1);
				}  

				rptList.DataSource=dsPost.Tables["infList"].DefaultView;
				rptList.DataBind();
			}
			finally
			{
				conn.Close() ;
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	
		/// <summary>
		/// Returns the message as HTML with CRLF turned into &lt;br&gt;. A hidden message is
		/// replaced by a red notice unless the session flag is "yes"; the flag is defaulted to "no"
		/// here as in Page_Load.
		/// </summary>
		public string ShowContent(bool IsHidden,string Content)
		{
			if(Session["GuestBookAdmin"]==null)  //如Session参数为空则赋予初始化状态
				Session["GuestBookAdmin"]="no";
			if(IsHidden==true)
			{
				if(Session["GuestBookAdmin"].ToString()!="yes")//非管理员登录不显示给管理员的悄悄话
					return "<font color=red>给管理员的悄悄话....</font>";
				else
					return Content.Replace("\r\n","<br>");
			}
			else
				return Content.Replace("\r\n","<br>");
		}

		public string ShowReply(bool IsReplyed,string ReplyTime,string ReplyContent)
		{
			// An unreplied message yields an empty string, so nothing is appended; otherwise the
			// time and the reply text, with CRLF turned into <br>, are wrapped in the reply
			// markup.
			if(IsReplyed==false)
				return "";
			else
				return "<br><hr size=1 width=100% align=center><font color=#009966>管理员于 "+ReplyTime+" 回复</font><br><font color=#666666>"+ReplyContent.Replace("\r\n","<br>")+"</font>";//处理回复内容中的回车符
		}

		public string ShowInfo(string PostMessage,string PostType)
		{
			// Values of four characters or fewer, including empty ones, produce nothing. Longer
			// ones become a mailto link, a link opening a new window, or plain text, depending on
			// PostType. Any other PostType also gives an empty string.
			if(PostMessage.Length>4)
			{
				switch(PostType)
				{
					case "email":
						return "邮箱：<a href='mailto:"+ PostMessage +"'>"+ PostMessage +"</a>　";
					case "web":
						return "主页：<a href='"+PostMessage+"' target=_blank>"+PostMessage+"</a>　";
					case "oicq":
						return "OICQ："+PostMessage+"　";
				}
				return "";
			}
			else
				return "";
		}

		private void btnSubmit_Click(object sender, System.EventArgs e)  
		{	
			if(!Page.IsValid)	//浏览器未做客户端验证时，由服务器端验证
				return;
			GuestBook gbkUser=new GuestBook();  
			// Typed fields are HTML-encoded before saving, since the list later writes them into
			// markup; the IP comes from the request and is stored as is.
			gbkUser.UserName=Server.HtmlEncode(txtUserName.Text);  
			gbkUser.Email=Server.HtmlEncode(txtEmail.Text);  
			gbkUser.Content=Server.HtmlEncode(txtContent.Text);  
			gbkUser.HomePage=Server.HtmlEncode(txtHomePage.Text);  
			gbkUser.Ip=this.Page.Request.UserHostAddress;  
			gbkUser.QQ=Server.HtmlEncode(txtQQ.Text);   
			if(chkIsHidden.Checked==true)  
				gbkUser.IsHidden=true;  
			else  
				gbkUser.IsHidden=false;  
				// rbtnBoy decides both Sex and Face: checked gives 0 and "boy"; anything else,
				// including neither button checked, gives 1 and "girl".
				if(rbtnBoy.Checked==true)  
				{  
					gbkUser.Sex=0;  
					gbkUser.Face="boy";  
			}  
			else  
			{  
				gbkUser.Sex=1;  
				gbkUser.Face="girl";  
			}    
			// Success redirects to a fresh GET of index.aspx, so a browser refresh does not
			// resubmit the form; failure writes an alert script that steps back.
			if(Operate.SaveInfo(gbkUser)==true)  
				Response.Redirect("index.aspx");
			else  
			{  
				Response.Write("<script>");  
				Response.Write("alert('服务器错误，留言失败！');");  
				Response.Write("history.back();");  
				Response.Write("</script>");  
			}

		}

		private void rptList_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e)

		{
		
		}

		}
}
