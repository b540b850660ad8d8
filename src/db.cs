	/*
	 * CreateConnection maps the ConnStr app setting, a site-relative path, through the current
	 * request into an OLE DB connection string; it returns the connection unopened, and callers
	 * open and close it.
	 */
	namespace gbookmdb
	{
	using System.Data.OleDb ;
	using System.Configuration ;
	using System.Web ;
	/// <summary>
	/// db 的摘要说明。
	/// </summary>
	public class db
	{
		public db()
		{
		}
		public static OleDbConnection CreateConnection()
		{
			string strConnString= ConfigurationSettings.AppSettings["ConnStr"];
			strConnString="Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+HttpContext.Current.Server.MapPath(strConnString) ; 
			return new OleDbConnection(strConnString);
		}
		
	}
}
