// Stand-in for Microsoft's Data Access Application Block (SqlHelper), SQL Server form, on System.Data.SqlClient; the work is done in
// SqlHelperCore.cs. Only the members the SQL Server back end calls.
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
	public sealed class SqlHelper : Microsoft.ApplicationBlocks.Data.SqlHelperCore<SqlConnection, SqlParameter, SqlDataReader, SqlDataAdapter>
	{
	}
}
