/*
 * Stores and reads client_info rows in Oracle through SqlHelper with parameterized statements, and
 * returns ErrorCode values as ints for writes. BatchInsert opens one connection and runs the
 * two-argument Insert for each entry. Insert first calls Get, which opens its own connection, to
 * refuse a chClientID that already exists. It then executes the insert on the given connection or,
 * when that is null, on a fresh one from SqlHelper.ConnectionString. Get maps the matching row
 * through CommonGet, and GetAll and Delete each use a connection of their own. BatchInsert and
 * GetAll show database exceptions in a message box instead of passing them to the caller.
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
	/// Client_Info 的摘要说明。
	/// </summary>
	public class  Client_Infos : IClient_Infos
	{
        #region interface IClient_Infos 成员

        /// <summary>
        /// Opens one connection for the whole batch and passes it to each Insert so the inserts
        /// share it. curWriteSum counts the records Insert wrote (code 0), so 103 (already exists)
        /// and 101 (database error) records are not counted.
        /// </summary>
        public void BatchInsert(System.Collections.ArrayList client_Infos, ref int curWriteSum)
        {
            // The count is reset before the null check, so a null list reports zero records
            // written.
            curWriteSum = 0;
            if (client_Infos == null)
            {
                return;
            }
            try
            {
                using (OracleConnection cn = new OracleConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();
                    // Each element is cast to Client_Info; an element of another type, or a null
                    // entry (Insert reads its ID outside any try), throws into the catch below and
                    // ends the batch, and curWriteSum keeps the count reached so far.
                    foreach (Client_Info info in client_Infos)
                    {
                        // Example: five entries of which two already exist give 3, because each
                        // duplicate returns 103 and is skipped while the loop goes on.
                        if (Insert(info, cn) == (int)ErrorCode.E_SUCCESS)
                            curWriteSum++;
                    }
                    // Leaving the using block disposes the connection even when an exception skips
                    // this Close.
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the caller learns of the failure only through
                // a lower curWriteSum.
                MessageBox.Show("操作数据库错误：" + ex.ToString());
            }
        }

        public int Insert(Client_Info info)
        {
            // Passing a null connection makes Insert run the statement on its own connection,
            // built from SqlHelper.ConnectionString.
            return Insert(info, null);
        }
        #endregion

        #region  服务标识信息表(Client_Info) 操作方法

		/********************添加记录SQL语句*******************/
		
		protected const string SQL_CLIENT_INFO_INSERT="insert into client_info"+
			"(chClientID,chClientName,chMsgCodeKey,cStatusSearch,cUserBind,cUserUnbind,cCheckServiceCode,cCheckDualPass,cCheckStaticPass,cCheckDynamicPass,cModifyStaticPass,cModifyTempPass,cEnableTempPass,cDisableTempPass,cTokenRecover,cTokenDestroy,cTokenLost,cTokenUnlost,cTokenEnable,cTokenDisable,cTokenUnlock,cTokenSync,cSMUserBind,cSMUserUnbind,cGetShortMessageCode,cGetChallengeCode,chReserved) "+
			"values(:chClientID,:chClientName,:chMsgCodeKey,:cStatusSearch,:cUserBind,:cUserUnbind,:cCheckServiceCode,:cCheckDualPass,:cCheckStaticPass,:cCheckDynamicPass,:cModifyStaticPass,:cModifyTempPass,:cEnableTempPass,:cDisableTempPass,:cTokenRecover,:cTokenDestroy,:cTokenLost,:cTokenUnlost,:cTokenEnable,:cTokenDisable,:cTokenUnlock,:cTokenSync,:cSMUserBind,:cSMUserUnbind,:cGetShortMessageCode,:cGetChallengeCode,:chReserved)";

		/********************记录查找SQL语句*******************/

		protected const string SQL_CLIENT_INFO_GET = "select * from client_info where chClientID=:chClientID";

		/*******************获取所有记录SQL语句*****************/

		protected const string SQL_CLIENT_INFO_GET_ALL = "select * from client_info";

		/*******************删除记录SQL语句*******************/

		protected const string SQL_CLIENT_INFO_DELETE = "delete from client_info where chClientID=:chClientID";


		/// <summary>
        /// 添加一条服务标识信息表(Client_Info)信息记录，返回错误代码
		/// </summary>
		/// <param name="info">Client_Info实体</param>
		/// <returns>错误代码</returns>
		protected int Insert(Client_Info info ,OracleConnection cn)
		{
			// The result stays success unless the insert throws or affects no row.
			int result=(int)ErrorCode.E_SUCCESS;

			// The existence check goes through Get, which always opens its own connection and
			// never uses cn. The check therefore runs apart from the batch connection; its
			// database error is returned as 101.
			Client_Info client_info = null;
			try
			{
				client_info = Get(info);
			}
			catch
			{
				return (int)ErrorCode.E_DB; // 操作数据库失败
			}
			// A row with the same chClientID ends the call here, before any parameter is built.
			if( client_info != null)
			{
				return (int)ErrorCode.E_ELEMENT_EXISTED; // 记录已经存在
			}

            // The names and order must match the 27 placeholders in SQL_CLIENT_INFO_INSERT,
            // because the assignments below address the parameters by index.
            OracleParameter[] parameterValues =
            {
                new OracleParameter("chClientID", OracleType.NVarChar,20),
                new OracleParameter("chClientName", OracleType.NVarChar ,100),
                new OracleParameter("chMsgCodeKey", OracleType.NVarChar ,8),
                new OracleParameter("cStatusSearch", OracleType.NVarChar ,1),
                new OracleParameter("cUserBind", OracleType.NVarChar ,1),
                new OracleParameter("cUserUnbind", OracleType.NVarChar ,1),
                new OracleParameter("cCheckServiceCode", OracleType.NVarChar ,1),
                new OracleParameter("cCheckDualPass", OracleType.NVarChar ,1),
                new OracleParameter("cCheckStaticPass", OracleType.NVarChar ,1),
                new OracleParameter("cCheckDynamicPass", OracleType.NVarChar ,1),
                new OracleParameter("cModifyStaticPass", OracleType.NVarChar ,1),
                new OracleParameter("cModifyTempPass", OracleType.NVarChar ,1),
                new OracleParameter("cEnableTempPass", OracleType.NVarChar ,1),
                new OracleParameter("cDisableTempPass", OracleType.NVarChar ,1),
                new OracleParameter("cTokenRecover", OracleType.NVarChar ,1),
                new OracleParameter("cTokenDestroy", OracleType.NVarChar ,1),
                new OracleParameter("cTokenLost", OracleType.NVarChar ,1),
                new OracleParameter("cTokenUnlost", OracleType.NVarChar ,1),
                new OracleParameter("cTokenEnable", OracleType.NVarChar ,1),
                new OracleParameter("cTokenDisable", OracleType.NVarChar ,1),
                new OracleParameter("cTokenUnlock", OracleType.NVarChar ,1),
                new OracleParameter("cTokenSync", OracleType.NVarChar ,1),
                new OracleParameter("cSMUserBind", OracleType.NVarChar ,1),
                new OracleParameter("cSMUserUnbind", OracleType.NVarChar ,1),
                new OracleParameter("cGetShortMessageCode", OracleType.NVarChar ,1),
                new OracleParameter("cGetChallengeCode", OracleType.NVarChar ,1),
                new OracleParameter("chReserved", OracleType.NVarChar ,10)
            };
            // Only the ID and the name come from info; every other property of info is ignored on
            // insert.
            parameterValues[0].Value = info.ChClientID;
            parameterValues[1].Value = info.ChClientName;
            // Every new row gets this same fixed key, whatever info.ChMsgCodeKey holds.
            parameterValues[2].Value = "20080808";
            // Indices 3 through 25 set every permission flag to "1", so each inserted client
            // starts with all operations allowed.
            parameterValues[3].Value = "1";
            parameterValues[4].Value = "1";
            parameterValues[5].Value = "1";
            parameterValues[6].Value = "1";
            parameterValues[7].Value = "1";
            parameterValues[8].Value = "1";
            parameterValues[9].Value = "1";
            parameterValues[10].Value = "1";
            parameterValues[11].Value = "1";
            parameterValues[12].Value = "1";
            parameterValues[13].Value = "1";
            parameterValues[14].Value = "1";
            parameterValues[15].Value = "1";
            parameterValues[16].Value = "1";
            parameterValues[17].Value = "1";
            parameterValues[18].Value = "1";
            parameterValues[19].Value = "1";
            parameterValues[20].Value = "1";
            parameterValues[21].Value = "1";
            parameterValues[22].Value = "1";
            parameterValues[23].Value = "1";
            parameterValues[24].Value = "1";
            parameterValues[25].Value = "1";
            parameterValues[26].Value = "";

            try
            {
                int rows = 0;
                // A null cn means a single insert; otherwise the batch connection that BatchInsert
                // opened is reused.
                if (cn == null)
                {
                    rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_CLIENT_INFO_INSERT,parameterValues);
                }
                else
                {
                    
                    rows = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_CLIENT_INFO_INSERT, parameterValues);
                }
				// An insert that raises no error but reports zero rows is returned as an update
				// failure, not as success.
				if(rows <=0)
				{
					result = (int)ErrorCode.E_UPDATE_FAILED; // 记录添加失败（数据表发生变化）
				}
			}
			catch
			{
				// Every exception maps to the same code, so the caller cannot tell the causes
				// apart.
				result = (int)ErrorCode.E_DB; // 操作数据库失败（可能意外发生，原因不明）
			}
			
			return result;
		}
		
		/// <summary>
        /// 获取一个服务标识信息表(Client_Info)实体
		/// </summary>
        /// <param name="client_Info">Client_Info实体</param>
        /// <returns> Client_Info实体</returns>
        public Client_Info Get(Client_Info client_Info)
		{
			// A null argument gives the same result as an ID that is not found.
			if(client_Info == null)
			{
				return null;
			}

			OracleParameter[] oraclePara =new OracleParameter[]{
					new OracleParameter("chClientID", OracleType.NVarChar , 20)
			};

			// Only ChClientID is used for the lookup; the other fields of the argument do not
			// matter.
			oraclePara[0].Value = client_Info.ChClientID;

			Client_Info info = null;
			try
			{
				using(OracleDataReader reader=SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_CLIENT_INFO_GET,oraclePara))
				{  
					// Only the first row is read; the query filters on chClientID, so any further
					// row would be ignored.
					if(reader.Read())
					{
                        // A new instance is filled, and the argument passed in is left unchanged.
                        info = new Client_Info();
						CommonGet(info , reader);
					}
					reader.Close();
				}
			}
			catch(Exception ex)
			{
				// Rethrowing here resets the stack trace; Insert turns the exception into 101.
				throw ex;
			}
			
			// The method returns null when no row matches.
			return info;
		}
				
		/// <summary>
        /// 获取所有服务标识信息表(Client_Info)实体
		/// </summary>
        /// <returns> Client_Info列表</returns>
        public DataTable GetAll()
        {
            // Because ds starts as an empty DataSet, an exception leaves it with zero tables and
            // the method returns this empty DataTable rather than null.
            DataSet ds = new DataSet();
            DataTable dataTable = new DataTable();
			try
			{
				ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_CLIENT_INFO_GET_ALL);
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作数据库错误：" + ex.ToString());
                // Application.Exit only requests shutdown and returns, so execution continues and
                // the empty table is still returned.
                Application.Exit();
            }
            if (ds != null && ds.Tables.Count >0)
			{
				dataTable = ds.Tables[0];
			}
			return dataTable;
		}


		/// <summary>
        /// 删除一个服务标识信息表(Client_Info)实体
		/// </summary>
        /// <param name="clientinfo">Client_Info实体</param>
		/// <returns>错误代码</returns>
        public int Delete(Client_Info clientinfo)
		{
			int result = (int)ErrorCode.E_SUCCESS;

			// A null argument returns success without touching the database.
			if(clientinfo == null)
			{
				return result;
			}
			
			OracleParameter[] oraclePara =new OracleParameter[]{
					new OracleParameter("chClientID", OracleType.NVarChar,20)
			};               
			oraclePara[0].Value = clientinfo.ChClientID;

			try
			{
				int rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_CLIENT_INFO_DELETE, oraclePara);
				// If no row has this ID, the method returns an update failure, so deleting a
				// missing client is distinguishable from a real deletion.
				if(rows <=0)
				{
					result = (int)ErrorCode.E_UPDATE_FAILED; 
				}
			}
			catch
			{
				result = (int)ErrorCode.E_DB;
			}
			return result;
		}


        /// <summary>
        /// Copies the current reader row into info by column name; the reader must already be
        /// positioned on a row, as Get ensures by calling Read first.
        /// </summary>
        public void CommonGet(Client_Info info, OracleDataReader reader)
        {
            if (info == null)
            {
                info = new Client_Info();
            }
            if (reader == null)
            {
                return;
            }
            try
            {
                // ToString turns a DBNull column into an empty string, so null columns read back
                // as "" rather than null; an unknown column name throws and is rethrown below.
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
