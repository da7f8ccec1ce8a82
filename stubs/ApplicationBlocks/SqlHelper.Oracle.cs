// Stand-in for Microsoft's Data Access Application Block (SqlHelper), Oracle form, on System.Data.OracleClient; the work is done in
// SqlHelperCore.cs. Only the members the Oracle back end calls.
using System.Data.OracleClient;

namespace Microsoft.ApplicationBlocks.Data.Oracle
{
	public sealed class SqlHelper : Microsoft.ApplicationBlocks.Data.SqlHelperCore<OracleConnection, OracleParameter, OracleDataReader, OracleDataAdapter>
	{
	}
}
