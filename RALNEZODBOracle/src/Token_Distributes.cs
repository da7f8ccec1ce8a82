/*
 * Writes and reads rows of the token_distribute table, keyed by engine ID, token serial number and
 * branch ID. BatchInsert opens one connection and hands it to Insert for every item, while Insert
 * called without a connection lets SqlHelper connect on its own. Insert reports its outcome as an
 * ErrorCode value instead of throwing. Get turns the first matching row into a Token_Distribute
 * through CommonGet.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using Microsoft.ApplicationBlocks.Data.Oracle;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;
using RALNEZO.Model;

namespace RALNEZO.DBOracle
{
	/// <summary>
	/// Token_Distributes: 此对象访问表Token_Distribute。
	/// </summary>
	public class Token_Distributes : IToken_Distributes
	{
		#region consts
		protected const string SQL_TOKEN_DISTRIBUTE_INSERT = 
			"insert into token_distribute(iEngineID, " +
			"chTokenSN, iBranchID, iBindFlag, chDistributeTime, " + 
			"iTokenType, chStateFlag, chReserved) " +
			"values(:iEngineID, :chTokenSN, :iBranchID, :iBindFlag, :chDistributeTime, " + 
			":iTokenType, :chStateFlag, :chReserved)";
		protected const string SQL_TOKEN_DISTRIBUTE_GET_BY_PK = 
			"select * from token_distribute where iEngineID=:iEngineID and chTokenSN=:chTokenSN and iBranchID=:iBranchID";
		#endregion

		/// <summary>
		/// Only items whose Insert returned E_SUCCESS are counted into curWriteSum; a failed item
		/// is skipped and the loop goes on. A null list leaves the count at 0. Insert builds its
		/// parameters before its own try, so a null entry throws here; the catch below logs it, and
		/// the count stays at the items written before that entry.
		/// </summary>
		public void BatchInsert( System.Collections.ArrayList token_Distributes, ref int curWriteSum )
		{
			curWriteSum = 0;
			if ( token_Distributes == null )
			{
				return;
			}
			try
			{
				using (OracleConnection cn=new OracleConnection(SqlHelper.ConnectionString))
				{
					cn.Open();
					int iResult;
					foreach(Token_Distribute tmpToken in token_Distributes)
					{
						iResult = Insert ( tmpToken,cn );
						if ( iResult == (int)ErrorCode.E_SUCCESS )
						{
							curWriteSum += 1;
						}
					}
					cn.Close();
				}
			}
			catch (Exception e)
			{
				MyLog.Log("Insert data to token_distribute error:"+e.Message);
			}
		}

		/// <summary>
		/// 数据库插入
		/// </summary>
		/// <param name="info">发放钥匙信息</param>
		/// <returns>返回错误代码，List.cs中：
		/// 0 插入成功
		/// 101 网络或硬件错误(sqlExcpt)
		/// 102 发放钥匙失败
		/// </returns>
		public int Insert( Token_Distribute info )   
		{
			return Insert ( info,null );
		}

		/// <summary>
		/// With cn null, SqlHelper runs the statement on the shared connection string; otherwise cn
		/// must already be open, as BatchInsert ensures. No lookup precedes the insert, so a
		/// repeated key is written or refused only as the table allows, and a refusal comes back as
		/// E_DB.
		/// </summary>
		public int Insert ( Token_Distribute info,OracleConnection cn )
		{
			int iInsertAnswer = (int)ErrorCode.E_SUCCESS;
			OracleParameter[]parm=new OracleParameter[8];
			parm[0]=new OracleParameter("iEngineID",OracleType.Int32);
			parm[0].Value=info.IEngineID;
			parm[1]=new OracleParameter("chTokenSN",OracleType.VarChar,20);
			parm[1].Value=info.ChTokenSN;
			parm[2]=new OracleParameter("iBranchID",OracleType.Int32);
			parm[2].Value=info.IBranchID;
			parm[3]=new OracleParameter("iBindFlag",OracleType.Int32);
			parm[3].Value=info.IBindFlag;
			parm[4]=new OracleParameter("chDistributeTime",OracleType.VarChar,20);
			parm[4].Value=info.ChDistributeTime;
			parm[5]=new OracleParameter("iTokenType",OracleType.Int32);
			parm[5].Value=info.ITokenType;
			parm[6]=new OracleParameter("chStateFlag",OracleType.VarChar,20);
			parm[6].Value=info.ChStateFlag;
			parm[7]=new OracleParameter("chReserved",OracleType.VarChar,256);
			parm[7].Value=info.ChReserved;
			try
			{
				int rows = 0;
				if (cn == null)
				{
					rows = SqlHelper.ExecuteNonQuery(
						SqlHelper.ConnectionString, 
						CommandType.Text, SQL_TOKEN_DISTRIBUTE_INSERT, parm);
				}
				else
				{
					rows = SqlHelper.ExecuteNonQuery(
						cn,
						CommandType.Text, SQL_TOKEN_DISTRIBUTE_INSERT, parm);
				}
			
				// A statement that ran but affected no row reports E_UPDATE_FAILED; an exception
				// is logged and reported as E_DB.
				if(rows <= 0)
				{
					iInsertAnswer = (int)ErrorCode.E_UPDATE_FAILED;
				}
				return iInsertAnswer;
			}
			catch ( Exception sqlE )
			{
				MyLog.Log("Insert data to token_distribute error"+sqlE.Message);
				return (int)ErrorCode.E_DB;//硬件错误
			}
		}//end of Insert.

		/// <summary>
		/// 获取一个钥匙发放类
		/// </summary>
		/// <param name="iEngineID">引擎编号</param>
		/// <param name="chTokenSN">钥匙串号</param>
		/// <param name="iBranchID">业务单位编码</param>
		/// <returns></returns>
		public Token_Distribute Get( int iEngineID, string chTokenSN, int iBranchID )   
		{
			// All three key columns must match. The result is null when no row does, and only the
			// first row read is used.
			OracleParameter[]parm=new OracleParameter[3];
			parm[0]=new OracleParameter("iEngineID",OracleType.Int32);
			parm[0].Value=iEngineID;
			parm[1]=new OracleParameter("chTokenSN",OracleType.VarChar,20);
			parm[1].Value=chTokenSN;
			parm[2]=new OracleParameter("iBranchID",OracleType.Int32);
			parm[2].Value=iBranchID;
			Token_Distribute info = null;
			try
			{
				using (OracleDataReader reader = SqlHelper.ExecuteReader(
						 SqlHelper.ConnectionString, 
						 CommandType.Text, SQL_TOKEN_DISTRIBUTE_GET_BY_PK,parm))
				{
					if( reader.Read() )
					{
						info = new Token_Distribute();
						CommonGet( info, reader );
					}
					reader.Close();
				}
			}
			catch(Exception e)
			{
				MyLog.Log("Get dc_token by serialNumber error"+e.Message);
				// The error is logged and rethrown, so unlike Insert this method passes database
				// failures on to the caller.
				throw e;
			}
			return info;
		}//get end.


		/// <summary>
		/// The numeric columns are parsed from their string form. A DBNull becomes an empty string,
		/// so Convert.ToInt32 throws. That failure is logged and thrown on to the caller.
		/// </summary>
		public static void CommonGet(
			Token_Distribute info,
			OracleDataReader reader)
		{
			// A null info or reader makes this call a no-op.
			if (info == null || reader == null)
				return;

			try
			{
				info.IEngineID = Convert.ToInt32(reader["iEngineID"].ToString());
				info.ChTokenSN = reader["chTokenSN"].ToString();
				info.IBranchID = Convert.ToInt32(reader["iBranchID"].ToString());
				info.IBindFlag = Convert.ToInt32(reader["iBindFlag"].ToString());
				info.ChDistributeTime = reader["chDistributeTime"].ToString();
				info.ITokenType = Convert.ToInt32( reader["iTokenType"].ToString() );
				info.ChStateFlag = reader["chStateFlag"].ToString();
				info.ChReserved = reader["chReserved"].ToString();
			}
			catch(Exception e)
			{
				MyLog.Log ( "Token_Distribute CommonGet error:" + e.Message );
				throw;
			}
		}//end of common.

	}//end of class.
}//end of namespace.
