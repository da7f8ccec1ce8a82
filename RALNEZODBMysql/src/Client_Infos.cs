/*
 * Reads and writes rows of the MySQL client_info table, one row per client ID. Insert first calls
 * Get to see whether the ID already exists, and adds the row only when it does not. Get and
 * CommonGet turn a result row into a Client_Info. BatchInsert opens one shared connection and
 * sends each list element through the same Insert path, counting successes as it goes. Most
 * methods report outcomes as ErrorCode values cast to int. GetAll and BatchInsert instead show
 * database errors in a MessageBox and return normally.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using RALNEZO.CommLib;
using RALNEZO.Model;
using RALNEZO.DBInterface;
namespace RALNEZO.DBMysql
{
    /// <summary>
    /// Holds no state. Every method takes its connection string from SqlHelper.ConnectionString, or
    /// uses a connection the caller passes in.
    /// </summary>
    public class Client_Infos : IClient_Infos
    {
        #region sql语句

        /// <summary>
        /// Lists 27 columns with matching ?-prefixed MySQL parameter names; the parameter array
        /// built in Insert must declare each of these names.
        /// </summary>
        protected const string SQL_CLIENT_INFO_INSERT = "insert into client_info(chClientID,chClientName,chMsgCodeKey,cStatusSearch,cUserBind,cUserUnbind,cCheckServiceCode,cCheckDualPass,cCheckStaticPass,cCheckDynamicPass,cModifyStaticPass,cModifyTempPass,cEnableTempPass,cDisableTempPass,cTokenRecover,cTokenDestroy,cTokenLost,cTokenUnlost,cTokenEnable,cTokenDisable,cTokenUnlock,cTokenSync,cSMUserBind,cSMUserUnbind,cGetShortMessageCode,cGetChallengeCode,chReserved) values(?chClientID,?chClientName,?chMsgCodeKey,?cStatusSearch,?cUserBind,?cUserUnbind,?cCheckServiceCode,?cCheckDualPass,?cCheckStaticPass,?cCheckDynamicPass,?cModifyStaticPass,?cModifyTempPass,?cEnableTempPass,?cDisableTempPass,?cTokenRecover,?cTokenDestroy,?cTokenLost,?cTokenUnlost,?cTokenEnable,?cTokenDisable,?cTokenUnlock,?cTokenSync,?cSMUserBind,?cSMUserUnbind,?cGetShortMessageCode,?cGetChallengeCode,?chReserved)";
        /// <summary>
        /// Finds a row by client ID only; the other fields of the passed object play no part in the
        /// lookup.
        /// </summary>
        protected const string SQL_CLIENT_INFO_GET = "select * from client_info where chClientID=?chClientID";
        protected const string SQL_CLIENT_INFO_GET_ALL = "select * from client_info";
        /// <summary>
        /// Removes every row whose chClientID equals the given ID.
        /// </summary>
        protected const string SQL_CLIENT_INFO_DELETE = "delete from client_info where chClientID=?chClientID";

        #endregion

        #region IClient_Infos 成员
          /// <summary>
        /// 批量插入客户端信息
        /// </summary>
        /// <param name="client_Infos">被插入的信息记录集</param>
        /// <param name="curWriteSum">输出参数，实际插入的成功数</param>
        public void BatchInsert(ArrayList client_Infos, ref int curWriteSum)
        {
            // Reset first, so the caller sees 0 when the list is null or the connection cannot be
            // opened.
            curWriteSum = 0;
            //健壮性检查
            if (client_Infos == null)
            {
                return;
            }
            
           
            //操作数据库
            try
            {

                // All inserts in the batch share this one connection, but the existence check
                // inside Insert still runs through Get on its own connection.
                using (MySqlConnection connection = new MySqlConnection(SqlHelper.ConnectionString))
                {
                    connection.Open();
                    foreach (Client_Info client_Info in client_Infos)
                    {
                        // Only E_SUCCESS is counted; a duplicate ID or a failed insert is skipped
                        // and the loop moves on. For example, three items where one ID already
                        // exists leave curWriteSum at 2.
                        if (Insert(client_Info, connection) == (int)ErrorCode.E_SUCCESS)
                        {
                            curWriteSum++;
                        }
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                // Reached if opening the connection fails or a list element is not a Client_Info;
                // because curWriteSum is a ref parameter, the count of rows written before the
                // error stays with the caller.
                MessageBox.Show("操作数据库错误：" + ex.ToString());
                return;
            }
           
        }

        public int Insert(Client_Info info)
        {
            // Passing null makes the protected overload run its insert through the connection
            // string, so SqlHelper opens its own connection.
            return Insert(info, null);
        }

        /// <summary>
        /// Returns E_DB if the lookup or the insert throws, E_ELEMENT_EXISTED if the ID is already
        /// stored, E_UPDATE_FAILED if no row was affected, and E_SUCCESS otherwise.
        /// </summary>
        protected int Insert(Client_Info info, MySqlConnection cn)
        {
            int ret = (int)ErrorCode.E_SUCCESS;

            //检查记录是否已经存在
            Client_Info existInfo = null;
            try
            {
                // Get throws on database errors rather than returning an error code, so this catch
                // turns such errors into E_DB.
                existInfo = Get(info);
            }
            catch
            {
                return (int)ErrorCode.E_DB;
            }
            //如果已存在，则返回
            if (existInfo != null)
            {
                return (int)ErrorCode.E_ELEMENT_EXISTED;
            }
            //构造sql语句条件部分参数
            MySqlParameter[] parms = new MySqlParameter[]
                {
                    new MySqlParameter("?chClientID",MySqlDbType.VarChar,20),
                    new MySqlParameter("?chClientName",MySqlDbType.VarChar,100),
                    new MySqlParameter("?chMsgCodeKey",MySqlDbType.VarChar,8),
                    new MySqlParameter("?cStatusSearch",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cUserBind",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cUserUnbind",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cCheckServiceCode",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cCheckDualPass",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cCheckStaticPass",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cCheckDynamicPass",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cModifyStaticPass",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cModifyTempPass",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cEnableTempPass",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cDisableTempPass",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cTokenRecover",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cTokenDestroy",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cTokenLost",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cTokenUnlost",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cTokenEnable",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cTokenDisable",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cTokenUnlock",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cTokenSync",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cSMUserBind",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cSMUserUnbind",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cGetShortMessageCode",MySqlDbType.VarChar,1),
                    new MySqlParameter("?cGetChallengeCode",MySqlDbType.VarChar,1),
                    new MySqlParameter("?chReserved",MySqlDbType.VarChar,10)
                };
            //构造sql语句条件部分值
            parms[0].Value = info.ChClientID;
            // The values below are set by index, so each index must match the position of its
            // parameter name in the array above.
            parms[1].Value = info.ChClientName;
            // chMsgCodeKey is filled from a fixed literal, not from info.ChMsgCodeKey.
            parms[2].Value = "00000000";
            // Indexes 3 to 25 are all set to "1", whatever the matching flag properties on info
            // hold; only the ID and the name come from the caller.
            parms[3].Value = "1";
            parms[4].Value = "1";
            parms[5].Value = "1";
            parms[6].Value= "1";
            parms[7].Value = "1";
            parms[8].Value = "1";
            parms[9].Value = "1";
            parms[10].Value = "1";
            parms[11].Value = "1";
            parms[12].Value = "1";
            parms[13].Value = "1";
            parms[14].Value = "1"; 
            parms[15].Value = "1";
            parms[16].Value = "1";
            parms[17].Value = "1";
            parms[18].Value = "1";
            parms[19].Value = "1";
            parms[20].Value = "1";
            parms[21].Value = "1";
            parms[22].Value = "1";
            parms[23].Value = "1";
            parms[24].Value = "1";
            parms[25].Value = "1";
            // chReserved is also a fixed literal and ignores info.ChReserved.
            parms[26].Value ="";

            //插入
            try
            {
                int rows = 0;
                // A null cn comes from the public Insert; a non-null cn is the open connection
                // that BatchInsert shares.
                if (cn == null)
                {
                    rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_CLIENT_INFO_INSERT, parms);
                }
                else
                {
                    rows = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_CLIENT_INFO_INSERT, parms);
                }
                // A statement that runs without error but affects no row is reported as
                // E_UPDATE_FAILED, not as success.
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
     
        public Client_Info Get(Client_Info client_Info)
        {
            // A null argument gives null, the same result as "not found", so a caller cannot tell
            // the two cases apart.
            if (client_Info == null)
            {
                return null;
            }
            //构造条件参数
            MySqlParameter[] parms = new MySqlParameter[]
			{
				new MySqlParameter("?chClientID",MySqlDbType.VarChar,20)
			};
            // Only the ID is bound; the returned object is filled entirely from the stored row.
            parms[0].Value = client_Info.ChClientID;
            
            //数据库操作
            Client_Info ret = null;
            try
            {
                using (MySqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_CLIENT_INFO_GET, parms))
                {
                    // When several rows match, only the first is mapped; when none match, ret
                    // stays null.
                    if (reader.Read())
                    {
                        ret = new Client_Info();
                        CommonGet(ret, reader);
                    }
                    //释放记录集
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors go back to the caller unchanged; Insert turns them into E_DB.
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// 读取所有客户端信息
        /// </summary>
        /// <returns>返回所有客户端信息，查询失败返回空表</returns>
        public DataTable GetAll()
        {
            // These start empty, so when the query throws and ds keeps its initial empty DataSet,
            // the method still returns an empty DataTable rather than null.
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_CLIENT_INFO_GET_ALL);
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作数据库错误：" + ex.ToString());
            }
            // Only the first table of the result set is returned.
            if (ds != null && ds.Tables.Count > 0)
            {
                dt = ds.Tables[0];
            }
            return dt;
        }
        public int Delete(Client_Info clientinfo)
        {
            int ret = (int)ErrorCode.E_SUCCESS;
            // A null argument counts as success and does not touch the database.
            if (clientinfo == null)
            {
                return ret;
            }
            
            MySqlParameter[] parms = new MySqlParameter[]
			    {
				    new MySqlParameter("?chClientID",MySqlDbType.VarChar,20)
			    };
            parms[0].Value = clientinfo.ChClientID;

            //删除
            try
            {
                int rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_CLIENT_INFO_DELETE, parms);
                // Deleting an ID that is not stored affects 0 rows and so returns E_UPDATE_FAILED.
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
        /// Copies the reader's current row into info column by column, so the caller must already
        /// have called Read. Each named column must exist in the result, or the reader's indexer
        /// throws and the catch below rethrows it.
        /// </summary>
        public void CommonGet(Client_Info info, MySqlDataReader reader)
        {
            //参数检查
            if (info == null)
            {
                // This replaces only the local reference; the caller's variable is not given the
                // new object.
                info = new Client_Info();
            }
            if (reader == null)
            {
                return;
            }
            //赋值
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
            catch (Exception ex)
            {
                throw ex;
            }
            
        }

        #endregion
    }
}
