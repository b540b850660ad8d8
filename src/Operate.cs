/*
 * Stores one posted message: SaveInfo copies a GuestBook object's fields into a parameterized
 * Insert on the Content table and stamps AddTime with the current time. It returns true on success
 * or false on any failure, closing the connection on both paths.
 */
using System;
using System.Data.OleDb;

	namespace gbookmdb
	{
	/// <summary>
	/// Operate 的摘要说明。
	/// </summary>
	public class Operate
	{
		public Operate()
		{
		}
		/// <summary>
		/// 提交留言
		/// </summary>
		public static bool SaveInfo(GuestBook p)
		{
			OleDbConnection conn=db.CreateConnection();
			conn.Open();
			try
			{
				// OleDb binds these parameters by position, not by name, so they must be added in
				// the same order as the placeholders in the Values list.
				OleDbCommand sql=new OleDbCommand("Insert Into Content(UserName,Face,Sex,Ip,QQ,HomePage,Email,AddTime,Content,IsHidden) Values(@UserName,@Face,@Sex,@Ip,@QQ,@HomePage,@Email,@AddTime,@Content,@IsHidden)",conn);
				sql.Parameters.Add(new OleDbParameter("@UserName",OleDbType.Char,50));
				sql.Parameters["@UserName"].Value=p.UserName;
				sql.Parameters.Add(new OleDbParameter("@Face",OleDbType.VarChar,10));
				sql.Parameters["@Face"].Value=p.Face;
				sql.Parameters.Add(new OleDbParameter("@Sex",OleDbType.Integer));
				sql.Parameters["@Sex"].Value=p.Sex;
				sql.Parameters.Add(new OleDbParameter("@Ip",OleDbType.VarChar,20));
				sql.Parameters["@Ip"].Value=p.Ip;
				sql.Parameters.Add(new OleDbParameter("@QQ",OleDbType.VarChar,20));
				sql.Parameters["@QQ"].Value=p.QQ;
				sql.Parameters.Add(new OleDbParameter("@HomePage",OleDbType.VarChar,50));
				sql.Parameters["@HomePage"].Value=p.HomePage;
				sql.Parameters.Add(new OleDbParameter("@Email",OleDbType.VarChar,50));
				sql.Parameters["@Email"].Value=p.Email;
				sql.Parameters.Add(new OleDbParameter("@AddTime",OleDbType.Date,8));
				sql.Parameters["@AddTime"].Value=System.DateTime.Now.ToLongTimeString();
				sql.Parameters.Add(new OleDbParameter("@Content",OleDbType.LongVarChar));
				sql.Parameters["@Content"].Value=p.Content;
				sql.Parameters.Add(new OleDbParameter("@IsHidden",OleDbType.Boolean));
				sql.Parameters["@IsHidden"].Value=p.IsHidden;
				sql.ExecuteNonQuery();

				conn.Close();

				return true;
			}
			catch 
			{
				conn.Close();
				return false;
			}
		}
	}
}
