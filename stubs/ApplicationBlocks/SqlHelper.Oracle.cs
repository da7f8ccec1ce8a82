// Stand-in for Microsoft's Data Access Application Block (SqlHelper), Oracle form, on System.Data.OracleClient.
// Only the members the Oracle back end calls; written from its callers.
using System.Data;
using System.Data.OracleClient;

namespace Microsoft.ApplicationBlocks.Data.Oracle
{
	public sealed class SqlHelper
	{
		/// <summary>
		/// The connection string every data-access class uses; the caller sets it.
		/// </summary>
		public static string ConnectionString;

		private SqlHelper() { }

		private static OracleCommand PrepareCommand(OracleConnection connection, CommandType commandType, string commandText, OracleParameter[] commandParameters)
		{
			if (connection.State != ConnectionState.Open)
				connection.Open();
			OracleCommand cmd = new OracleCommand(commandText, connection);
			cmd.CommandType = commandType;
			if (commandParameters != null)
				cmd.Parameters.AddRange(commandParameters);
			return cmd;
		}

		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params OracleParameter[] commandParameters)
		{
			using (OracleConnection cn = new OracleConnection(connectionString))
			{
				return ExecuteNonQuery(cn, commandType, commandText, commandParameters);
			}
		}

		public static int ExecuteNonQuery(OracleConnection connection, CommandType commandType, string commandText, params OracleParameter[] commandParameters)
		{
			OracleCommand cmd = PrepareCommand(connection, commandType, commandText, commandParameters);
			int rows = cmd.ExecuteNonQuery();
			cmd.Parameters.Clear();
			return rows;
		}

		/// <summary>
		/// Closing the reader closes its connection.
		/// </summary>
		public static OracleDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params OracleParameter[] commandParameters)
		{
			OracleConnection cn = new OracleConnection(connectionString);
			try
			{
				OracleCommand cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
				OracleDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				cmd.Parameters.Clear();
				return reader;
			}
			catch
			{
				cn.Close();
				throw;
			}
		}

		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params OracleParameter[] commandParameters)
		{
			using (OracleConnection cn = new OracleConnection(connectionString))
			{
				OracleCommand cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
				DataSet ds = new DataSet();
				new OracleDataAdapter(cmd).Fill(ds);
				cmd.Parameters.Clear();
				return ds;
			}
		}
	}
}
