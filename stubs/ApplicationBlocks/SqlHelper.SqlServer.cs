// Stand-in for Microsoft's Data Access Application Block (SqlHelper), SQL Server form, on System.Data.SqlClient.
// Only the members the SQL Server back end calls; written from its callers.
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
	public sealed class SqlHelper
	{
		/// <summary>
		/// The connection string every data-access class uses; the caller sets it.
		/// </summary>
		public static string ConnectionString;

		private SqlHelper() { }

		private static SqlCommand PrepareCommand(SqlConnection connection, CommandType commandType, string commandText, SqlParameter[] commandParameters)
		{
			if (connection.State != ConnectionState.Open)
				connection.Open();
			SqlCommand cmd = new SqlCommand(commandText, connection);
			cmd.CommandType = commandType;
			if (commandParameters != null)
				cmd.Parameters.AddRange(commandParameters);
			return cmd;
		}

		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (SqlConnection cn = new SqlConnection(connectionString))
			{
				return ExecuteNonQuery(cn, commandType, commandText, commandParameters);
			}
		}

		public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			SqlCommand cmd = PrepareCommand(connection, commandType, commandText, commandParameters);
			int rows = cmd.ExecuteNonQuery();
			cmd.Parameters.Clear();
			return rows;
		}

		/// <summary>
		/// Closing the reader closes its connection.
		/// </summary>
		public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			SqlConnection cn = new SqlConnection(connectionString);
			try
			{
				SqlCommand cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
				SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				cmd.Parameters.Clear();
				return reader;
			}
			catch
			{
				cn.Close();
				throw;
			}
		}

		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (SqlConnection cn = new SqlConnection(connectionString))
			{
				SqlCommand cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
				DataSet ds = new DataSet();
				new SqlDataAdapter(cmd).Fill(ds);
				cmd.Parameters.Clear();
				return ds;
			}
		}
	}
}
