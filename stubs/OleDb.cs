// 替身：Jet 引擎与 System.Data.OleDb 的替代品（Mono 的 OleDb 未实现，本机也没有 Jet）。
// 只含 src/ 调用的成员，实际工作交给 Mono.Data.Sqlite：从 Jet 连接串中取 Data Source=，
// 把 Access 的 Select Top N（含嵌套的）改为 SQLite 的 Limit N，参数按加入的顺序绑定，
// 并像 OleDb 一样把值转换为参数的 OleDbType。编译进网站程序集，覆盖框架中的同名类型。
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public enum OleDbType
	{
		BigInt, Boolean, Char, Date, Integer, LongVarChar, VarChar
	}

	public class OleDbConnection
	{
		internal SqliteConnection Sqlite;

		public OleDbConnection(string connectionString)
		{
			string file = Regex.Match(connectionString, @"Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
			Sqlite = new SqliteConnection("Data Source=" + file);
		}

		public void Open()
		{
			Sqlite.Open();
		}

		public void Close()
		{
			Sqlite.Close();
		}
	}

	public class OleDbParameter
	{
		internal string Name;
		internal OleDbType Type;
		public object Value;

		public OleDbParameter(string name, OleDbType type)
		{
			Name = name;
			Type = type;
		}

		/// <summary>
		/// The size argument is dropped here, unlike System.Data.OleDb, where it is kept in the
		/// parameter's Size.
		/// </summary>
		public OleDbParameter(string name, OleDbType type, int size) : this(name, type)
		{
		}

		// 与 OleDb 相同：按参数类型转换值，如时间字符串转为日期、字符串 ID 转为数字
		internal object Converted()
		{
			if (Value == null || Value is DBNull)
				return DBNull.Value;
			switch (Type)
			{
				case OleDbType.BigInt: return Convert.ToInt64(Value);
				case OleDbType.Integer: return Convert.ToInt32(Value);
				case OleDbType.Boolean: return Convert.ToBoolean(Value);
				case OleDbType.Date: return Convert.ToDateTime(Value);
				default: return Convert.ToString(Value);
			}
		}
	}

	public class OleDbParameterCollection
	{
		internal List<OleDbParameter> Items = new List<OleDbParameter>();

		public OleDbParameter Add(OleDbParameter parameter)
		{
			Items.Add(parameter);
			return parameter;
		}

		public OleDbParameter this[string name]
		{
			// A name that was never added gives null in this stub, unlike System.Data.OleDb, which
			// throws IndexOutOfRangeException.
			get { return Items.Find(p => p.Name == name); }
		}
	}

	public class OleDbCommand
	{
		string text;
		OleDbConnection connection;
		OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			text = commandText;
			this.connection = connection;
		}

		public OleDbParameterCollection Parameters
		{
			get { return parameters; }
		}

		// OleDb 的参数按位置绑定：第 i 个 @名称 取第 i 个加入的参数
		internal SqliteCommand ToSqlite()
		{
			int i = 0;
			SqliteCommand cmd = connection.Sqlite.CreateCommand();
			// Each @name in the text is renamed by position and bound to the parameter added at
			// that place; the names themselves are never matched, so a repeated name takes the
			// next parameter.
			cmd.CommandText = Regex.Replace(ToLimit(text), @"@\w+", m => "@p" + i++);
			for (int k = 0; k < i; k++)
				cmd.Parameters.Add(new SqliteParameter("@p" + k, parameters.Items[k].Converted()));
			return cmd;
		}

		// Select Top N ... 改为 Select ... Limit N，Limit 放在该查询（括号内或整句）的末尾
		static string ToLimit(string sql)
		{
			MatchCollection tops = Regex.Matches(sql, @"\bSelect\s+Top\s+(\d+)\s+", RegexOptions.IgnoreCase);
			for (int t = tops.Count - 1; t >= 0; t--)
			{
				Match m = tops[t];
				int end = m.Index + m.Length, depth = 0;
				for (; end < sql.Length; end++)
				{
					if (sql[end] == '(') depth++;
					else if (sql[end] == ')' && depth-- == 0) break;
				}
				sql = sql.Substring(0, end) + " Limit " + m.Groups[1].Value + " " + sql.Substring(end);
				sql = sql.Substring(0, m.Index) + "Select " + sql.Substring(m.Index + m.Length);
			}
			return sql;
		}

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(ToSqlite().ExecuteReader());
		}

		public int ExecuteNonQuery()
		{
			return ToSqlite().ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			return ToSqlite().ExecuteScalar();
		}
	}

	public class OleDbDataReader
	{
		SqliteDataReader reader;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			this.reader = reader;
		}

		public bool Read()
		{
			return reader.Read();
		}

		public void Close()
		{
			reader.Close();
		}

		public object this[int i]
		{
			get { return reader[i]; }
		}
	}

	public class OleDbDataAdapter
	{
		OleDbCommand command;

		public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
		{
			command = new OleDbCommand(selectCommandText, connection);
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			return new SqliteDataAdapter(command.ToSqlite()).Fill(dataSet, srcTable);
		}
	}
}
