/*
 * Reads the engine_info table through SqlHelper, either whole as a DataTable or as the ID of an
 * engine looked up by its name. Errors in either query are logged with MyLog and not rethrown, so
 * callers see -1 or an empty table instead of an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.Model;
using RALNEZO.CommLib;

namespace RALNEZO.DBSqlServer
{
    /// <summary>
    /// 版本信息实现类
    /// </summary>
    public class Engine_infos : RALNEZO.DBInterface.IEngine_infos
    {
        #region 版本信息实现

        /// <summary>
        /// 读取版本信息
        /// </summary>
        protected const string SQL_ENGINE_INFO_GET_ALL = "select * from engine_info";
        /// <summary>
        /// 按名称来查询
        /// </summary>
        protected const string SQL_ENGINE_INFO_GET_BY_NAME = "select iEngineID from engine_info where chEngineName=@chEngineName order by iEngineID";

        /// <summary>
        /// 根据版本名查询版本编号
        /// </summary>
        /// <param name="chEngineName"></param>
        /// <returns></returns>
        public int Get(string chEngineName)
        {
            // -1 is the result both for an unknown name and for a failed query, so callers cannot
            // tell the two apart by the value.
            int iRetValue = -1;
            SqlParameter[] tmpParameters = new SqlParameter[1];

            tmpParameters[0] = new SqlParameter("@chEngineName", SqlDbType.VarChar, 50);
            tmpParameters[0].Value = chEngineName;

            DataSet tmpDataSet = new DataSet();
            try
            {
                tmpDataSet = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_ENGINE_INFO_GET_BY_NAME, tmpParameters);
            }
            catch (Exception e)
            {
                MyLog.Log("Occured error when get engine_info from DB!" + e.Message);
            }
            if (tmpDataSet != null && tmpDataSet.Tables.Count > 0 && tmpDataSet.Tables[0].Rows.Count > 0)
            {
                // Several rows may share a name. ORDER BY iEngineID puts the smallest ID in row 0,
                // so IDs 5 and 2 under one name return 2.
                iRetValue = Convert.ToInt32((tmpDataSet.Tables[0].Rows[0])["iEngineID"].ToString());
            }
            return iRetValue;
        }


        /// <summary>
        /// 取版本信息
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetAll()
        {
            DataSet dataSet = new DataSet();
            DataTable instanceTable = new DataTable();
            try
            {
                dataSet = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_ENGINE_INFO_GET_ALL);
            }
            catch (Exception exp)
            {
                MyLog.Log("Occured error when get all engine_info from DB!" + exp.Message);
            }

            // If the query failed, dataSet is still the empty instance created above and an empty
            // table is returned.
            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                instanceTable = dataSet.Tables[0];
            }
            return instanceTable;
        }

        #endregion
    }
}
