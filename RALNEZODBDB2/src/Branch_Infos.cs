/*
 * Looks up rows in the branch_info table through SqlHelper on the DB2 connection string. Get turns
 * a branch name into its ID and GetAll returns the whole table. Both log database errors with
 * MyLog instead of throwing, and fall back to a default result.
 */
using System;

using System.Data;
using Microsoft.ApplicationBlocks.Data;
using IBM.Data.DB2;
using RALNEZO.CommLib;

namespace RALNEZO.DBDB2
{
    /// <summary>
    /// 提供数据库操作branch_info接口
    /// 应用级解决方案（SqlHelper）
    /// 数据操作Branch_Infos接口函数。
    /// </summary>
    public class Branch_Infos : DBInterface.IBranch_Infos
    {
        protected const string SQL_BRANCH_INFO_GET_ALL = "select * from branch_info";
        /// <summary>
        /// Because of the ordering by iBranchID, Get reads the lowest ID when several rows share
        /// the same name.
        /// </summary>
        protected const string SQL_BRANCH_INFO_GET_BY_NAME = "select iBranchID from branch_info where chBranchName=@chBranchName order by iBranchID";
        
        //根据分行名称得到分行ID
        public int Get(string chBranchName)
        {
            // Stays -1 when the query fails or no row matches, which is why DC_Tokens only writes
            // distribution rows for an ID above 0.
            int iBranchID = -1;
            DB2Parameter[] paras = new DB2Parameter[1];
            paras[0] = new DB2Parameter("@chBranchName", DB2Type.Char, 50);
            paras[0].Value = chBranchName;

            DataSet dataSet = new DataSet();
            try
            {
                dataSet = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, Branch_Infos.SQL_BRANCH_INFO_GET_BY_NAME, paras);
            }
            catch (Exception e)
            {
                MyLog.Log("Occured error when get branch_Info from DB!" + e.Message);
            }
            if (dataSet != null)
            {
                if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    iBranchID = Convert.ToInt32((dataSet.Tables[0].Rows[0]["iBranchID"]).ToString());
                 
                }
            }
            return iBranchID;
        }

        //得到所有的分行信息
        public DataTable GetAll()
        {
            DataSet dataSet = new DataSet();
            // If the query throws, this empty table with no columns is returned, so callers get a
            // table rather than null.
            DataTable dataTable = new DataTable();
            try
            {
                dataSet = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, Branch_Infos.SQL_BRANCH_INFO_GET_ALL);
            }
            catch (Exception e)
            {
                MyLog.Log("Occured error when get all branch_Info from DB!" + e.Message);
            }
            if (dataSet != null)
            {
                if (dataSet.Tables.Count > 0)
                {
                    dataTable = dataSet.Tables[0];

                }
            }
            return dataTable;
        }

    }
}
