/*
 * Loads rows of the DB2 engine_info table using SqlHelper's shared connection string. Get turns an
 * engine name into its numeric ID, and GetAll returns the whole table. Both methods log database
 * errors through MyLog instead of throwing them. Callers therefore get a sentinel value (-1 or an
 * empty table) rather than an exception.
 */
using System;
using IBM.Data.DB2;
using RALNEZO.Database.DBData;
using RALNEZO.Model;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;

namespace RALNEZO.DBDB2
{
    public class Engine_infos : IEngine_infos
    {
        #region CONST

        protected const string SQL_ENGINE_INFO_GET_ALL = @"select * from engine_info";
        protected const string SQL_ENGINE_INFO_GET_BY_NAME = @"select iEngineID from engine_info where chEngineName=@chEngineName order by iEngineID";

        #endregion CONST

        #region public
        public int Get(string chEngineName)
        {
            // Stays -1 when no row matches or when the query throws.
            int iEngineID = -1;
            #region sql
            DB2Parameter[] sqlParams = new DB2Parameter[1];
            sqlParams[0] = new DB2Parameter("@chEngineName", DB2Type.VarChar, 50);
            sqlParams[0].Value = chEngineName;
            #endregion

            DataSet dataset = new DataSet();
            try
            {
                dataset = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_ENGINE_INFO_GET_BY_NAME, sqlParams);
            }
            catch (Exception e)
            {
                MyLog.Log("Occured error when get engine_info from DB!" + e.Message);
            }
            // If the query threw, dataset is still the empty DataSet created above and has no
            // tables, so this check fails and -1 is returned.
            if (null != dataset
                    && dataset.Tables.Count > 0
                    && dataset.Tables[0].Rows.Count > 0)
            {
                // The query sorts by iEngineID, so when several rows share a name the smallest ID
                // is returned.
                iEngineID = Convert.ToInt32(dataset.Tables[0].Rows[0]["iEngineID"].ToString());
            }
            return iEngineID;
        }

        /// <summary>
        /// 获取所有的引擎信息
        /// </summary>
        public DataTable GetAll()
        {
            DataSet dataset = new DataSet();
            // Starts as an empty table so callers get zero rows, not null, when the query fails.
            DataTable dataTable=new DataTable();
            try
            {
                dataset = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_ENGINE_INFO_GET_ALL);
                
            }
            catch(Exception e)
            {
                MyLog.Log("Occured error when get all engine_info from DB!" + e.Message);
            }
            if (null != dataset
                && dataset.Tables.Count > 0)
            {
                dataTable = dataset.Tables[0];

            }
            return dataTable;
        }
        #endregion public
    }
}
