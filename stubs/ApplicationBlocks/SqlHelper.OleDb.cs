// Stand-in for Microsoft's Data Access Application Block (SqlHelper), Access (OLE DB) form, on System.Data.OleDb; the work is done in
// SqlHelperCore.cs. Only the members the Access (OLE DB) back end calls.
using System.Data.OleDb;

namespace Microsoft.ApplicationBlocks.Data
{
	public sealed class SqlHelper : Microsoft.ApplicationBlocks.Data.SqlHelperCore<OleDbConnection, OleDbParameter, OleDbDataReader, OleDbDataAdapter>
	{
	}
}
