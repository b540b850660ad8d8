/*
 * Lets a logged-in administrator change the guestbook password. Page_Load runs CheckPower.aspx and
 * then checks the session flag again itself. On submit, the handler looks for a row in the
 * PassWord table equal to the old password. If one is found, it writes the new password with an
 * Update, alerts, and goes to index.aspx; otherwise it alerts and steps back.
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
	/// ChgPwd 的摘要说明。
	/// </summary>
	public class ChgPwd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtOldPwd;
		protected System.Web.UI.WebControls.TextBox txtPwd1;
		protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.Button btnSubmit;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
		protected System.Web.UI.WebControls.TextBox txtPwd2;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			Server.Execute("CheckPower.aspx");//检查用户是否登录
			if(Session["GuestBookAdmin"].ToString()!="yes")
				Response.End();//Mono 中 CheckPower 里的 Response.End() 不结束本页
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
	
		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			if(!Page.IsValid)	//浏览器未做客户端验证时，由服务器端验证
				return;
			//连接数据库
			OleDbConnection conn=db.CreateConnection();
			conn.Open();
			//检查原密码是否正确
			OleDbCommand cmd_Check=new OleDbCommand("Select * From [PassWord] Where [PassWord] = @OldPassWord",conn);
			// The old password travels as a VarChar parameter of length 10 rather than being
			// spliced into the SQL text.
			cmd_Check.Parameters.Add(new OleDbParameter("@OldPassWord",OleDbType.VarChar,10));
			cmd_Check.Parameters["@OldPassWord"].Value=txtOldPwd.Text;
			OleDbDataReader drsChk_Admin=cmd_Check.ExecuteReader();	
			if(drsChk_Admin.Read()==true)//原密码正确，修改为新密码
			{
				// The reader is closed first because the next command reuses the same open
				// connection.
				drsChk_Admin.Close();
				OleDbCommand sql=new OleDbCommand("Update [PassWord] Set [PassWord] = @PassWord",conn);
				sql.Parameters.Add(new OleDbParameter("@PassWord",OleDbType.VarChar,10));
				sql.Parameters["@PassWord"].Value=txtPwd1.Text;
				sql.ExecuteNonQuery();
				conn.Close();
				// Response.End stops the page right after the script is written, so none of the
				// page's own markup follows it.
				Response.Write("<script>alert('密码修改成功！');location.href='index.aspx';</script>");
				Response.End();
			}
			else//原密码不正确
			{
				drsChk_Admin.Close();
				conn.Close();
				Response.Write("<script>alert('原密码错误！');history.back();</script>"); 
				Response.End();				
			}
		}

			}
}
