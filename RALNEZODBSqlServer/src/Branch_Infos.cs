/*
 * Looks up branch records in the branch_info table through SqlHelper, using its shared connection
 * string. Both queries log any database exception and return a fallback value instead of throwing,
 * so callers see a failure only as -1 or as an empty table.
 */
using System;
using RALNEZO.DBInterface;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using RALNEZO.CommLib;

namespace RALNEZO.DBSqlServer
{
    public class Branch_Infos : IBranch_Infos
    {
        protected const string SQL_BRANCH_INFO_GET_ALL = "select * from branch_info";
        /// <summary>
        /// Ordering by iBranchID means that when several rows share a name, the lowest ID wins,
        /// because Get reads only the first row.
        /// </summary>
        protected const string SQL_BRANCH_INFO_GET_BY_NAME = "select iBranchID from branch_info where chBranchName=@chBranchName order by iBranchID";

        #region IBranch_Infos 成员

        /// <summary>
        /// Returns -1 when the name matches no row or the query throws; the token import code
        /// treats any value not above zero as no branch.
        /// </summary>
        public int Get(string chBranchName)
        {
            int ibranch_id = -1;
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@chBranchName", SqlDbType.NVarChar, 50);
            param[0].Value = chBranchName;
            DataSet ds = new DataSet();
            try
            {
                ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_BRANCH_INFO_GET_BY_NAME, param);
            }
            catch (Exception e)
            {
                MyLog.Log("Occured error when get branch_Info from DB!" + e.Message);
            }

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                ibranch_id = Convert.ToInt32(ds.Tables[0].Rows[0]["iBranchID"].ToString());
            }

            return ibranch_id;

        }

        public DataTable GetAll()
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_BRANCH_INFO_GET_ALL);
            }
            catch (Exception e)
            {
                MyLog.Log("Occured error when get all branch_Info from DB!" + e.Message);
            }

            // On failure dt stays the new empty DataTable, so callers never receive null.
            if (ds != null && ds.Tables.Count > 0)
            {
                dt = ds.Tables[0];
            }
            return dt;
        }


        #endregion
    }
}
