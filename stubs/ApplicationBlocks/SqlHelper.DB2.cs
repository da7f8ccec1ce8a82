// Stand-in for Microsoft's Data Access Application Block (SqlHelper), DB2 form, on IBM.Data.DB2.
// Only the members the DB2 back end calls; written from its callers.
using System.Data;
using IBM.Data.DB2;

namespace Microsoft.ApplicationBlocks.Data
{
	public sealed class SqlHelper
	{
		/// <summary>
		/// The connection string every data-access class uses; the caller sets it.
		/// </summary>
		public static string ConnectionString;

		private SqlHelper() { }

		private static DB2Command PrepareCommand(DB2Connection connection, CommandType commandType, string commandText, DB2Parameter[] commandParameters)
		{
			if (connection.State != ConnectionState.Open)
				connection.Open();
			DB2Command cmd = new DB2Command(commandText, connection);
			cmd.CommandType = commandType;
			if (commandParameters != null)
				cmd.Parameters.AddRange(commandParameters);
			return cmd;
		}

		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params DB2Parameter[] commandParameters)
		{
			using (DB2Connection cn = new DB2Connection(connectionString))
			{
				return ExecuteNonQuery(cn, commandType, commandText, commandParameters);
			}
		}

		public static int ExecuteNonQuery(DB2Connection connection, CommandType commandType, string commandText, params DB2Parameter[] commandParameters)
		{
			DB2Command cmd = PrepareCommand(connection, commandType, commandText, commandParameters);
			int rows = cmd.ExecuteNonQuery();
			cmd.Parameters.Clear();
			return rows;
		}

		/// <summary>
		/// Closing the reader closes its connection.
		/// </summary>
		public static DB2DataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params DB2Parameter[] commandParameters)
		{
			DB2Connection cn = new DB2Connection(connectionString);
			try
			{
				DB2Command cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
				DB2DataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				cmd.Parameters.Clear();
				return reader;
			}
			catch
			{
				cn.Close();
				throw;
			}
		}

		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params DB2Parameter[] commandParameters)
		{
			using (DB2Connection cn = new DB2Connection(connectionString))
			{
				DB2Command cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
				DataSet ds = new DataSet();
				new DB2DataAdapter(cmd).Fill(ds);
				cmd.Parameters.Clear();
				return ds;
			}
		}
	}
}
