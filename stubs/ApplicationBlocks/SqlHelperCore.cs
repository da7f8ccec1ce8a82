// Stand-in for Microsoft's Data Access Application Block (SqlHelper): the provider-neutral work, compiled into
// each back end beside its SqlHelper.<provider>.cs, which names the client library's types.
// Only the members the back ends call, written from their callers.
using System.Data;

namespace Microsoft.ApplicationBlocks.Data
{
	public abstract class SqlHelperCore<TConnection, TParameter, TReader, TAdapter>
		where TConnection : IDbConnection, new()
		where TParameter : IDataParameter
		where TReader : IDataReader
		where TAdapter : IDbDataAdapter, new()
	{
		/// <summary>
		/// The connection string every data-access class uses; the caller sets it.
		/// </summary>
		public static string ConnectionString;

		private static TConnection Connect(string connectionString)
		{
			TConnection cn = new TConnection();
			cn.ConnectionString = connectionString;
			return cn;
		}

		private static IDbCommand PrepareCommand(TConnection connection, CommandType commandType, string commandText, TParameter[] commandParameters)
		{
			if (connection.State != ConnectionState.Open)
				connection.Open();
			IDbCommand cmd = connection.CreateCommand();
			cmd.CommandType = commandType;
			cmd.CommandText = commandText;
			if (commandParameters != null)
			{
				foreach (TParameter p in commandParameters)
					cmd.Parameters.Add(p);
			}
			return cmd;
		}

		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			using (TConnection cn = Connect(connectionString))
			{
				return ExecuteNonQuery(cn, commandType, commandText, commandParameters);
			}
		}

		public static int ExecuteNonQuery(TConnection connection, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			IDbCommand cmd = PrepareCommand(connection, commandType, commandText, commandParameters);
			int rows = cmd.ExecuteNonQuery();
			cmd.Parameters.Clear();
			return rows;
		}

		/// <summary>
		/// Closing the reader closes its connection.
		/// </summary>
		public static TReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			TConnection cn = Connect(connectionString);
			try
			{
				IDbCommand cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
				TReader reader = (TReader)cmd.ExecuteReader(CommandBehavior.CloseConnection);
				cmd.Parameters.Clear();
				return reader;
			}
			catch
			{
				cn.Close();
				throw;
			}
		}

		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			using (TConnection cn = Connect(connectionString))
			{
				TAdapter adapter = new TAdapter();
				adapter.SelectCommand = PrepareCommand(cn, commandType, commandText, commandParameters);
				DataSet ds = new DataSet();
				adapter.Fill(ds);
				adapter.SelectCommand.Parameters.Clear();
				return ds;
			}
		}
	}
}
