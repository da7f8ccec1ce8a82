/*
 * Stores, looks up and deletes client permission records in the client_info table through
 * SqlHelper and OleDb parameter arrays. Insert first calls Get to see whether the client ID
 * already exists, and only then writes a row in which every permission flag is switched on.
 * BatchInsert opens one shared connection and hands it to Insert for each item. CommonGet copies
 * the columns of the current reader row into a Client_Info, and Get uses it after a lookup.
 * Failures come back in one of three ways: ErrorCode values from Insert and Delete, an exception
 * rethrown from Get, or a message box from BatchInsert and GetAll.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using Microsoft.ApplicationBlocks.Data;
using System.Data;
using System.Windows.Forms;

using RALNEZO.CommLib;
using RALNEZO.DBInterface;
using RALNEZO.Model;
namespace RALNEZO.DBAccess
{
	/// <summary>
	/// 描述：用于扩充客户端信息（主要是权限），备用
	/// </summary>
	public class Client_Infos:IClient_Infos
	{
		#region SQL语句定义

		#region 插入
		/// <summary>
		/// The column list and the @ placeholder list follow the same order, and Insert fills its
		/// parameter array in that order too, so a column added here needs a matching placeholder
		/// and a parameter at the same position.
		/// </summary>
		protected const string SQL_CLIENT_INFO_INSERT
			= "insert into client_info"
			+ "("
			+ "chClientID"
			+ ",chClientName"
			+ ",chMsgCodeKey"

			+ ",cStatusSearch"
			+ ",cUserBind"
			+ ",cUserUnbind"

			+ ",cCheckServiceCode"
			+ ",cCheckDualPass"
			+ ",cCheckStaticPass"
			+ ",cCheckDynamicPass"
			+ ",cModifyStaticPass"
			+ ",cModifyTempPass"
			+ ",cEnableTempPass"
			+ ",cDisableTempPass"

			+ ",cTokenRecover"
			+ ",cTokenDestroy"
			+ ",cTokenLost"
			+ ",cTokenUnlost"
			+ ",cTokenEnable"
			+ ",cTokenDisable"
			+ ",cTokenUnlock"
			+ ",cTokenSync"

			+ ",cSMUserBind"
			+ ",cSMUserUnbind"

			+ ",cGetShortMessageCode"
			+ ",cGetChallengeCode"

			+ ",chReserved"
			+ ")"
			+ " values"
			+ "("
			+"@chClientID"
			+",@chClientName"
			+",@chMsgCodeKey"
			
			+",@cStatusSearch"
			+",@cUserBind"
			+",@cUserUnbind"

			+",@cCheckServiceCode"
			+",@cCheckDualPass"
			+",@cCheckStaticPass"
			+",@cCheckDynamicPass"
			+",@cModifyStaticPass"
			+",@cModifyTempPass"
			+",@cEnableTempPass"
			+",@cDisableTempPass"

			+",@cTokenRecover"
			+",@cTokenDestroy"
			+",@cTokenLost"
			+",@cTokenUnlost"
			+",@cTokenEnable"
			+",@cTokenDisable"
			+",@cTokenUnlock"
			+",@cTokenSync"

			+",@cSMUserBind"
			+",@cSMUserUnbind"

			+",@cGetShortMessageCode"
			+",@cGetChallengeCode"

			+",@chReserved"			
			+ ")";
		#endregion


		#region 查询


		/// <summary>
		/// Reads every column, and CommonGet then picks them out by name, so any column it names
		/// must exist in the table.
		/// </summary>
		protected const string SQL_CLIENT_INFO_GET
			= "select * from client_info "
			+ "where chClientID=@chClientID";

		protected const string SQL_CLIENT_INFO_GET_ALL
			= "select * from client_info";
		#endregion


		#region 删除
		protected const string SQL_CLIENT_INFO_DELETE
			= "delete from client_info "
			+ "where chClientID=@chClientID";
		#endregion
		#endregion


		#region 增加
		/// <summary>
		///批量添加客户端信息（用USBKey激活时添加）
		/// </summary>
		/// <param name="client_Infos"></param>
		/// <param name="curWriteSum"></param>
		public void BatchInsert(ArrayList client_Infos,ref int curWriteSum)
		{
			// The counter is reset before the null check, so a null list reports 0 written.
			curWriteSum = 0;
			if(client_Infos==null)
			{
				return;
			}
			try
			{
				// One connection serves the whole batch, and each Insert runs its insert on it
				// instead of opening a connection of its own.
				using(OleDbConnection cn
						  =new OleDbConnection(SqlHelper.ConnectionString))
				{
					cn.Open();
					// Insert reports duplicates and failures as codes: curWriteSum counts the rows written.
					foreach(Client_Info client_Info in client_Infos)
					{
						// Worked example: with three items, one of whose IDs is already stored,
						// Insert returns E_ELEMENT_EXISTED for that one and curWriteSum ends at 2.
						if(this.Insert(client_Info,cn)==(int)ErrorCode.E_SUCCESS)
							curWriteSum++;
					}
					cn.Close();
				}
			}
			catch(Exception ex)
			{
				// Only failures outside Insert land here, such as opening the connection, because
				// Insert turns its own errors into codes. Rows inserted before the failure stay
				// written.
				MessageBox.Show("操作数据库错误："+ex.ToString());
			}
		}
		/// <summary>
		/// 添加单个客户端基本信息：使用USBKey激活新合作伙伴
		/// </summary>
		public int Insert(Client_Info info)
		{
			// A null connection makes the insert open its own connection from
			// SqlHelper.ConnectionString.
			return this.Insert(info,null);
		}

		protected int Insert(Client_Info info,OleDbConnection cn)
		{
			//返回的结果
			int returnValue = (int)ErrorCode.E_SUCCESS;
			Client_Info client_Info=null;
			try
			{
				// The existence check runs through Get on a separate connection, even during a
				// batch. Get rethrows database errors, and this catch turns them into E_DB.
				client_Info=this.Get(info);
			}
			catch
			{
				return (int)ErrorCode.E_DB;
			}
			// A matching client ID blocks the insert, so an existing row is never overwritten.
			if(client_Info!=null)
			{
                return (int)ErrorCode.E_ELEMENT_EXISTED;
			}
			//加入参数
			OleDbParameter[] oParams ={
				new OleDbParameter("@chClientID",OleDbType.VarChar,20),
				new OleDbParameter("@chClientName",OleDbType.VarChar,100),
				new OleDbParameter("@chMsgCodeKey",OleDbType.VarChar,8),

				new OleDbParameter("@cStatusSearch",OleDbType.VarChar,1),
				new OleDbParameter("@cUserBind",OleDbType.VarChar,1),
				new OleDbParameter("@cUserUnbind",OleDbType.VarChar,1),

				new OleDbParameter("@cCheckServiceCode",OleDbType.VarChar,1),
				new OleDbParameter("@cCheckDualPass",OleDbType.VarChar,1),
				new OleDbParameter("@cCheckStaticPass",OleDbType.VarChar,1),
				new OleDbParameter("@cCheckDynamicPass",OleDbType.VarChar,1),
				new OleDbParameter("@cModifyStaticPass",OleDbType.VarChar,1),
				new OleDbParameter("@cModifyTempPass",OleDbType.VarChar,1),
				new OleDbParameter("@cEnableTempPass",OleDbType.VarChar,1),
				new OleDbParameter("@cDisableTempPass",OleDbType.VarChar,1),

				new OleDbParameter("@cTokenRecover",OleDbType.VarChar,1),
				new OleDbParameter("@cTokenDestroy",OleDbType.VarChar,1),
				new OleDbParameter("@cTokenLost",OleDbType.VarChar,1),
				new OleDbParameter("@cTokenUnlost",OleDbType.VarChar,1),
				new OleDbParameter("@cTokenEnable",OleDbType.VarChar,1),
				new OleDbParameter("@cTokenDisable",OleDbType.VarChar,1),
				new OleDbParameter("@cTokenUnlock",OleDbType.VarChar,1),
				new OleDbParameter("@cTokenSync",OleDbType.VarChar,1),

				new OleDbParameter("@cSMUserBind",OleDbType.VarChar,1),
				new OleDbParameter("@cSMUserUnbind",OleDbType.VarChar,1),

				new OleDbParameter("@cGetShortMessageCode",OleDbType.VarChar,1),
				new OleDbParameter("@cGetChallengeCode",OleDbType.VarChar,1),

				new OleDbParameter("@chReserved",OleDbType.VarChar,10)
										   };

			// Only the ID and the name come from the caller. Every other value is fixed here, so
			// the permissions already on info are ignored when inserting.
			oParams[0].Value = info.ChClientID;
			oParams[1].Value = info.ChClientName;
			oParams[2].Value ="00000000";	//指定初始密钥
			// Indices 3 through 25 are the 23 permission flags, and each one is stored as "1".
			oParams[3].Value ="1";			//客户端默认权限
			oParams[4].Value ="1";
			oParams[5].Value ="1";
			oParams[6].Value ="1";
			oParams[7].Value ="1";
			oParams[8].Value ="1";
			oParams[9].Value ="1";
			oParams[10].Value ="1";
			oParams[11].Value ="1";
			oParams[12].Value ="1";
			oParams[13].Value ="1";
			oParams[14].Value ="1";
			oParams[15].Value ="1";
			oParams[16].Value ="1";
			oParams[17].Value ="1";
			oParams[18].Value ="1";
			oParams[19].Value ="1";
			oParams[20].Value ="1";
			oParams[21].Value ="1";
			oParams[22].Value ="1";
			oParams[23].Value ="1";
			oParams[24].Value ="1";
			oParams[25].Value ="1";


			oParams[26].Value ="";		//保留位

			try
			{
				int result;
				if (cn==null)
				{
					result= SqlHelper.ExecuteNonQuery(
						SqlHelper.ConnectionString,
						CommandType.Text, SQL_CLIENT_INFO_INSERT, oParams);

				}
				else
				{
					 result= SqlHelper.ExecuteNonQuery(
						cn,
						CommandType.Text, SQL_CLIENT_INFO_INSERT, oParams);
				}
				
				// A statement that ran but affected no row is reported as E_UPDATE_FAILED, not as
				// success.
				if (result < 1)
				    returnValue = (int)ErrorCode.E_UPDATE_FAILED;
				return returnValue;
				}
			catch
			{
                return (int)ErrorCode.E_DB;
			}
		}		

		#endregion

		#region 获取
		/// <summary>
		/// Returns null for a null argument or when no row matches. Only the first matching row is
		/// read, and database errors are rethrown to the caller.
		/// </summary>
		public Client_Info Get(Client_Info client_Info)
		{
			if(client_Info==null)
			{
				return null;
			}
			OleDbParameter[] oParams
				={
					 new OleDbParameter("@chClientID",OleDbType.VarChar,20)
				};
			oParams[0].Value = client_Info.ChClientID;
			Client_Info info=null;
			try
			{
				using(OleDbDataReader reader=SqlHelper.ExecuteReader(
							SqlHelper.ConnectionString,
							CommandType.Text, SQL_CLIENT_INFO_GET, oParams))
				{
					// info is created only when a row exists, so the null result tells the caller
					// "not found".
					if(reader.Read())
					{
						info=new Client_Info();
						this.CommonGet(info,reader);
					}
					reader.Close();
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return info;
		}

		/// <summary>
		/// 获取所有客户端信息：用于初始化应用程序
		/// </summary>
		/// <returns></returns>
		public DataTable GetAll()
		{			
			// Both start empty. If the query throws, the method still returns an empty DataTable
			// with no rows.
			DataSet ds=new DataSet ();
			DataTable dt=new DataTable ();
			try
			{
				ds=SqlHelper.ExecuteDataset(
						SqlHelper.ConnectionString,
						CommandType.Text,
						SQL_CLIENT_INFO_GET_ALL);
            }
            catch(System.Exception ex)
            {
                MessageBox.Show("操作数据库错误："+ex.ToString());
                // Application.Exit asks the application to close and then returns, so execution
                // carries on to the return below.
                Application.Exit();
            }
			// The table is taken only when the query actually produced one, which guards against a
			// null or table-less DataSet.
			if(ds !=null && ds.Tables.Count>0)
				dt=ds.Tables[0];
			return dt;
		}
		#endregion

		#region 删除
		/// <summary>
		/// 删除客户端信息（用USBKey还原用户端标志时添加）
		/// </summary>
		public int Delete(Client_Info clientinfo)
		{
			int returnValue=(int)ErrorCode.E_SUCCESS;
			// A null argument counts as success and never touches the database.
			if(clientinfo == null)
			{
				return returnValue;
			}
			//加入参数
			OleDbParameter[] oParams={
										 new OleDbParameter("@chClientID",OleDbType.VarChar,20)							   
									 };
			oParams[0].Value = clientinfo.ChClientID;
			try
			{
				int result=SqlHelper.ExecuteNonQuery(
					SqlHelper.ConnectionString,
					CommandType.Text, SQL_CLIENT_INFO_DELETE, oParams);
				// Zero affected rows means no row had that client ID, and this is reported as
				// E_UPDATE_FAILED.
				if (result < 1)
					returnValue = (int)ErrorCode.E_UPDATE_FAILED;
			   return returnValue;
			}
			catch
            {
                return (int)ErrorCode.E_DB;
            }
		}
		#endregion

		#region 公共函数
		/// <summary>
		/// Expects a reader already positioned on a row by Read. Fields are filled on the object
		/// passed in, so callers such as Get create the instance first.
		/// </summary>
		public void CommonGet(Client_Info info,OleDbDataReader reader)
		{
			if(info ==null)
			{
				info= new Client_Info();
			}
			// With a null reader, info is left unchanged.
			if(reader==null)
			{
				return;
			}
			try
			{
				// Every column is converted with ToString, so a database NULL becomes an empty
				// string instead of null. A missing column name throws, and the exception is
				// rethrown below.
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
			catch(Exception ex)
			{
				throw ex;
			}
		}

		#endregion
	}
}
