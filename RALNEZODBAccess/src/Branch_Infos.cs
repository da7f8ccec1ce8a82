/*
 * Looks up a branch's ID by name in branch_info through the OLE DB SqlHelper on the shared
 * connection string. It returns -1 when no row matches or the query throws, and such failures go
 * only to the log.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.CommLib;

namespace RALNEZO.DBAccess
{
    /// <summary>
    /// Branch_Infos：访问表branch_info。
    /// </summary>
    public class Branch_Infos
    {
        /// <summary>
        /// Ordering by iBranchID means the lowest ID is the one returned when several rows share a
        /// name, since only Rows[0] is read.
        /// </summary>
        protected const string SQL_BRANCH_INFO_GET_BY_NAME = "select iBranchID from branch_info where chBranchName=@chBranchName order by iBranchID";

        #region public functions

        /// <summary>
        /// 根据分行名称取得分行ID，没有找到或查询失败时返回-1
        /// </summary>
        public int Get(string chBranchName)
        {
            int nBranchID = -1;
            OleDbParameter[] parameters = {
                                              new OleDbParameter("@chBranchName", OleDbType.VarChar, 50)
                                          };
            parameters[0].Value = chBranchName;

            DataSet ds = new DataSet();
            try
            {
                // If this throws, ds stays the empty DataSet made above, which has no tables, so
                // the check below fails and -1 is returned.
                ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_BRANCH_INFO_GET_BY_NAME, parameters);
            }
            catch (Exception ex)
            {
                MyLog.Log("Occured error when get branch_info from DB!" + ex.Message);
            }
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                nBranchID = Convert.ToInt32(ds.Tables[0].Rows[0]["iBranchID"].ToString());
            }
            return nBranchID;
        }

        #endregion
    }
}
