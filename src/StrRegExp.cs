/*
 * IsID accepts digit strings holding at least one nonzero digit: "12" and "007" pass, while "0",
 * "" and "-3" fail.
 */
using System.Text.RegularExpressions;

	namespace gbookmdb
	{
	/// <summary>
	/// StrRegExp 的摘要说明。
	/// </summary>
	public class StrRegExp
	{
		public StrRegExp()
		{
		}

		/// <summary>
		/// 检查是否为正整数
		/// </summary>
		public static bool IsID(string PostStr)
		{
			string strReg = "^[0-9]*[1-9][0-9]*$" ;
			if(Regex.IsMatch(PostStr,strReg))
				return true;
			else
				return false;
		}
	
	}
}
