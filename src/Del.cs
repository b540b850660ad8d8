/*
 * Deletes one guestbook entry for an administrator. After the login check, the id query value must
 * be a positive integer and the key value must equal the DelKey stored at login; otherwise the
 * browser is sent to index.aspx. If both pass, the row is deleted and the browser returns to the
 * referring page or to index.aspx.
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
	/// Del 的摘要说明。
	/// </summary>
	public class Del : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			Server.Execute("CheckPower.aspx");//检查是否登录
			if(Session["GuestBookAdmin"].ToString()!="yes")
				Response.End();//Mono 中 CheckPower 里的 Response.End() 不结束本页

			// The id query parameter must be present, since ToString is called on it directly.
			string id = Request.QueryString["id"].ToString() ;

			// Response.Redirect ends the response, so a bad id or key never reaches the database.
			if(StrRegExp.IsID(id)==false)
			{
				Response.Redirect("index.aspx");
			}
			if(Request.QueryString["key"]!=(string)Session["DelKey"])//只接受留言本页面上的删除链接
			{
				Response.Redirect("index.aspx");
			}

			// 连接数据库				
			OleDbConnection conn = db.CreateConnection();			
			conn.Open();			
			try
			{
				OleDbCommand sql = new OleDbCommand("Delete From Content Where ID = @ID",conn);
				sql.Parameters.Add(new OleDbParameter("@ID",OleDbType.BigInt)) ;
				sql.Parameters["@ID"].Value=id;
				sql.ExecuteNonQuery();
			}
			finally
			{
				conn.Close();
			}
			// Without a Referer header the page falls back to index.aspx.
			if(Request.ServerVariables["HTTP_REFERER"]==null)
				Response.Redirect("index.aspx");
			else
				Response.Redirect(Request.ServerVariables["HTTP_REFERER"]);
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
