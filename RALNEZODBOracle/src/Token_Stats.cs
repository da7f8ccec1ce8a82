/*
 * Maintains the token_stat table, one row per engine ID and token serial number, and also reads a
 * server_config setting and the token count. Insert first looks the key up with Get and refuses a
 * token that already exists, then writes all 21 columns. Update rewrites the same 21 columns for
 * the row with that key. Both Get overloads run the key query and copy the first row into a new
 * Token_Stat through CommonGet. The two search methods build their SQL text from optional filters;
 * on a database error they show a message box and call Application.Exit.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.Data.Oracle;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;
using RALNEZO.Model;

namespace RALNEZO.DBOracle
{
	/// <summary>
	/// Token_Statuss: 此对象访问表Token_Status。
	/// </summary>
	public class Token_Stats : IToken_Stats
	{
		#region consts
		/// <summary>
		/// The column list and the values list are in the same order, 21 entries each, matching the
		/// 21 parameters that Insert builds by name.
		/// </summary>
		protected const string SQL_TOKEN_STAT_INSERT =	"insert into token_stat"+
			"(iEngineID,chTokenSN,iTokenType,iBindCount,cDestroyed,chDestroyedTime,cDisabled,chDisabledTime,cLost,chLostTime,cLock,chLockTime,chStaticPwd,cTempEnabled,chTempPwd,iErrorCounts,chServiceCode,chBirthTime,chDeathTime,chImportTime,chReserved)"+
			" values"+
			"(:iEngineID,:chTokenSN,:iTokenType,:iBindCount,:cDestroyed,:chDestroyedTime,:cDisabled,:chDisabledTime,:cLost,:chLostTime,:cLock,:chLockTime,:chStaticPwd,:cTempEnabled,:chTempPwd,:iErrorCounts,:chServiceCode,:chBirthTime,:chDeathTime,:chImportTime,:chReserved)" ;

		/// <summary>
		/// Every column is set, key columns included. A caller that changes only one field must
		/// therefore pass a fully loaded Token_Stat, for instance one returned by Get, or the other
		/// columns are overwritten with whatever the object holds.
		/// </summary>
		protected const string SQL_TOKEN_STAT_UPDATE = "update token_stat set "+
			"iEngineID=:iEngineID,chTokenSN=:chTokenSN,iTokenType=:iTokenType,iBindCount=:iBindCount,cDestroyed=:cDestroyed,chDestroyedTime=:chDestroyedTime,cDisabled=:cDisabled,chDisabledTime=:chDisabledTime,cLost=:cLost,chLostTime=:chLostTime,cLock=:cLock,chLockTime=:chLockTime,chStaticPwd=:chStaticPwd,cTempEnabled=:cTempEnabled,chTempPwd=:chTempPwd,iErrorCounts=:iErrorCounts,chServiceCode=:chServiceCode,chBirthTime=:chBirthTime,chDeathTime=:chDeathTime,chImportTime=:chImportTime,chReserved=:chReserved"+
			" where iEngineID=:iEngineID and chTokenSN=:chTokenSN";

		protected const string SQL_TOKEN_STAT_GET_BY_PK = "select * from token_stat "+
			"where iEngineID=:iEngineID and chTokenSN=:chTokenSN ";
		protected const string SQL_SERVERCONFIG_GET_INEXTTOKENMODEL = "select * from server_config";
		/// <summary>
		/// count(*) yields one row even for an empty table, so countNum is read as 0 in that case.
		/// </summary>
		protected const string SQL_TOKEN_STAT_COUNT = "select count(*) as countNum from token_stat";

		#endregion

		#region IDB methods implement. 

		/// <summary>
		/// As in Token_Distributes.BatchInsert, curWriteSum counts the rows Insert wrote.
		/// </summary>
		public void BatchInsert( System.Collections.ArrayList token_Stats , ref int curWriteSum)
		{
			curWriteSum = 0;
			if ( token_Stats == null )
			{
				return;
			}
			try
			{
				// One connection serves every insert, but the existence check inside Insert opens
				// its own through the connection string. Each item therefore costs two round trips
				// on different connections.
				using (OracleConnection cn=new OracleConnection(SqlHelper.ConnectionString))
				{
					cn.Open();
					foreach(Token_Stat tmpToken in token_Stats)
					{
						if ( Insert( tmpToken,cn ) == (int)ErrorCode.E_SUCCESS )
							curWriteSum += 1;
					}
					cn.Close();
				}
			}
			catch (Exception ex)
			{
				// Insert handles its own failures, so this catch mainly sees a connection that
				// cannot be opened or a null entry. The error goes to a message box rather than
				// the log, and curWriteSum keeps the count reached so far.
				MessageBox.Show("操作数据库错误：" + ex.ToString());
			}
		}//batch insert end.

		/// <summary>
		/// 数据库插入
		/// </summary>
		/// <param name="info">发放钥匙信息</param>
		/// <returns>返回错误代码，List.cs中：
		/// 0 插入成功
		/// 101 网络或硬件错误(sqlExcpt)
		/// 102 发放钥匙失败
		/// 103 该钥匙的发放信息已经存在
		/// </returns>
		public int Insert( Token_Stat info )   
		{
			return Insert( info,null );
		}

		public int Insert( Token_Stat info,OracleConnection cn )   
		{
			int iInsertAnswer = (int)ErrorCode.E_SUCCESS;
			// Get throws on database errors; such an exception is returned as 101.
			Token_Stat existInfo = null;
			try
			{
				existInfo = this.Get( info.IEngineID, info.ChTokenSN );
			}
			catch
			{
				return (int)ErrorCode.E_DB;
			}
			// An existing row with this engine ID and serial number yields E_ELEMENT_EXISTED, and
			// nothing is written. The lookup and the insert are separate statements, so the check
			// covers only rows present at the time of the lookup.
			if ( existInfo != null )
			{
				return (int)ErrorCode.E_ELEMENT_EXISTED;
			}
			// Parameter names match the placeholders in SQL_TOKEN_STAT_INSERT. chTokenSN is sized
			// 12 here, as in Update and Get, and chReserved is sized 10.
			OracleParameter[]parm=new OracleParameter[21];
			parm[0] = new OracleParameter("iEngineID", OracleType.Int32	);
			parm[0].Value = info.IEngineID;
			parm[1] = new OracleParameter("chTokenSN", OracleType.VarChar,  12);
			parm[1].Value = info.ChTokenSN;
			parm[2] = new OracleParameter("iTokenType", OracleType.Int32		); 
			parm[2].Value = info.ITokenType;
			parm[3] = new OracleParameter("iBindCount", OracleType.Int32		); 
			parm[3].Value = info.IBindCount;
			parm[4] = new OracleParameter("cDestroyed",OracleType.VarChar, 1); 
			parm[4].Value = info.CDestroyed;
			parm[5] = new OracleParameter("chDestroyedTime", OracleType.VarChar, 20);
			parm[5].Value = info.ChDestroyedTime;
			parm[6] = new OracleParameter("cDisabled", OracleType.VarChar	, 1	);
			parm[6].Value = info.CDisabled;
			parm[7] = new OracleParameter("chDisabledTime", OracleType.VarChar, 20);
			parm[7].Value = info.ChDisabledTime;
			parm[8] = new OracleParameter("cLost", OracleType.VarChar, 1);
			parm[8].Value = info.CLost;
			parm[9] = new OracleParameter("chLostTime", OracleType.VarChar, 20);
			parm[9].Value = info.ChLostTime;
			parm[10] = new OracleParameter("cLock", OracleType.VarChar, 1);
			parm[10].Value = info.CLock;
			parm[11] = new OracleParameter("chLockTime", OracleType.VarChar, 20);
			parm[11].Value = info.ChLockTime;
			parm[12] = new OracleParameter("chStaticPwd", OracleType.VarChar,100	); 
			parm[12].Value = info.ChStaticPwd;
			parm[13] = new OracleParameter("cTempEnabled", OracleType.VarChar, 1); 
			parm[13].Value = info.CTempEnabled;
			parm[14] = new OracleParameter("chTempPwd", OracleType.VarChar, 100);
			parm[14].Value = info.ChTempPwd;
			parm[15] = new OracleParameter("iErrorCounts",OracleType.Int32	);
			parm[15].Value = info.IErrorCounts;
			parm[16] = new OracleParameter("chServiceCode", OracleType.VarChar	, 100	);
			parm[16].Value = info.ChServiceCode;
			parm[17] = new OracleParameter("chBirthTime", OracleType.VarChar	, 20	);
			parm[17].Value = info.ChBirthTime;
			parm[18] = new OracleParameter("chDeathTime",OracleType.VarChar, 20); 
			parm[18].Value = info.ChDeathTime;
			parm[19] = new OracleParameter("chImportTime", OracleType.VarChar	, 20	);
			parm[19].Value = info.ChImportTime;
			parm[20] = new OracleParameter("chReserved", OracleType.VarChar	, 10	);
			parm[20].Value = info.ChReserved;
			try
			{
				int rows = 0;
				// As in Token_Distributes.Insert, a null cn runs on the shared connection string,
				// and a cn that is passed in must already be open.
				if (cn == null)
				{
					rows = SqlHelper.ExecuteNonQuery(
						SqlHelper.ConnectionString, 
						CommandType.Text, SQL_TOKEN_STAT_INSERT, parm);
				}
				else
				{
					rows = SqlHelper.ExecuteNonQuery(
						cn,
						CommandType.Text, SQL_TOKEN_STAT_INSERT, parm);
				}

				// No affected row gives E_UPDATE_FAILED; any exception gives E_DB without logging.
				if(rows <= 0)
				{
					iInsertAnswer = (int)ErrorCode.E_UPDATE_FAILED;
				}
				return iInsertAnswer;
			}
			catch 
			{
				return (int)ErrorCode.E_DB;//硬件错误
			}
		}//end of Insert.

		/// <summary>
		/// UPDATE 钥匙状态表
		/// </summary>
		/// <param name="info">钥匙状态类</param>
		/// <returns>返回0表示成功，返回102表示未更新，返回101表示出错</returns>
		public int Update(Token_Stat info)
		{
			int iResult = (int)ErrorCode.E_SUCCESS;
			// A null info is reported as E_SUCCESS without touching the database.
			if ( info == null )
			{
				return iResult;
			}
			OracleParameter[]parm=new OracleParameter[21];
			parm[0] = new OracleParameter("iEngineID", OracleType.Int32	);
			// iEngineID serves both as the value set and as the WHERE key.
			parm[0].Value = info.IEngineID;
			parm[1] = new OracleParameter("chTokenSN", OracleType.VarChar,  12);
			parm[1].Value = info.ChTokenSN;
			parm[2] = new OracleParameter("iTokenType", OracleType.Int32		); 
			parm[2].Value = info.ITokenType;
			parm[3] = new OracleParameter("iBindCount", OracleType.Int32		); 
			parm[3].Value = info.IBindCount;
			parm[4] = new OracleParameter("cDestroyed",OracleType.VarChar, 1); 
			parm[4].Value = info.CDestroyed;
			parm[5] = new OracleParameter("chDestroyedTime", OracleType.VarChar, 20);
			parm[5].Value = info.ChDestroyedTime;
			parm[6] = new OracleParameter("cDisabled", OracleType.VarChar	, 1	);
			parm[6].Value = info.CDisabled;
			parm[7] = new OracleParameter("chDisabledTime", OracleType.VarChar, 20);
			parm[7].Value = info.ChDisabledTime;
			parm[8] = new OracleParameter("cLost", OracleType.VarChar, 1);
			parm[8].Value = info.CLost;
			parm[9] = new OracleParameter("chLostTime", OracleType.VarChar, 20);
			parm[9].Value = info.ChLostTime;
			parm[10] = new OracleParameter("cLock", OracleType.VarChar, 1);
			parm[10].Value = info.CLock;
			parm[11] = new OracleParameter("chLockTime", OracleType.VarChar, 20);
			parm[11].Value = info.ChLockTime;
			parm[12] = new OracleParameter("chStaticPwd", OracleType.VarChar,100	); 
			parm[12].Value = info.ChStaticPwd;
			parm[13] = new OracleParameter("cTempEnabled", OracleType.VarChar, 1); 
			parm[13].Value = info.CTempEnabled;
			parm[14] = new OracleParameter("chTempPwd", OracleType.VarChar, 100);
			parm[14].Value = info.ChTempPwd;
			parm[15] = new OracleParameter("iErrorCounts",OracleType.Int32	);
			parm[15].Value = info.IErrorCounts;
			parm[16] = new OracleParameter("chServiceCode", OracleType.VarChar	, 100	);
			parm[16].Value = info.ChServiceCode;
			parm[17] = new OracleParameter("chBirthTime", OracleType.VarChar	, 20	);
			parm[17].Value = info.ChBirthTime;
			parm[18] = new OracleParameter("chDeathTime",OracleType.VarChar, 20); 
			parm[18].Value = info.ChDeathTime;
			parm[19] = new OracleParameter("chImportTime", OracleType.VarChar	, 20	);
			parm[19].Value = info.ChImportTime;
			parm[20] = new OracleParameter("chReserved", OracleType.VarChar	, 10	);
			parm[20].Value = info.ChReserved;
			try
			{
				int iRowNumber = SqlHelper.ExecuteNonQuery(
					SqlHelper.ConnectionString, 
					CommandType.Text, SQL_TOKEN_STAT_UPDATE, parm);
				// Zero rows means no row had this engine ID and serial number, which is reported
				// as E_UPDATE_FAILED; nothing is inserted in that case.
				if(iRowNumber <= 0)
				{
					iResult = (int)ErrorCode.E_UPDATE_FAILED;
				}
				return iResult;
			}
			catch 
			{
				return (int)ErrorCode.E_DB;//硬件错误
			}
		}//end of Update.

		/// <summary>
		/// 获取钥匙状态值
		/// </summary>
		/// <param name="iEngineID">引擎标志号</param>
		/// <param name="chTokenSN">钥匙串号</param>
		/// <returns>Token_Statusc返回一个类型Token_Status，表示钥匙状态</returns>
		public Token_Stat Get(int iEngineID,string chTokenSN )   
		{
			// Returns null when no row has this key. Database errors are rethrown, which Insert
			// relies on to report E_DB.
			OracleParameter[]parm=new OracleParameter[2];
			parm[0] = new OracleParameter("iEngineID", OracleType.Int32	);
			parm[0].Value = iEngineID;
			parm[1] = new OracleParameter("chTokenSN", OracleType.VarChar,  12);
			parm[1].Value = chTokenSN;
			Token_Stat info = null;
			try
			{
				using (OracleDataReader reader = SqlHelper.ExecuteReader(
						 SqlHelper.ConnectionString, 
						 CommandType.Text, SQL_TOKEN_STAT_GET_BY_PK,parm))
				{
					if( reader.Read() )
					{
						info = new Token_Stat();
						CommonGet( info, reader );
					}
					reader.Close();
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			return info;
		}//get end.

		/// <summary>
		/// 获取钥匙状态值
		/// </summary>
		/// <param name="token_Stat">Token_Stat 输入钥匙标志，输出钥匙状态</param>
		/// <returns></returns>
		public Token_Stat Get ( Token_Stat token_Stat )   
		{
			// Only the key fields of token_Stat are read. The result is a new object, and the
			// argument itself is left unchanged.
			if ( token_Stat == null )
			{
				return null;
			}
			OracleParameter[]parm=new OracleParameter[2];
			parm[0] = new OracleParameter("iEngineID", OracleType.Int32	);
			parm[0].Value = token_Stat.IEngineID;
			parm[1] = new OracleParameter("chTokenSN", OracleType.VarChar,  12);
			parm[1].Value = token_Stat.ChTokenSN;
			Token_Stat info = null;
			try
			{
				using (OracleDataReader reader = SqlHelper.ExecuteReader(
						 SqlHelper.ConnectionString, 
						 CommandType.Text, SQL_TOKEN_STAT_GET_BY_PK,parm))
				{
					if( reader.Read() )
					{
						info = new Token_Stat();
						CommonGet( info, reader );
					}
					reader.Close();
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			return info;
		}

		/// <summary>
		/// 获得next_token_model
		/// </summary>
		/// <returns></returns>
		public int Get_INextTokenModel()
		{
			// 10 is returned when server_config has no row. There is no try here, so a database
			// error or a non-numeric iNextTokencodeMode throws to the caller.
			int next_Token_Model = 10;	//初始完成模式
			DataSet	ds = new DataSet();
			DataTable dt = new DataTable();
			ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString ,CommandType.Text, SQL_SERVERCONFIG_GET_INEXTTOKENMODEL);
			if(ds != null && ds.Tables.Count > 0)
			{
				dt = ds.Tables[0];
				if(dt != null && dt.Rows.Count > 0)
				{
					next_Token_Model = Convert.ToInt32( dt.Rows[0]["iNextTokencodeMode"].ToString() );
				}
			}
			return next_Token_Model;
		}

		/// <summary>
		/// 返回钥匙表中的token数目
		/// </summary>
		/// <returns></returns>
		public int Get_TokenCount()
		{
			// The 10 set here is reached only when no table comes back, since the count query
			// always returns a row. Errors propagate to the caller, as in Get_INextTokenModel.
			int token_Count = 10;	//初始户钥匙表中的token数目
			DataSet	ds = new DataSet();
			DataTable dt = new DataTable();
			ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString ,CommandType.Text, SQL_TOKEN_STAT_COUNT);
			if(ds != null && ds.Tables.Count > 0)
			{
				dt = ds.Tables[0];
				if(dt != null && dt.Rows.Count > 0)
				{
					token_Count = Convert.ToInt32( dt.Rows[0]["countNum"].ToString() );
				}
			}
			return token_Count;
		}

		public DataTable GetTokenBySearchCondition(string engineID, string tokenType, string tokenSN)
		{
			// The 1=1 lets every optional filter start with " and". Example: engineID "3",
			// tokenType empty and tokenSN "A1" give "... where 1=1  and iEngineID=3 and chTokenSN
			// like :chTokenSN order by iEngineID, iTokenType, chTokenSN", with the parameter bound
			// to "%A1%".
			string sqlStr = "select * from token_stat where 1=1 ";
			OracleParameter[] parm = null;
			// Engine ID and type are parsed with Convert.ToInt32 before being appended, so only a
			// number enters the SQL text. A non-numeric string throws FormatException here,
			// outside the try below.
			if (engineID != null && engineID.Length > 0)
				sqlStr += " and iEngineID=" + Convert.ToInt32(engineID);
			if (tokenType != null && tokenType.Length > 0)
				sqlStr += " and iTokenType=" + Convert.ToInt32(tokenType);
			if (tokenSN != null && tokenSN.Length > 0)
			{
				sqlStr += " and chTokenSN like :chTokenSN";
				parm = new OracleParameter[1];
				parm[0] = new OracleParameter("chTokenSN", OracleType.VarChar);
				parm[0].Value = "%" + tokenSN + "%";
			}
			sqlStr += " order by iEngineID, iTokenType, chTokenSN";

			DataSet ds = new DataSet();
			DataTable dt = new DataTable();
			
			try
			{
				// The parameter array is passed only when the serial-number filter added a
				// placeholder.
				if (parm == null)
					ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, sqlStr);
				else
					ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, sqlStr, parm);
			}
			catch (Exception E)
			{
				// A failure shows the error and requests application exit, but the method still
				// returns, giving an empty DataTable.
				MessageBox.Show("操作数据库错误：" + E.ToString());
				Application.Exit();
			}
			if(ds != null && ds.Tables.Count > 0)
			{
				dt = ds.Tables[0];
			}
			return dt;
		}

		/// <summary>
		/// 获取到时钥匙信息
		/// </summary>
		/// <param name="engineID">引擎</param>
		/// <param name="tokenType">钥匙类型</param>
		/// <param name="dtime">到时时间</param>
		/// <returns></returns>
		public DataTable GetTokenByTime(string engineID, string tokenType, string dtime)
		{
			string sqlStr = "select * from token_stat where 1=1 ";
			// chDeathTime is compared as text. That orders correctly only because both bounds use
			// this fixed-width, year-first format, so stored values must use the same format.
			string nowDate =DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			if (engineID != null && engineID.Length > 0)
				sqlStr += " and iEngineID=" + Convert.ToInt32(engineID);
			if (tokenType != null && tokenType.Length > 0)
				sqlStr += " and iTokenType=" + Convert.ToInt32(tokenType);
			if (dtime != null && dtime.Length > 0)
			{
				// dtime is a number of days, and fractions are allowed. "7" keeps tokens whose
				// death time lies between now and seven days ahead; "0.5" keeps the next twelve
				// hours. A negative value puts the upper bound below now, so no row matches.
				dtime = DateTime.Now.AddDays(Convert.ToDouble(dtime)).ToString("yyyy-MM-dd HH:mm:ss");				
				sqlStr += " and chDeathTime < '" + dtime + "' and chDeathTime > '"+ nowDate+"'";
			}
			else
			{
				// Without a day count, the filter selects tokens whose death time has already
				// passed.
				dtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				sqlStr += " and chDeathTime < '" + dtime + "'";
			}
			
			sqlStr += " order by iEngineID, iTokenType, chTokenSN";

			DataSet ds = new DataSet();
			DataTable dt = new DataTable();
			
			try
			{
				ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, sqlStr);
			}
			catch (Exception E)
			{
				// Same handling as in GetTokenBySearchCondition: message box, exit request, empty
				// table returned.
				MessageBox.Show("操作数据库错误：" + E.ToString());
				Application.Exit();
			}
			if(ds != null && ds.Tables.Count > 0)
			{
				dt = ds.Tables[0];
			}
			return dt;
		}


		#endregion
		
		#region auxiliary methods.

		public void CommonGet(Token_Stat info,OracleDataReader reader)  
		{
			if( info == null )
				info = new Token_Stat();
			if (reader == null)
				return;

			try
			{
				// Numeric columns go through Convert.ToInt32(object), so a DBNull there throws
				// InvalidCastException, while a DBNull text column becomes an empty string.
				info.IEngineID = Convert.ToInt32(reader["iEngineID"]);
				info.ChTokenSN = reader["chTokenSN"].ToString(); 
				info.ITokenType = Convert.ToInt32(reader["iTokenType"]);
				info.IBindCount = Convert.ToInt32(reader["iBindCount"]);
				info.CDestroyed = reader["cDestroyed"].ToString(); 
				info.ChDestroyedTime = reader["chDestroyedTime"].ToString();
				info.CDisabled = reader["cDisabled"].ToString(); 
				info.ChDisabledTime = reader["chDisabledTime"].ToString();
				info.CLost = reader["cLost"].ToString(); 
				info.ChLostTime = reader["chLostTime"].ToString();
				info.CLock = reader["cLock"].ToString(); 
				info.ChLockTime = reader["chLockTime"].ToString(); 
				info.ChStaticPwd = reader["chStaticPwd"].ToString(); 
				info.CTempEnabled = reader["cTempEnabled"].ToString(); 
				info.ChTempPwd = reader["chTempPwd"].ToString(); 
				info.IErrorCounts = Convert.ToInt32(reader["iErrorCounts"]); ;
				info.ChServiceCode = reader["chServiceCode"].ToString(); 
				info.ChBirthTime = reader["chBirthTime"].ToString(); 
				info.ChDeathTime = reader["chDeathTime"].ToString(); 
				info.ChImportTime = reader["chImportTime"].ToString(); 
				info.ChReserved = reader["chReserved"].ToString();
			}
			catch(Exception e)
			{
				// Exceptions are rethrown without logging; Get passes them on, and Insert turns
				// them into E_DB.
				throw e;
			}
		}

		#endregion
	}//end of class.
}//end of namespace.
