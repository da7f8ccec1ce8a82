// Stand-in for Microsoft's Data Access Application Block (SqlHelper), DB2 form, on IBM.Data.DB2; the work is done in
// SqlHelperCore.cs. Only the members the DB2 back end calls.
using IBM.Data.DB2;

namespace Microsoft.ApplicationBlocks.Data
{
	public sealed class SqlHelper : Microsoft.ApplicationBlocks.Data.SqlHelperCore<DB2Connection, DB2Parameter, DB2DataReader, DB2DataAdapter>
	{
	}
}
