/*
 * Looks up a branch ID by name in branch_info through the Oracle SqlHelper. It gives -1 when
 * nothing matches or the query fails, and the error is only logged.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using Microsoft.ApplicationBlocks.Data.Oracle;
using RALNEZO.CommLib;

namespace RALNEZO.DBOracle
{
	/// <summary>
	/// Branch_Infos: 此对象访问表branch_info。
	/// </summary>
	public class Branch_Infos
	{
		#region consts
		/// <summary>
		/// :chBranchName is an Oracle bind variable, and the parameter below is named without the
		/// colon.
		/// </summary>
		protected const string SQL_BRANCH_INFO_GET_BY_NAME = 
			"select iBranchID from branch_info where chBranchName=:chBranchName order by iBranchID";
		#endregion

		/// <summary>
		/// Returns the branch ID for a name, or -1 when none matches or the query fails.
		/// </summary>
		public int Get(string chBranchName)
		{
			int branchID = -1;
			OracleParameter[] parm = new OracleParameter[1];
			parm[0] = new OracleParameter("chBranchName", OracleType.VarChar, 50);
			parm[0].Value = chBranchName;

			// When the query throws, ds is still this empty DataSet, so the table check fails and
			// -1 comes back.
			DataSet ds = new DataSet();
			try
			{
				ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_BRANCH_INFO_GET_BY_NAME, parm);
			}
			catch (Exception E)
			{
				MyLog.Log("Occured error when get branch_info from DB!"+E.Message);
			}
			if ( ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
			{
				branchID = Convert.ToInt32(ds.Tables[0].Rows[0]["iBranchID"].ToString());
			}
			return branchID;
		}
	}
}
