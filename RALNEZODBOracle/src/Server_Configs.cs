/*
 * Reads and updates the server_config settings table through SqlHelper. GetAll returns the whole
 * table as a DataTable. Update writes the SMS code time, SMS port and SMS address from a
 * Server_Config and sets cConfigModified to "1". CommonGet copies one reader row into a
 * Server_Config. Update returns ErrorCode values as ints, while GetAll shows database errors in a
 * message box and requests application exit.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using Microsoft.ApplicationBlocks.Data.Oracle;
using System.Windows.Forms;

using RALNEZO.CommLib;
using RALNEZO.Model;
using RALNEZO.DBInterface;

namespace RALNEZO.DBOracle
{
	/// <summary>
	/// Server_Configs 的摘要说明。
	/// </summary>
	public class Server_Configs : IServer_Configs
	{
        #region  服务器配置信息表(server_config) 操作方法

        #region  获取一个服务器配置信息表(server_config)实体

		/********************记录查找SQL语句*******************/
		
		public const string SQL_SERVER_CONFIG_GET = "select * from server_config";

		#endregion

        #region  更新记录

		/********************记录更新SQL语句*******************/

		public const string SQL_SERVER_CONFIG_UPDATE = "update server_config set "
		    + "iSMCodeTime=:iSMCodeTime, iSMSPort=:iSMSPort, chSMSAddress=:chSMSAddress, cConfigModified=:cConfigModified ";

		/// <summary>
        /// 更新一条服务器配置信息表(server_config)信息记录
		/// </summary>
        /// <param name="info">server_config实体</param>
        public int Update(Server_Config info)
		{
            int result = (int)ErrorCode.E_SUCCESS;

            if (info == null)
            {
                // A null entity returns its own code without any database access.
                return (int)ErrorCode.E_PARAM_NULL;
            }

            // The order must match the placeholders in SQL_CLIENT_INFO_UPDATE because the values
            // below are set by index.
            OracleParameter[] parameterValues =
            {
                new OracleParameter("iSMCodeTime", OracleType.Int32),
                new OracleParameter("iSMSPort", OracleType.Int32),
                new OracleParameter("chSMSAddress", OracleType.NVarChar, 20),
                new OracleParameter("cConfigModified", OracleType.NVarChar ,20)
            };
            
            parameterValues[0].Value = info.ISMCodeTime;
            parameterValues[1].Value = info.ISMSPort;
            parameterValues[2].Value = info.ChSMSAddress;
            parameterValues[3].Value = "1"; //cConfigModified:0未发送配置到服务端，1标记为已经修改，已经发送配置到服务端

            try
            {
                // The statement has no WHERE clause, so it writes every row of server_config, and
                // rows counts all of them.
                int rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_SERVER_CONFIG_UPDATE,  parameterValues);
                // An empty server_config table gives zero rows and therefore this failure code.
                if (rows <= 0)
                {
                    result = (int)ErrorCode.E_UPDATE_FAILED; // 记录更新失败（数据表发生变化）
                }
			}
			catch
			{
                result = (int)ErrorCode.E_DB; // 未知的原因导致操作数据库失败
			}
            return result;
		}

		#endregion
		
        #region 获取所有记录实体

        public  DataTable GetAll()
        {
            DataSet ds = new DataSet();
            DataTable dataTable =new DataTable();
			try
			{
				// Because ds starts as an empty DataSet, a failed query leaves zero tables and the
				// method returns the empty DataTable; Application.Exit does not stop this method.
				ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_SERVER_CONFIG_GET);
           }
			catch(Exception ex)
			{
                MessageBox.Show("操作数据库错误：" + ex.ToString());
                Application.Exit();
			}
            if (ds != null && ds.Tables.Count > 0)
            {
                // Only the first result table is returned.
                dataTable = ds.Tables[0];
            }

            return dataTable;
        }
		#endregion

		#endregion

        /// <summary>
        /// 从阅读器中获取字段变量
        /// </summary>
        public void CommonGet(Server_Config info, OracleDataReader reader)
        {
            if (info == null)
            {
                info = new Server_Config();
            }
            if (reader == null)
            {
                return;
            }
            try
            {
                info.ChProcName = reader["chProcName"].ToString();
                // Convert.ToInt32 throws on a DBNull value, so a null in any integer column makes
                // the call fail, while string columns read null as "".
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

                // Any read or conversion error goes back to the caller.
                throw ex;
            }
        }
	}
}
