/*
 * Stores and reads rows of the client_info table through SqlHelper, mapping them to and from
 * Client_Info objects. Insert first calls Get with the same object to see whether its chClientID
 * is already present, and reports the outcome as an ErrorCode value instead of throwing.
 * BatchInsert opens one SqlConnection, hands each list element to that Insert and counts the
 * successes in its ref argument. Get and CommonGet form the read path: Get runs the keyed select
 * and passes the first row to CommonGet, which copies every column into the object. GetAll and
 * Delete stand alone, each using the connection string directly.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.Model;
using System.Windows.Forms;
using System.Data.SqlClient;
using RALNEZO.CommLib;

namespace RALNEZO.DBSqlServer
{
    /// <summary>
    /// 用户信息类的实现
    /// </summary>
    public class Client_Infos : RALNEZO.DBInterface.IClient_Infos
    {
        #region 用户信息类的实现
        /// <summary>
        /// 新增用户信息
        /// </summary>
        protected const string SQL_CLIENT_INFO_INSERT = "insert into client_info(chClientID,chClientName,chMsgCodeKey,cStatusSearch,cUserBind,cUserUnbind,cCheckServiceCode,"
        + "cCheckDualPass,cCheckStaticPass,cCheckDynamicPass,cModifyStaticPass,cModifyTempPass,cEnableTempPass,cDisableTempPass,"
        + "cTokenRecover,cTokenDestroy,cTokenLost,cTokenUnlost,cTokenEnable,cTokenDisable,cTokenUnlock,cTokenSync,cSMUserBind,"
        + "cSMUserUnbind,cGetShortMessageCode,cGetChallengeCode,chReserved) values(@chClientID,@chClientName,@chMsgCodeKey,@cStatusSearch,@cUserBind,@cUserUnbind,@cCheckServiceCode,"
        + "@cCheckDualPass,@cCheckStaticPass,@cCheckDynamicPass,@cModifyStaticPass,@cModifyTempPass,@cEnableTempPass,@cDisableTempPass,"
        + "@cTokenRecover,@cTokenDestroy,@cTokenLost,@cTokenUnlost,@cTokenEnable,@cTokenDisable,@cTokenUnlock,@cTokenSync,@cSMUserBind,"
        + "@cSMUserUnbind,@cGetShortMessageCode,@cGetChallengeCode,@chReserved)";

        /// <summary>
        /// 读取用户信息
        /// </summary>
        protected const string SQL_CLIENT_INFO_GET = "select * from client_info where chClientID=@chClientID";

        /// <summary>
        /// 读取所有客户端信息
        /// </summary>
        protected const string SQL_CLIENT_INFO_GET_ALL = "select * from client_info";

        /// <summary>
        /// 删除用户信息
        /// </summary>
        protected const string SQL_CLIENT_INFO_DELETE = "delete from client_info where chClientID=@chClientID";

        ///  <summary>
        ///批量导入客户端信息
        ///  </summary>
        ///  <param name="client_Infos"></param>
        ///  <returns></returns>
        public void BatchInsert(ArrayList client_Infos, ref int curWriteSum)
        {
            // The count is reset before the null check, so a null list reports zero written rows.
            curWriteSum = 0;
            if (client_Infos == null)
            {
                return;
            }

            try
            {
                // One connection serves the whole batch and is passed to each insert. The
                // existence check inside Insert still goes through Get, which opens its own
                // connection for every element.
                using (SqlConnection cn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();

                    // The foreach casts each ArrayList element to Client_Info. An element of
                    // another type throws InvalidCastException, which ends the loop in the catch
                    // below, with curWriteSum holding the rows written so far.
                    foreach (Client_Info client_Info in client_Infos)
                    {
                        // Only E_SUCCESS counts. Rows are committed one at a time with no
                        // transaction, so a client ID that appears twice in the list is written
                        // once and its second copy returns E_ELEMENT_EXISTED. For example, a list
                        // of three with one repeated ID yields curWriteSum 2 when nothing else
                        // fails.
                        if (Insert(client_Info, cn) == (int)ErrorCode.E_SUCCESS)
                            curWriteSum++;
                    }
                    cn.Close();
                }
            }
            catch (Exception exp)
            {
                // Errors that escape Insert, such as a failure to open the connection, are shown
                // in a message box rather than passed to the caller. curWriteSum keeps whatever
                // count was reached.
                MessageBox.Show("操作数据库错误：" + exp.ToString());
            }

        }


        /// <summary>
        /// 添加一个客户端
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public int Insert(Client_Info info)
        {
            // Passing a null connection makes the shared Insert run its statement on a fresh
            // connection built from SqlHelper.ConnectionString.
            return Insert(info, null);
        }

        /// <summary>
        /// 添加一个客户端
        /// 数据库操作，用于提供带有连接参数的操作
        /// </summary>
        /// <param name="info">用户信息</param>
        /// <param name="cn">数据库连接</param>
        /// <returns></returns>
        protected int Insert(Client_Info info, SqlConnection cn)
        {
            int result = (int)ErrorCode.E_SUCCESS;

            //判断此记录是否存在
            Client_Info instance = null;
            try
            {
                // Get looks up info.ChClientID alone. Any exception it rethrows is turned into
                // E_DB here, so callers receive a code rather than an exception from the lookup.
                instance = Get(info);
            }
            catch
            {
                return (int)ErrorCode.E_DB;
            }
            // A found row means the ID is taken, so nothing is written and E_ELEMENT_EXISTED is
            // returned.
            if (instance != null)
            {
                return (int)ErrorCode.E_ELEMENT_EXISTED;
            }

            // The 27 parameters follow the column order of SQL_CLIENT_INFO_INSERT. Only ChClientID
            // and ChClientName come from info; the message code key and every permission flag are
            // fixed here, so values held in those properties of info are not stored.
            SqlParameter[] parameters = new SqlParameter[27];
            parameters[0] = new SqlParameter("@chClientID", SqlDbType.VarChar, 20);
            parameters[0].Value = info.ChClientID;
            parameters[1] = new SqlParameter("@chClientName", SqlDbType.VarChar, 100);
            parameters[1].Value = info.ChClientName;
            parameters[2] = new SqlParameter("@chMsgCodeKey", SqlDbType.VarChar, 8);
            parameters[2].Value = "20080808";           //默认初始密钥
            // Indices 3 through 25 are the 23 single-character permission flags, each inserted as
            // "1"; CommonGet reads them back as strings.
            parameters[3] = new SqlParameter("@cStatusSearch", SqlDbType.VarChar, 1);
            parameters[3].Value = "1";      //默认为允许状态查询
            parameters[4] = new SqlParameter("@cUserBind", SqlDbType.VarChar, 1);
            parameters[4].Value = "1";      //默认为允许用户绑定
            parameters[5] = new SqlParameter("@cUserUnbind", SqlDbType.VarChar, 1);
            parameters[5].Value = "1";      //默认为允许用户解绑定
            parameters[6] = new SqlParameter("@cCheckServiceCode", SqlDbType.VarChar, 1);
            parameters[6].Value = "1";      //默认为允许校验服务密码
            parameters[7] = new SqlParameter("@cCheckDualPass", SqlDbType.VarChar, 1);
            parameters[7].Value = "1";      //默认为允许校验双令牌
            parameters[8] = new SqlParameter("@cCheckStaticPass", SqlDbType.VarChar, 1);
            parameters[8].Value = "1";      //默认为允许检验静态口令
            parameters[9] = new SqlParameter("@cCheckDynamicPass", SqlDbType.VarChar, 1);
            parameters[9].Value = "1";      //默认为允许检验动态口令
            parameters[10] = new SqlParameter("@cModifyStaticPass", SqlDbType.VarChar, 1);
            parameters[10].Value = "1";     //默认为允许修改静态口令
            parameters[11] = new SqlParameter("@cModifyTempPass", SqlDbType.VarChar, 1);
            parameters[11].Value = "1";     //默认为允许修改临时口令
            parameters[12] = new SqlParameter("@cEnableTempPass", SqlDbType.VarChar, 1);
            parameters[12].Value = "1";     //默认为允许激活临时口令
            parameters[13] = new SqlParameter("@cDisableTempPass", SqlDbType.VarChar, 1);
            parameters[13].Value = "1";     //默认为允许作废临时口令
            parameters[14] = new SqlParameter("@cTokenRecover", SqlDbType.VarChar, 1);
            parameters[14].Value = "1";     //默认为允许token回收
            parameters[15] = new SqlParameter("@cTokenDestroy", SqlDbType.VarChar, 1);
            parameters[15].Value = "1";     //默认为允许token废弃
            parameters[16] = new SqlParameter("@cTokenLost", SqlDbType.VarChar, 1);
            parameters[16].Value = "1";     //默认为允许token挂失
            parameters[17] = new SqlParameter("@cTokenUnlost", SqlDbType.VarChar, 1);
            parameters[17].Value = "1";     //默认为允许token解挂
            parameters[18] = new SqlParameter("@cTokenEnable", SqlDbType.VarChar, 1);
            parameters[18].Value = "1";     //默认为允许token启用
            parameters[19] = new SqlParameter("@cTokenDisable", SqlDbType.VarChar, 1);
            parameters[19].Value = "1";     //默认为允许token禁用
            parameters[20] = new SqlParameter("@cTokenUnlock", SqlDbType.VarChar, 1);
            parameters[20].Value = "1";     //默认为允许token解锁
            parameters[21] = new SqlParameter("@cTokenSync", SqlDbType.VarChar, 1);
            parameters[21].Value = "1";     //默认为允许同步
            parameters[22] = new SqlParameter("@cSMUserBind", SqlDbType.VarChar, 1);
            parameters[22].Value = "1";     //默认为允许短信绑定服务
            parameters[23] = new SqlParameter("@cSMUserUnbind", SqlDbType.VarChar, 1);
            parameters[23].Value = "1";     //默认为允许短信解绑定
            parameters[24] = new SqlParameter("@cGetShortMessageCode", SqlDbType.VarChar, 1);
            parameters[24].Value = "1";     //默认为允许请求动态口令短信服务
            parameters[25] = new SqlParameter("@cGetChallengeCode", SqlDbType.VarChar, 1);
            parameters[25].Value = "1";     //默认为允许取382服务
            parameters[26] = new SqlParameter("@chReserved", SqlDbType.VarChar, 10);
            // chReserved is stored as an empty string rather than NULL.
            parameters[26].Value = "";        // 预留

            try
            {
                int tmpCount = 0; //检查影响的行数是否正确。如果不是，说明数据插入失败。
                // With no connection given, the statement runs through the connection string;
                // otherwise it uses the caller's connection, as BatchInsert does.
                if (cn == null)
                {
                    tmpCount = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_CLIENT_INFO_INSERT, parameters);
                }
                else
                {
                    tmpCount = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_CLIENT_INFO_INSERT, parameters);
                }
                // ExecuteNonQuery returns the affected row count. A count of zero or less is
                // reported as E_UPDATE_FAILED instead of success.
                if (tmpCount <= 0)
                {
                    result = (int)ErrorCode.E_UPDATE_FAILED;
                }
                return result;
            }
            catch
            {
                // Any database exception during the insert, such as a constraint violation,
                // becomes E_DB and the exception itself is discarded.
                return (int)ErrorCode.E_DB;
            }
        }

        /// <summary>
        /// 读取特定客户端信息
        /// </summary>
        /// <param name="client_Info">客户端信息</param>
        /// <returns></returns>
        public Client_Info Get(Client_Info client_Info)
        {
            // A null argument yields null without touching the database.
            if (client_Info == null)
            {
                return null;
            }

            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = new SqlParameter("@chClientID", SqlDbType.VarChar, 20);
            parameters[0].Value = client_Info.ChClientID;

            Client_Info instance = null;
            try
            {
                // Only the first row is read. With no match, instance stays null, which is how
                // Insert detects an absent ID. The using block disposes the reader even when
                // CommonGet throws.
                using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_CLIENT_INFO_GET, parameters))
                {
                    if (reader.Read())
                    {
                        instance = new Client_Info();
                        CommonGet(instance, reader);
                    }
                    reader.Close();
                }

            }
            catch (Exception exp)
            {
                // Errors are not handled here but rethrown to the caller; Insert converts them to
                // E_DB.
                throw exp;
            }

            return instance;
        }

        /// <summary>
        /// 取用户信息
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetAll()
        {
            // The empty DataSet and DataTable are fallbacks. If the query throws, dataSet keeps
            // zero tables and the method returns the empty table.
            DataSet dataSet = new DataSet();
            DataTable instanceTable = new DataTable();
            try
            {
                dataSet = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_CLIENT_INFO_GET_ALL);
            }
            catch (Exception exp)
            {
                MessageBox.Show("操作数据库错误：" + exp.ToString());
                // Application.Exit asks the message loops to close and then returns, so execution
                // continues and the empty table is still returned.
                Application.Exit();
            }

            // Only the first result table is used, the one the single select produces.
            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                instanceTable = dataSet.Tables[0];
            }
            return instanceTable;
        }

        /// <summary>
        /// 删除客户端信息
        /// </summary>
        /// <param name="clientinfo"></param>
        /// <returns></returns>
        public int Delete(Client_Info clientinfo)
        {
            int result = (int)ErrorCode.E_SUCCESS;
            // A null argument is a no-op that reports E_SUCCESS.
            if (clientinfo == null)
            {
                return result;
            }

            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = new SqlParameter("@chClientID", SqlDbType.VarChar, 20);
            parameters[0].Value = clientinfo.ChClientID;
            try
            {
                int tmpCount = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_CLIENT_INFO_DELETE, parameters);
                // No deleted row means no client had that ID, and this is reported as
                // E_UPDATE_FAILED; database errors become E_DB below.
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
        public void CommonGet(Client_Info info, SqlDataReader reader)
        {
            if (info == null)
            {
                info = new Client_Info();
            }
            // A null reader returns with info unchanged.
            if (reader == null)
            {
                return;
            }

            // The reader must already be positioned on a row, as Get does with Read. Each column
            // is fetched by name and converted with ToString, so a NULL column (DBNull) becomes an
            // empty string. A column missing from the result throws IndexOutOfRangeException,
            // which is rethrown.
            try
            {
                info.ChClientID = reader["chClientID"].ToString();
                info.ChClientName = reader["chClientName"].ToString();
                info.ChMsgCodeKey = reader["chMsgCodeKey"].ToString();

                info.CStatusSearch = reader["cStatusSearch"].ToString();
                info.CUserBind = reader["cUserBind"].ToString();
                info.CUserUnbind = reader["cUserUnbind"].ToString();
                info.CCheckServiceCode = reader["cCheckServiceCode"].ToString();
                info.CCheckDualPass = reader["cCheckDualPass"].ToString();
                info.CCheckStaticPass = reader["cCheckStaticPass"].ToString();
                info.CCheckDynamicPass = reader["cCheckDynamicPass"].ToString();
                info.CModifyStaticPass = reader["cModifyStaticPass"].ToString();
                info.CModifyTempPass = reader["cModifyTempPass"].ToString();
                info.CEnableTempPass = reader["cEnableTempPass"].ToString();
                info.CDisableTempPass = reader["cDisableTempPass"].ToString();
                info.CTokenRecover = reader["cTokenRecover"].ToString();
                info.CTokenDestroy = reader["cTokenDestroy"].ToString();
                info.CTokenLost = reader["cTokenLost"].ToString();
                info.CTokenUnlost = reader["cTokenUnlost"].ToString();
                info.CTokenEnable = reader["cTokenEnable"].ToString();
                info.CTokenDisable = reader["cTokenDisable"].ToString();
                info.CTokenUnlock = reader["cTokenUnlock"].ToString();
                info.CTokenSync = reader["cTokenSync"].ToString();
                info.CSMUserBind = reader["cSMUserBind"].ToString();
                info.CSMUserUnbind = reader["cSMUserUnbind"].ToString();
                info.CGetShortMessageCode = reader["cGetShortMessageCode"].ToString();
                info.CGetChallengeCode = reader["cGetChallengeCode"].ToString();
                info.ChReserved = reader["chReserved"].ToString();

            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
        #endregion
    }
}
