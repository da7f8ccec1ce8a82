/*
 * Reads and updates the server_config table through SqlHelper. GetAll returns the whole table, and
 * CommonGet copies one reader row into a Server_Config. Update writes the SMS code lifetime, SMS
 * port and SMS address together with a modified flag. Its statement has no WHERE clause, so it
 * writes to every row of the table. Read errors in GetAll end in a message box and an exit
 * request, while Update reports ErrorCode values.
 */
using System;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.Model;
using System.Windows.Forms;
using System.Data.SqlClient;
using RALNEZO.CommLib;

namespace RALNEZO.DBSqlServer
{
    /// <summary>
    /// 服务器配置
    /// 包括端口及地址
    /// </summary>
    public class Server_Configs : RALNEZO.DBInterface.IServer_Configs
    {
        /// <summary>
        /// 读取服务器信息
        /// </summary>
        public const string SQL_SERVER_CONFIG_GET = "select * from server_config";

        /// <summary>
        /// 更新配置
        /// 短信验证码有效期
        /// </summary>
        public const string SQL_SERVER_CONFIG_UPDATE = "update server_config set iSMCodeTime=@iSMCodeTime, "
        + "iSMSPort=@iSMSPort, chSMSAddress=@chSMSAddress, cConfigModified=@cConfigModified ";

        /// <summary>
        /// 读取服务器信息
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetAll()
        {
            //Create DataSet and Table
            DataSet dataSet = new DataSet();
            DataTable instanceTable = new DataTable();

            // On failure a message box is shown and Application.Exit is requested.
            // Application.Exit returns, so execution continues and the empty table created above
            // is returned.
            try
            {
                dataSet = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_SERVER_CONFIG_GET);
            }
            catch (Exception exp)
            {
                MessageBox.Show("操作数据库错误：" + exp.ToString());
                Application.Exit();
            }

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                instanceTable = dataSet.Tables[0];
            }
            return instanceTable;
        }

        /// <summary>
        /// 更新配置参数
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public int Update(Server_Config info)
        {
            int result = (int)ErrorCode.E_SUCCESS;

            // A null config is rejected with E_PARAM_NULL before any database work.
            if (info == null)
            {
                return ((int)ErrorCode.E_PARAM_NULL);
            }

            SqlParameter[] parameters = new SqlParameter[4];
            parameters[0] = new SqlParameter("@iSMCodeTime", SqlDbType.BigInt);
            parameters[0].Value = info.ISMCodeTime;
            parameters[1] = new SqlParameter("@iSMSPort", SqlDbType.BigInt);
            parameters[1].Value = info.ISMSPort;
            parameters[2] = new SqlParameter("@chSMSAddress", SqlDbType.VarChar, 20);
            parameters[2].Value = info.ChSMSAddress;
            parameters[3] = new SqlParameter("@cConfigModified", SqlDbType.VarChar, 20);
            // cConfigModified is set to "1" on every update, whatever info.CConfigModified holds.
            parameters[3].Value = "1";          //设置修改标志 

            try
            {
                // Without a WHERE clause the count equals the number of rows in server_config. It
                // is zero only when the table is empty, and that case is reported as
                // E_UPDATE_FAILED.
                int tmpCount = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_SERVER_CONFIG_UPDATE, parameters);
                if (tmpCount <= 0)
                {
                    result = (int)ErrorCode.E_UPDATE_FAILED;
                }
                return result;
            }
            catch
            {
                return (int)ErrorCode.E_DB;
            }

        }

        /// <summary>
        /// 读取数据库中的值
        /// </summary>
        /// <param name="info"></param>
        /// <param name="reader"></param>
        public void CommonGet(Server_Config info, SqlDataReader reader)
        {
            //处理一个常见的空引用错误
            if (info == null)
            {
                info = new Server_Config();
            }

            if (reader == null)
            {
                return;
            }

            // String columns go through ToString, so NULL becomes an empty string. Numeric columns
            // go through Convert.ToInt32(object), which throws InvalidCastException on DBNull, so
            // each numeric column must be non-NULL for the read to succeed. Any such error is
            // rethrown.
            try
            {
                // CommonGet reads more columns than Update writes: the process name, log, TCP,
                // monitor and rule settings are only read here.
                info.ChProcName = reader["chProcName"].ToString();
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
            catch (Exception exp)
            {
                throw exp;
            }
        }
    }
}
