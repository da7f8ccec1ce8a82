// Stand-in for Microsoft's Data Access Application Block (SqlHelper), MySQL form, on MySql.Data.
// Only the members the MySQL back end calls; written from its callers.
using System.Data;
using MySql.Data.MySqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
	public sealed class SqlHelper
	{
		/// <summary>
		/// The connection string every data-access class uses; the caller sets it.
		/// </summary>
		public static string ConnectionString;

		private SqlHelper() { }

		private static MySqlCommand PrepareCommand(MySqlConnection connection, CommandType commandType, string commandText, MySqlParameter[] commandParameters)
		{
			if (connection.State != ConnectionState.Open)
				connection.Open();
			MySqlCommand cmd = new MySqlCommand(commandText, connection);
			cmd.CommandType = commandType;
			if (commandParameters != null)
				cmd.Parameters.AddRange(commandParameters);
			return cmd;
		}

		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
		{
			using (MySqlConnection cn = new MySqlConnection(connectionString))
			{
				return ExecuteNonQuery(cn, commandType, commandText, commandParameters);
			}
		}

		public static int ExecuteNonQuery(MySqlConnection connection, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
		{
			MySqlCommand cmd = PrepareCommand(connection, commandType, commandText, commandParameters);
			int rows = cmd.ExecuteNonQuery();
			cmd.Parameters.Clear();
			return rows;
		}

		/// <summary>
		/// Closing the reader closes its connection.
		/// </summary>
		public static MySqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
		{
			MySqlConnection cn = new MySqlConnection(connectionString);
			try
			{
				MySqlCommand cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
				MySqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				cmd.Parameters.Clear();
				return reader;
			}
			catch
			{
				cn.Close();
				throw;
			}
		}

		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
		{
			using (MySqlConnection cn = new MySqlConnection(connectionString))
			{
				MySqlCommand cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
				DataSet ds = new DataSet();
				new MySqlDataAdapter(cmd).Fill(ds);
				cmd.Parameters.Clear();
				return ds;
			}
		}
	}
}
