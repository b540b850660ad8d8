/*
 * Lets an administrator read one message and write or edit its reply. Page_Load runs the login
 * check and copies the id query value into lbMessageID on every request. On the first request it
 * also loads the name, text and any earlier reply. btnReply_Click, which ASP.NET runs after Load,
 * reads the id back from that label and updates the row, marking it replied with the current time.
 */
using System;
using System.Data.OleDb;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

	namespace gbookmdb
	{
	/// <summary>
	/// Reply 的摘要说明。
	/// </summary>
	public class Reply : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnReply;
		protected System.Web.UI.WebControls.Label lbUserName;
		protected System.Web.UI.WebControls.Label lbContent;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.Label lbMessageID;
		protected System.Web.UI.WebControls.TextBox txtContent;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			Server.Execute("CheckPower.aspx");//检查是否登录
			if(Session["GuestBookAdmin"].ToString()!="yes")
				Response.End();//Mono 中 CheckPower 里的 Response.End() 不结束本页
			string id=Request.QueryString["id"].ToString();
			lbMessageID.Text=id;
			if(!IsPostBack)
			{
				OleDbConnection conn=db.CreateConnection();			
				conn.Open();	
				try
				{
					OleDbCommand sql=new OleDbCommand("Select UserName,Content,ReplyContent From Content Where ID = @MessageID",conn);
					sql.Parameters.Add(new OleDbParameter("@MessageID",OleDbType.Integer));
					sql.Parameters["@MessageID"].Value=id;
					OleDbDataReader drGetInfo=sql.ExecuteReader();
					if(drGetInfo.Read()==true)
					{
						lbUserName.Text=drGetInfo[0].ToString();
						// Line breaks in the message become <br> so they show inside the label's
						// HTML.
						lbContent.Text=drGetInfo[1].ToString().Replace("\r\n","<br>");
						txtContent.Text=drGetInfo[2].ToString();	//如已有回复则取出回复内容
						drGetInfo.Close();
						conn.Close();
					}
					else
					{
						drGetInfo.Close();
						conn.Close();
						// An id with no matching row gets the same alert as a malformed one.
						Response.Write("<script>alert('参数错误!');history.back();</script>");
						Response.End();
					}
				}
				catch(System.Threading.ThreadAbortException)
				{
					throw;	//上面的 Response.End() 结束本页，不再提示一次
				}
				catch
				{
					conn.Close();
					Response.Write("<script>alert('参数错误!');history.back();</script>");
					Response.End();
				}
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
			this.btnReply.Click += new System.EventHandler(this.btnReply_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	
		private void btnReply_Click(object sender, System.EventArgs e)
		{
			OleDbConnection conn=db.CreateConnection();
			conn.Open();
			try
			{
				// Parameters are bound by position, so they are added in the order ReplyTime,
				// ReplyContent, MessageID to match the placeholders.
				OleDbCommand sql=new OleDbCommand("Update Content Set IsReplyed = true,ReplyTime = @ReplyTime,ReplyContent = @ReplyContent Where ID = @MessageID",conn);
				sql.Parameters.Add(new OleDbParameter("@ReplyTime",OleDbType.Date,8));
				sql.Parameters["@ReplyTime"].Value=System.DateTime.Now.ToLongTimeString();
				sql.Parameters.Add(new OleDbParameter("@ReplyContent",OleDbType.LongVarChar));
				sql.Parameters["@ReplyContent"].Value=txtContent.Text;
				sql.Parameters.Add(new OleDbParameter("@MessageID",OleDbType.BigInt));
				// Convert.ToInt32 throws on label text that is not a number; the finally block
				// still closes the connection.
				sql.Parameters["@MessageID"].Value=Convert.ToInt32(lbMessageID.Text);
				sql.ExecuteNonQuery();
			}
			finally
			{
				conn.Close();
			}
			Response.Redirect("index.aspx");
		}
	}
}
