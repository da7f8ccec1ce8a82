/*
 * Reads and writes rows of the DB2 client_info table through SqlHelper, one row per Client_Info
 * entity keyed by ChClientID. Insert first calls Get to look up the ID and stops if a row already
 * exists; otherwise it writes only the entity's ID and name, filling every other column with fixed
 * values. BatchInsert opens one connection and calls Insert once per entity, counting successes in
 * the caller's variable. Get turns its single result row into an entity through CommonGet. Insert
 * and Delete report failures as ErrorCode values, Get and CommonGet let exceptions propagate, and
 * BatchInsert and GetAll show them in a message box.
 */
using System;
using System.Data;
using System.Collections;
using IBM.Data.DB2;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.CommLib;
using RALNEZO.Database.DBData;
using RALNEZO.DBInterface;
using RALNEZO.Model;
using System.Windows.Forms;

namespace RALNEZO.DBDB2
{
	public class Client_Infos:IClient_Infos
	{
		/// <summary>
		/// Each of the 27 placeholders needs a matching entry in the parameter array built by
		/// Insert, so adding a column means changing both.
		/// </summary>
		protected const string SQL_CLIENT_INFO_INSERT="insert into client_info(chClientID,chClientName,chMsgCodeKey,cStatusSearch,cUserBind,cUserUnbind,cCheckServiceCode,cCheckDualPass,cCheckStaticPass,cCheckDynamicPass,cModifyStaticPass,cModifyTempPass,cEnableTempPass,cDisableTempPass,cTokenRecover,cTokenDestroy,cTokenLost,cTokenUnlost,cTokenEnable,cTokenDisable,cTokenUnlock,cTokenSync,cSMUserBind,cSMUserUnbind,cGetShortMessageCode,cGetChallengeCode,chReserved) values(@chClientID,@chClientName,@chMsgCodeKey,@cStatusSearch,@cUserBind,@cUserUnbind,@cCheckServiceCode,@cCheckDualPass,@cCheckStaticPass,@cCheckDynamicPass,@cModifyStaticPass,@cModifyTempPass,@cEnableTempPass,@cDisableTempPass,@cTokenRecover,@cTokenDestroy,@cTokenLost,@cTokenUnlost,@cTokenEnable,@cTokenDisable,@cTokenUnlock,@cTokenSync,@cSMUserBind,@cSMUserUnbind,@cGetShortMessageCode,@cGetChallengeCode,@chReserved)";
		/// <summary>
		/// CommonGet reads columns by name, so column order here does not matter, but every column
		/// name it reads must exist in the table.
		/// </summary>
		protected const string SQL_CLIENT_INFO_GET="select * from client_info where chClientID=@chClientID";
		protected const string SQL_CLIENT_INFO_GET_ALL="select * from client_info";
		protected const string SQL_CLIENT_INFO_DELETE="delete from client_info where chClientID=@chClientID";
		#region 方法
		/// <summary>
		/// 批量插入数据
		/// </summary>
		/// <param name="client_Infos">待插入数据</param>
		/// <param name="curWriteSum">成功插入的记录数</param>
		public void BatchInsert(ArrayList client_Infos,ref  int curWriteSum)
		{
			// The count is reset before the null check, so a null list leaves the caller with 0.
			curWriteSum=0;
			if(client_Infos==null)
			{
				return;
			}
			try
			{
				// One connection is opened for the whole batch and passed to each Insert, so each
				// insert statement reuses it rather than opening its own.
				using(DB2Connection cn=new DB2Connection(SqlHelper.ConnectionString))
				{
					cn.Open();
					// The counter advances only for records written, not those skipped with 103 or
					// failed with 101 or 102.
					foreach(Client_Info info in client_Infos)
					{
						//新增成功后,进度计数器加1
						if(Insert(info,cn)==(int)ErrorCode.E_SUCCESS)
							curWriteSum++;
					}
					cn.Close();
				}
			}
			catch(Exception ex)
			{
				// Any exception, whether from opening the connection or raised during the loop,
				// ends the batch here; curWriteSum keeps the number of rows written before the
				// failure.
				MessageBox.Show("操作数据库错误："+ex.ToString());
			}
		}

		/// <summary>
		/// 插入客户端基本信息
		/// </summary>
		/// <param name="info">客户端基本信息实体对象</param>
		/// <returns>
		/// 101:数据访问层异常
		/// 102:插入记录数为0
		/// 103：操作无影响行数，因为数据记录已经存在
		/// </returns>
		public int Insert(Client_Info info)
		{
			// A null connection makes the protected overload run its insert on a fresh connection
			// built from SqlHelper.ConnectionString.
			return Insert(info,null);
		}

		protected int Insert(Client_Info info,DB2Connection cn)
		{
			int iError=(int)ErrorCode.E_SUCCESS;
			//先判断要插入的数据是否已经存在，如果存在就直接返回
			Client_Info oldinfo=null;
			try
			{
				// The existence check is keyed on ChClientID alone; any exception from the lookup
				// is returned as E_DB without attempting the insert.
				oldinfo=Get(info);
			}
			catch
			{
				return (int)ErrorCode.E_DB;
			}
			if(oldinfo!=null)
			{
				return (int)ErrorCode.E_ELEMENT_EXISTED;
			}
		
			// Only ChClientID and ChClientName are taken from the entity; every other column gets
			// a fixed value, so other values set on the entity are ignored.
			DB2Parameter[] sqlParms=new DB2Parameter[27];
			sqlParms[0]=new DB2Parameter("@chClientID",DB2Type.Char,20);
			sqlParms[0].Value=info.ChClientID;
            
			sqlParms[1]=new DB2Parameter("@chClientName",DB2Type.Char,100);
			sqlParms[1].Value=info.ChClientName;
            
			sqlParms[2]=new DB2Parameter("@chMsgCodeKey",DB2Type.Char,8);
			// A constant key value is stored for every client, whatever the entity holds.
			sqlParms[2].Value="20080808";
            
			sqlParms[3]=new DB2Parameter("@cStatusSearch",DB2Type.Char,1);
			// This and each following single-character flag column through cGetChallengeCode is
			// written as "1" for every new client.
			sqlParms[3].Value="1";
            
			sqlParms[4]=new DB2Parameter("@cUserBind",DB2Type.Char,1);
			sqlParms[4].Value="1";
            
			sqlParms[5]=new DB2Parameter("@cUserUnbind",DB2Type.Char,1);
			sqlParms[5].Value="1";
            
			sqlParms[6]=new DB2Parameter("@cCheckServiceCode",DB2Type.Char,1);
			sqlParms[6].Value="1";
            
			sqlParms[7]=new DB2Parameter("@cCheckDualPass",DB2Type.Char,1);
			sqlParms[7].Value="1";
            
			sqlParms[8]=new DB2Parameter("@cCheckStaticPass",DB2Type.Char,1);
			sqlParms[8].Value="1";
            
			sqlParms[9]=new DB2Parameter("@cCheckDynamicPass",DB2Type.Char,1);
			sqlParms[9].Value="1";
            
			sqlParms[10]=new DB2Parameter("@cModifyStaticPass",DB2Type.Char,1);
			sqlParms[10].Value="1";
            
			sqlParms[11]=new DB2Parameter("@cModifyTempPass",DB2Type.Char,1);
			sqlParms[11].Value="1";
            
			sqlParms[12]=new DB2Parameter("@cEnableTempPass",DB2Type.Char,1);
			sqlParms[12].Value="1";
            
			sqlParms[13]=new DB2Parameter("@cDisableTempPass",DB2Type.Char,1);
			sqlParms[13].Value="1";
            
			sqlParms[14]=new DB2Parameter("@cTokenRecover",DB2Type.Char,1);
			sqlParms[14].Value="1";
            
			sqlParms[15]=new DB2Parameter("@cTokenDestroy",DB2Type.Char,1);
			sqlParms[15].Value="1";
            
			sqlParms[16]=new DB2Parameter("@cTokenLost",DB2Type.Char,1);
			sqlParms[16].Value="1";
            
			sqlParms[17]=new DB2Parameter("@cTokenUnlost",DB2Type.Char,1);
			sqlParms[17].Value="1";
            
			sqlParms[18]=new DB2Parameter("@cTokenEnable",DB2Type.Char,1);
			sqlParms[18].Value="1";
            
			sqlParms[19]=new DB2Parameter("@cTokenDisable",DB2Type.Char,1);
			sqlParms[19].Value="1";
            
			sqlParms[20]=new DB2Parameter("@cTokenUnlock",DB2Type.Char,1);
			sqlParms[20].Value="1";
            
			sqlParms[21]=new DB2Parameter("@cTokenSync",DB2Type.Char,1);
			sqlParms[21].Value="1";
            
			sqlParms[22]=new DB2Parameter("@cSMUserBind",DB2Type.Char,1);
			sqlParms[22].Value="1";
            
			sqlParms[23]=new DB2Parameter("@cSMUserUnbind",DB2Type.Char,1);
			sqlParms[23].Value="1";
            
			sqlParms[24]=new DB2Parameter("@cGetShortMessageCode",DB2Type.Char,1);
			sqlParms[24].Value="1";
            
			sqlParms[25]=new DB2Parameter("@cGetChallengeCode",DB2Type.Char,1);
			sqlParms[25].Value="1";
            
			sqlParms[26]=new DB2Parameter("@chReserved",DB2Type.Char,10);
			// The reserved column is written as an empty string.
			sqlParms[26].Value="";


			try
			{
				int iRet=0;
				// Chooses the SqlHelper overload by whether the caller supplied an open
				// connection.
				if(cn==null)
				{
					iRet=SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString,CommandType.Text,Client_Infos.SQL_CLIENT_INFO_INSERT,sqlParms);
				}
				else
				{
					iRet=SqlHelper.ExecuteNonQuery(cn,CommandType.Text,Client_Infos.SQL_CLIENT_INFO_INSERT,sqlParms);
				}
					
				// Zero affected rows yields E_UPDATE_FAILED, while an exception during execution
				// is returned as E_DB by the catch below.
				if(iRet<=0)
				{
					iError=(int)ErrorCode.E_UPDATE_FAILED;
				}
				return iError;
			}
			catch
			{
				return (int)ErrorCode.E_DB;
			}
		}//end of method

		/// <summary>
		/// 通过客户端ID查询
		/// </summary>
		/// <param name="client_Info">客户端信息实体类型对象</param>
		/// <returns>客户端信息实体类型对象</returns>
		public Client_Info Get(Client_Info client_Info)
		{
			// A null argument returns null, the same result the caller sees when no row matches.
			if(client_Info==null)
			{
				return null;
			}
			DB2Parameter[] sqlParms=new DB2Parameter[1];
			sqlParms[0]=new DB2Parameter("@chClientID",DB2Type.Char,20);
			sqlParms[0].Value=client_Info.ChClientID;

			Client_Info info=null;
			try
			{
				using(DB2DataReader reader=SqlHelper.ExecuteReader(SqlHelper.ConnectionString,CommandType.Text,Client_Infos.SQL_CLIENT_INFO_GET,sqlParms))
				{
					// Only the first matching row is mapped; any further rows are ignored.
					if(reader.Read())
					{
						info=new Client_Info();
						CommonGet(info,reader);
					}
					reader.Close();
				}
			}
			catch(Exception ex)
			{
				// The exception is passed on to the caller; Insert catches it and converts it to
				// E_DB.
				throw ex;
			}
			return info;
		}

		/// <summary>
		/// 查询所有客户端信息
		/// </summary>
		/// <returns>客户端信息DataTable类型对象</returns>
		public DataTable GetAll()
		{
			DataSet ds=new DataSet();
			DataTable dt=new DataTable();
			try
			{
				ds=SqlHelper.ExecuteDataset(SqlHelper.ConnectionString,CommandType.Text,Client_Infos.SQL_CLIENT_INFO_GET_ALL);
			}
			catch(Exception ex)
			{
				MessageBox.Show("操作数据库错误："+ex.ToString());
				// Application.Exit only requests shutdown, so execution continues and the method
				// returns the empty DataTable created at the start.
				Application.Exit();
			}
			// When the query succeeds, the first table of the DataSet holds every row of
			// client_info.
			if(ds!=null&&ds.Tables.Count>0)
			{
				dt=ds.Tables[0];
			}
			return dt;
		}

		/// <summary>
		/// 删除一条记录
		/// </summary>
		/// <param name="clientinfo">客户端基本信息实体对象</param>
		/// <returns></returns>
		public int Delete(Client_Info clientinfo)
		{
			int iError=(int)ErrorCode.E_SUCCESS;

			// A null entity is reported as E_SUCCESS without touching the database.
			if(clientinfo==null)
			{
				return iError;
			}
			DB2Parameter[] sqlParms=new DB2Parameter[1];
			sqlParms[0]=new DB2Parameter("@chClientID",DB2Type.Char,20);
			sqlParms[0].Value=clientinfo.ChClientID;
            
			try
			{
				int iRet=SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString,CommandType.Text,Client_Infos.SQL_CLIENT_INFO_DELETE,sqlParms);
				// When no row has the given ID, nothing is deleted and E_UPDATE_FAILED is
				// returned.
				if(iRet<=0)
				{
					iError=(int)ErrorCode.E_UPDATE_FAILED;
				}
				return iError;
			}
			catch
			{
				return (int)ErrorCode.E_DB;
			}
		}//end of method
        

		/// <summary>
		/// 封装客户端实体对象
		/// </summary>
		/// <param name="info">客户端实体对象</param>
		/// <param name="reader">查询结果</param>
		public void CommonGet(Client_Info info, DB2DataReader reader)
		{
			if(info==null)
			{
				info=new Client_Info();
			}
			// A null reader leaves the entity unchanged.
			if(reader==null)
			{
				return;
			}
			try
			{
				// DBNull.ToString() returns an empty string, so a NULL column becomes "" on the
				// entity rather than null.
				info.ChClientID=reader["chClientID"].ToString();
				info.ChClientName=reader["chClientName"].ToString();
				info.ChMsgCodeKey=reader["chMsgCodeKey"].ToString();
				info.CStatusSearch=reader["cStatusSearch"].ToString();
				info.CUserBind=reader["cUserBind"].ToString();
				info.CUserUnbind=reader["cUserUnbind"].ToString();
				info.CCheckServiceCode=reader["cCheckServiceCode"].ToString();
				info.CCheckDualPass=reader["cCheckDualPass"].ToString();
				info.CCheckStaticPass=reader["cCheckStaticPass"].ToString();
				info.CCheckDynamicPass=reader["cCheckDynamicPass"].ToString();
				info.CModifyStaticPass=reader["cModifyStaticPass"].ToString();
				info.CModifyTempPass=reader["cModifyTempPass"].ToString();
				info.CEnableTempPass=reader["cEnableTempPass"].ToString();
				info.CDisableTempPass=reader["cDisableTempPass"].ToString();
				info.CTokenRecover=reader["cTokenRecover"].ToString();
				info.CTokenDestroy=reader["cTokenDestroy"].ToString();
				info.CTokenLost=reader["cTokenLost"].ToString();
				info.CTokenUnlost=reader["cTokenUnlost"].ToString();
				info.CTokenEnable=reader["cTokenEnable"].ToString();
				info.CTokenDisable=reader["cTokenDisable"].ToString();
				info.CTokenUnlock=reader["cTokenUnlock"].ToString();
				info.CTokenSync=reader["cTokenSync"].ToString();
				info.CSMUserBind=reader["cSMUserBind"].ToString();
				info.CSMUserUnbind=reader["cSMUserUnbind"].ToString();
				info.CGetShortMessageCode=reader["cGetShortMessageCode"].ToString();
				info.CGetChallengeCode=reader["cGetChallengeCode"].ToString();
				info.ChReserved=reader["chReserved"].ToString();
			}
			catch(Exception e)
			{
				// A missing column or a failed read is passed on to the caller, so Get fails as a
				// whole rather than returning a half-filled entity.
				throw e;
			}
		}//end of method

		#endregion


	}//end of client
}//end of namespace
