/*
 * Reads the engine_info table through SqlHelper using the shared connection string. Get maps an
 * engine name to a single ID, and GetAll returns the whole table. Both methods log database errors
 * and fall back to a default value instead of throwing.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.Data.Oracle;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;
using RALNEZO.Model;

namespace RALNEZO.DBOracle
{
	/// <summary>
	/// Engine_infos: 此对象访问表engine_info。
	/// </summary>
	public class Engine_infos : IEngine_infos
	{
		#region consts
		protected const string SQL_ENGINE_INFO_GET_ALL = 
			"select * from engine_info";
		
		protected const string SQL_ENGINE_INFO_GET_BY_NAME = 
			"select iEngineID from engine_info where chEngineName=:chEngineName order by iEngineID";
		#endregion

		#region IEngine_infos methods implement.
		public int Get(string chEngineName)
		{
			// -1 is returned when the query throws or finds no row with that name.
			int engineID = -1;
			OracleParameter[] parm = new OracleParameter[1];
			parm[0] = new OracleParameter("chEngineName", OracleType.VarChar, 50);
			parm[0].Value = chEngineName;

			DataSet ds = new DataSet();
			
			try
			{
				ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_ENGINE_INFO_GET_BY_NAME, parm);
			}
			catch (Exception E)
			{
				MyLog.Log("Occured error when get engine_info from DB!"+E.Message);
			}
			// When ExecuteDataset throws, ds keeps the empty DataSet created above, so
			// Tables.Count is 0 and -1 comes back. If several rows share the name, the ascending
			// order makes the smallest iEngineID win.
			if ( ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
			{
				engineID = Convert.ToInt32(ds.Tables[0].Rows[0]["iEngineID"].ToString());
			}
			return engineID;
		}

		public DataTable GetAll()
		{
			DataSet ds = new DataSet();
			DataTable dt = new DataTable();
			try
			{
				ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_ENGINE_INFO_GET_ALL);
			}
			catch (Exception E)
			{
				MyLog.Log("Occured error when get all engine_info from DB!"+E.Message);
			}
			// On a failed query the empty DataTable created above is returned, so callers get a
			// table with no rows rather than null.
			if ( ds != null && ds.Tables.Count > 0 )
			{
				dt = ds.Tables[0];
			}
			return dt;
		}
		#endregion
	}
}
