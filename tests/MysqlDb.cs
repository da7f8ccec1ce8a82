using System;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using RALNEZO.DBMysql;
using Xunit;

namespace RALNEZO.Tests
{
	/// <summary>
	/// The MariaDB tests share one database, so they run one after another.
	/// </summary>
	[CollectionDefinition("mysql", DisableParallelization = true)]
	public class MysqlCollection { }

	/// <summary>
	/// Points the MySQL back end at the test database (RALNEZO_MYSQL, as test.sh sets it) and sets up rows
	/// that the library has no call for.
	/// </summary>
	public static class MysqlDb
	{
		public static void Connect()
		{
			SqlHelper.ConnectionString = Environment.GetEnvironmentVariable("RALNEZO_MYSQL")
				?? "Server=127.0.0.1;Port=3307;Database=ralnezo;Uid=ralnezo;Pwd=ralnezo;SslMode=None";
		}

		public static object Scalar(string sql, params object[] values)
		{
			MySqlParameter[] parms = new MySqlParameter[values.Length];
			for (int i = 0; i < values.Length; i++)
				parms[i] = new MySqlParameter("?p" + i, values[i]);
			return SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, sql, parms).Tables[0].Rows[0][0];
		}

		/// <summary>
		/// Adds a branch and gives back its id.
		/// </summary>
		public static int Branch(string name)
		{
			SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text,
				"insert into branch_info(chBranchName) values(?name)", new MySqlParameter("?name", name));
			return new Branch_Infos().Get(name);
		}
	}
}
