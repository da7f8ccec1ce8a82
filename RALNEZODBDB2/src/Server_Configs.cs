/*
 * Reads and updates the server_config table and copies its columns into a Server_Config model.
 * GetAll loads every row into a DataTable. Update writes the SMS-related fields and marks the
 * configuration as modified. CommonGet maps the reader's current row onto the model's properties.
 * GetAll handles a database error with a message box and an application exit, while Update reports
 * failures as ErrorCode values.
 */
using System;
using IBM.Data.DB2;
using RALNEZO.Model;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using System.Windows.Forms;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;

namespace RALNEZO.DBDB2
{
    public class Server_Configs : IServer_Configs
    {
        #region CONST

        public const string SQL_SERVER_CONFIG_GET = @"select * from server_config";
        /// <summary>
        /// The statement has no WHERE clause, so it rewrites these columns on every row of
        /// server_config.
        /// </summary>
        public const string SQL_SERVER_CONFIG_UPDATE = @"update server_config set iSMCodeTime=@iSMCodeTime, iSMSPort=@iSMSPort, chSMSAddress=@chSMSAddress, cConfigModified=@cConfigModified ";

        #endregion CONST

        public DataTable GetAll()
        {
            DataSet dataset = new DataSet();
            // Starts as an empty table, so the method returns zero rows rather than null when the
            // query fails.
            DataTable dataTable = new DataTable();
            try
            {
                dataset = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_SERVER_CONFIG_GET);
            }
            catch (Exception e)
            {
                MessageBox.Show("操作数据库错误：" + e.ToString());
                // Application.Exit only asks the message loops to close and then returns, so
                // execution continues to the check below and the empty table is returned.
                Application.Exit();
            }
            if (null != dataset
                && dataset.Tables.Count > 0)
            {
                dataTable = dataset.Tables[0];


            }
            return dataTable;
        }

        /// <summary>
        /// Returns E_PARAM_NULL for a null argument and E_SUCCESS when at least one row changed.
        /// Returns E_UPDATE_FAILED when no row was affected, for example on an empty table, and
        /// E_DB when the command throws.
        /// </summary>
        public int Update(Server_Config info)
        {
            int iError = (int)ErrorCode.E_SUCCESS;
            if (null == info)
            {
                return (int)ErrorCode.E_PARAM_NULL;
            }

            DB2Parameter[] sqlParams = new DB2Parameter[4];
            sqlParams[0] = new DB2Parameter("@iSMCodeTime", DB2Type.BigInt);
            sqlParams[0].Value = info.ISMCodeTime;
            sqlParams[1] = new DB2Parameter("@iSMSPort", DB2Type.BigInt);
            sqlParams[1].Value = info.ISMSPort;
            sqlParams[2] = new DB2Parameter("@chSMSAddress", DB2Type.VarChar, 20);
            sqlParams[2].Value = info.ChSMSAddress;
            sqlParams[3] = new DB2Parameter("@cConfigModified", DB2Type.VarChar, 20);
            // Every successful update stores "1" in cConfigModified, marking the stored
            // configuration as changed.
            sqlParams[3].Value = "1";

            try
            {
                int iResult = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_SERVER_CONFIG_UPDATE, sqlParams);
                // ExecuteNonQuery returns the number of affected rows, and the update touches all
                // rows, so any count above zero counts as success.
                if (iResult <= 0)
                {
                    iError = (int)ErrorCode.E_UPDATE_FAILED;
                }
                return iError;
            }
            catch
            {
                return (int)ErrorCode.E_DB;
            }

        }

        /// <summary>
        /// Copies the reader's current row into info. The reader must already be positioned with
        /// Read, because this method never advances it.
        /// </summary>
        public void CommonGet(Server_Config info, DB2DataReader reader)
        {
            if (null == info)
            {
                info = new Server_Config();
            }
            if (null == reader)
            {
                return;
            }
            try
            {

                info.ChProcName = reader["chProcName"].ToString();
                // Convert.ToInt32 on a DBNull column throws InvalidCastException, which reaches
                // the caller through the rethrow below.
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
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
