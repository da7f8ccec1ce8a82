// Stand-in for Microsoft's Data Access Application Block (SqlHelper), OleDb (Access) form, on System.Data.OleDb.
// Only the members the Access back end calls; written from its callers.
using System.Data;
using System.Data.OleDb;

namespace Microsoft.ApplicationBlocks.Data
{
	public sealed class SqlHelper
	{
		/// <summary>
		/// The connection string every data-access class uses; the caller sets it.
		/// </summary>
		public static string ConnectionString;

		private SqlHelper() { }

		private static OleDbCommand PrepareCommand(OleDbConnection connection, CommandType commandType, string commandText, OleDbParameter[] commandParameters)
		{
			if (connection.State != ConnectionState.Open)
				connection.Open();
			OleDbCommand cmd = new OleDbCommand(commandText, connection);
			cmd.CommandType = commandType;
			if (commandParameters != null)
				cmd.Parameters.AddRange(commandParameters);
			return cmd;
		}

		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params OleDbParameter[] commandParameters)
		{
			using (OleDbConnection cn = new OleDbConnection(connectionString))
			{
				return ExecuteNonQuery(cn, commandType, commandText, commandParameters);
			}
		}

		public static int ExecuteNonQuery(OleDbConnection connection, CommandType commandType, string commandText, params OleDbParameter[] commandParameters)
		{
			OleDbCommand cmd = PrepareCommand(connection, commandType, commandText, commandParameters);
			int rows = cmd.ExecuteNonQuery();
			cmd.Parameters.Clear();
			return rows;
		}

		/// <summary>
		/// Closing the reader closes its connection.
		/// </summary>
		public static OleDbDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params OleDbParameter[] commandParameters)
		{
			OleDbConnection cn = new OleDbConnection(connectionString);
			try
			{
				OleDbCommand cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
				OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				cmd.Parameters.Clear();
				return reader;
			}
			catch
			{
				cn.Close();
				throw;
			}
		}

		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params OleDbParameter[] commandParameters)
		{
			using (OleDbConnection cn = new OleDbConnection(connectionString))
			{
				OleDbCommand cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
				DataSet ds = new DataSet();
				new OleDbDataAdapter(cmd).Fill(ds);
				cmd.Parameters.Clear();
				return ds;
			}
		}
	}
}
