/*
 * Reads and updates the MySQL server_config table, which holds server settings. GetAll returns the
 * whole table, and a read failure shows a message and asks the application to exit. Update writes
 * three settings from a Server_Config onto every row and marks the configuration as modified.
 * CommonGet maps one reader row onto a Server_Config, converting the numeric columns to int.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using RALNEZO.Model;
using RALNEZO.DBInterface;
using RALNEZO.CommLib;

namespace RALNEZO.DBMysql
{
    public class Server_Configs : IServer_Configs
    {
        /// <summary>
        /// Selects all columns and rows; callers of GetAll use only its first result table.
        /// </summary>
        public const string SQL_SERVER_CONFIG_GET = "select * from server_config";
        /// <summary>
        /// Has no WHERE clause, so every row of server_config receives the new values.
        /// </summary>
        public const string SQL_SERVER_CONFIG_UPDATE = "update server_config set iSMCodeTime=?iSMCodeTime, iSMSPort=?iSMSPort, chSMSAddress=?chSMSAddress, cConfigModified=?cConfigModified ";

        #region IServer_Configs 成员

        public DataTable GetAll()
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_SERVER_CONFIG_GET);
            }
            catch (Exception ex)
            {
               
                    MessageBox.Show("操作数据库错误：" + ex.ToString());
                    // Application.Exit returns to this method, so execution carries on and an
                    // empty DataTable is returned.
                    Application.Exit();
                
            }
            // If the query failed, ds is still the empty DataSet created above, so this check
            // falls through and returns the empty table.
            if (ds != null && ds.Tables.Count > 0)
            {
                dt = ds.Tables[0];
            }
            return dt;
        }

        public int Update(Server_Config info)
        {
            int ret = (int)ErrorCode.E_SUCCESS;
            //参数检查
            if (info == null)
            {
                // Unlike the client Delete, a null argument here is reported as an error code
                // instead of success.
                return (int)ErrorCode.E_PARAM_NULL;
            }

            //参数赋值
            MySqlParameter[] parms = new MySqlParameter[]
			    {
				    new MySqlParameter("?iSMCodeTime",MySqlDbType.Int32),	
				    new MySqlParameter("?iSMSPort",MySqlDbType.Int32),	
				    new MySqlParameter("?chSMSAddress",MySqlDbType.VarChar,20),	
				    new MySqlParameter("?cConfigModified",MySqlDbType.VarChar,20)
			    };

            parms[0].Value = info.ISMCodeTime;
            parms[1].Value = info.ISMSPort;
            parms[2].Value = info.ChSMSAddress;
            // cConfigModified is always written as "1", whatever the property on info holds.
            parms[3].Value = "1";

            //修改
            try
            {
                int rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_SERVER_CONFIG_UPDATE, parms);
                // A table with no rows makes the update affect 0 rows, which is returned as
                // E_UPDATE_FAILED.
                if (rows <= 0)
                {
                    ret = (int)ErrorCode.E_UPDATE_FAILED;
                }
                return ret;
            }
            catch
            {
                return (int)ErrorCode.E_DB;
            }
        }

        /// <summary>
        /// Fills info from the reader's current row; the caller must have called Read first.
        /// </summary>
        public void CommonGet(Server_Config info, MySqlDataReader reader)
        {
            //参数检查
            if (info == null)
            {
                info = new Server_Config();
            }
            if (reader == null)
            {
                return;
            }
            //赋值
            try
            {
                info.ChProcName = reader["chProcName"].ToString();
                // Convert.ToInt32 throws on a NULL column value, and the catch below rethrows that
                // error to the caller.
                info.ILogRate = Convert.ToInt32(reader["iLogRate"]);
                info.ILogFileSize = Convert.ToInt32(reader["iLogFileSize"]);
                info.ITcpPort = Convert.ToInt32(reader["iTcpPort"]);
                info.IMaxProc = Convert.ToInt32(reader["iMaxProc"]);
                info.ISMCodeTime = Convert.ToInt32(reader["iSMCodeTime"]);
                info.ISMSPort = Convert.ToInt32(reader["iSMSPort"]);
                info.ChSMSAddress = reader["chSMSAddress"].ToString();
                info.CMonEnable = reader["cMonEnable"].ToString();
                info.IMonPort = Convert.ToInt32(reader["iMonPort"]);
                info.ChMonAddress = reader["chMonAddress"].ToString();
                info.IMaxErrorCounts = Convert.ToInt32(reader["iMaxErrorCounts"]);
                info.INextTokencodeMode = Convert.ToInt32(reader["iNextTokencodeMode"]);
                info.IChallengeLen = Convert.ToInt32(reader["iChallengeLen"]);
                info.ChCheckRule = reader["chCheckRule"].ToString();
                info.CConfigModified = reader["cConfigModified"].ToString();
                info.ChReserved = reader["chReserved"].ToString();

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        #endregion
    }
}
