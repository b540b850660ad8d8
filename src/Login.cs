/*
 * Checks a typed password against the PassWord table and records the result in the session. A
 * match sets GuestBookAdmin to "yes" and creates a fresh DelKey; a miss sets it to "no". Either
 * way the browser returns to index.aspx, which reads the flag.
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
	/// Login 的摘要说明。
	/// </summary>
	public class Login : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtPassWord;
		protected System.Web.UI.WebControls.Button btnLogin;
		protected System.Web.UI.WebControls.Label Label1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			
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
			this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	
		private void btnLogin_Click(object sender, System.EventArgs e)
		{
			OleDbConnection conn=db.CreateConnection();
			conn.Open();
			OleDbCommand sql=new OleDbCommand("Select * From [PassWord] Where [PassWord] = @PassWord",conn);
			sql.Parameters.Add(new OleDbParameter("@PassWord",OleDbType.VarChar,50));
			sql.Parameters["@PassWord"].Value=txtPassWord.Text;
			OleDbDataReader drResult=sql.ExecuteReader();
			if(drResult.Read())
			{
				Session["GuestBookAdmin"]="yes";
				// Format "N" gives 32 hex digits without hyphens, so the key fits a query string
				// as is; Del.aspx compares it with its key parameter.
				Session["DelKey"]=Guid.NewGuid().ToString("N");	//删除链接的校验码，防止其他网站冒用删除链接
			}
			else
				Session["GuestBookAdmin"]="no";
			drResult.Close();
			conn.Close();
			Response.Redirect("index.aspx");
		}
}
}
