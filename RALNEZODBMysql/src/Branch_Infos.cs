/*
 * Reads the branch_info table through SqlHelper. Get looks up a branch ID by branch name, and
 * GetAll returns the whole table. Both methods log database errors instead of rethrowing them,
 * then fall through to their default result: -1 from Get, and an empty DataTable from GetAll.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.Model;


namespace RALNEZO.DBMysql
{
	/// <summary>
	/// Branch_Info。用于数据库操作。
	/// </summary>
	public class Branch_Infos : RALNEZO.DBInterface.IBranch_Infos
	{
        //获取全表记录
        protected const string SQL_BRANCH_INFO_GET_ALL = "select * from branch_info";
        //更具分行名称获取一条记录
        protected const string SQL_BRANCH_INFO_GET_BY_NAME = "select iBranchID from branch_info where chBranchName=?chBranchName order by iBranchID";
        /// <param name="chBranchName"></param>
        /// <returns></returns>
        public int Get(string chBranchName)
        {
            // Stays -1 when the name matches no row or when the query throws.
            int iBranchID = -1;
            MySqlParameter[] parms = {
                                        new MySqlParameter("?chBranchName", MySqlDbType.VarString, 50)
                                     };
            parms[0].Value = chBranchName;
            // After an exception this empty DataSet is kept, so Tables.Count is 0 and the check
            // below skips reading.
            DataSet ds = new DataSet();
            try
            {
                ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_BRANCH_INFO_GET_BY_NAME, parms);
            }
            catch (Exception ex)
            {
                RALNEZO.CommLib.MyLog.Log("Occured error when get branch_Info from DB!" + ex.Message);
            }
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The query orders by iBranchID, so if several rows share a name, the smallest ID
                // is returned.
                iBranchID = Convert.ToInt32(ds.Tables[0].Rows[0]["iBranchID"].ToString());
            }
            return iBranchID;
        }

        /// <returns></returns>
        public DataTable GetAll()
        {
            DataSet ds = new DataSet();
            // Returned as is when the query fails, so callers get an empty table rather than null.
            DataTable dt = new DataTable();
            try
            {
                ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_BRANCH_INFO_GET_ALL);
            }
            catch (Exception ex)
            {
                RALNEZO.CommLib.MyLog.Log("Occured error when get all branch_Info from DB!" + ex.Message);
            }
            if (ds != null && ds.Tables.Count > 0)
            {
                dt = ds.Tables[0];
            }
            return dt;
        }
	}
}
