// Stand-in for Microsoft's Data Access Application Block (SqlHelper), MySQL form, on MySql.Data; the work is done in
// SqlHelperCore.cs. Only the members the MySQL back end calls.
using MySql.Data.MySqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
	public sealed class SqlHelper : Microsoft.ApplicationBlocks.Data.SqlHelperCore<MySqlConnection, MySqlParameter, MySqlDataReader, MySqlDataAdapter>
	{
	}
}
