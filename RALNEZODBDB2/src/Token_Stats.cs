/*
 * Reads and writes rows of the DB2 token_stat table, mapping each row to a
 * RALNEZO.Model.Token_Stat and reporting write outcomes as ErrorCode values cast to int. Inserts
 * first look the key (engine ID plus serial) up through Get and refuse a duplicate. BatchInsert
 * reuses one open connection for a whole list. Get and CommonGet turn a reader row into a model
 * object, and both Get overloads let database exceptions reach their callers. The query methods
 * build SQL text from optional filters, return a DataTable, and on a database failure show a
 * message box and call Application.Exit.
 */
using System;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using System.Collections;
using System.Windows.Forms;
using IBM.Data.DB2;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;

namespace RALNEZO.DBDB2
{
	/// <summary>
	/// Token
	/// </summary>
	public class Token_Stats : IToken_Stats
	{
		#region -- SQL statement --

		/// <summary>
		/// Lists the 21 columns in the same order as the parameter arrays built in Insert and
		/// Update. Adding a column means changing this text, both arrays, their value assignments,
		/// and CommonGet together.
		/// </summary>
		protected const string SQL_TOKEN_STAT_INSERT	= "insert into token_stat(" +
																	"iEngineID," +
																	"chTokenSN," +
																	"iTokenType," +
																	"iBindCount," +
																	"cDestroyed," +
																	"chDestroyedTime," +
																	"cDisabled," +
																	"chDisabledTime," +
																	"cLost," +
																	"chLostTime," +
																	"cLock," +
																	"chLockTime," +
																	"chStaticPwd," +
																	"cTempEnabled," +
																	"chTempPwd," +
																	"iErrorCounts," +
																	"chServiceCode," +
																	"chBirthTime," +
																	"chDeathTime," +
																	"chImportTime," +
																	"chReserved" +
																	") values(" +
																	"@iEngineID," +
																	"@chTokenSN," +
																	"@iTokenType," +
																	"@iBindCount," +
																	"@cDestroyed," +
																	"@chDestroyedTime," +
																	"@cDisabled," +
																	"@chDisabledTime," +
																	"@cLost," +
																	"@chLostTime," +
																	"@cLock," +
																	"@chLockTime," +
																	"@chStaticPwd," +
																	"@cTempEnabled," +
																	"@chTempPwd," +
																	"@iErrorCounts," +
																	"@chServiceCode," +
																	"@chBirthTime," +
																	"@chDeathTime," +
																	"@chImportTime," +
																	"@chReserved)";
		
		/// <summary>
		/// Rewrites every column of the row whose key matches. The key columns are set to the
		/// values they are matched on, so the key itself does not change.
		/// </summary>
		protected const string SQL_TOKEN_STAT_UPDATE	= "update token_stat set " +
																	"iEngineID=@iEngineID," +
																	"chTokenSN=@chTokenSN," +
																	"iTokenType=@iTokenType," +
																	"iBindCount=@iBindCount," +
																	"cDestroyed=@cDestroyed," +
																	"chDestroyedTime=@chDestroyedTime," +
																	"cDisabled=@cDisabled," +
																	"chDisabledTime=@chDisabledTime," +
																	"cLost=@cLost," +
																	"chLostTime=@chLostTime," +
																	"cLock=@cLock," +
																	"chLockTime=@chLockTime," +
																	"chStaticPwd=@chStaticPwd," +
																	"cTempEnabled=@cTempEnabled," +
																	"chTempPwd=@chTempPwd," +
																	"iErrorCounts=@iErrorCounts," +
																	"chServiceCode=@chServiceCode," +
																	"chBirthTime=@chBirthTime," +
																	"chDeathTime=@chDeathTime," +
																	"chImportTime=@chImportTime," +
																	"chReserved=@chReserved where " +
																	"iEngineID=@iEngineID and " +
																	"chTokenSN=@chTokenSN";

		/// <summary>
		/// Matches on the full key, so at most the first row returned is used by the Get overloads.
		/// </summary>
		protected const string SQL_TOKEN_STAT_GET_BY_PK = "select * from token_stat where " +
																   "iEngineID=@iEngineID and " +
																   "chTokenSN=@chTokenSN ";
		
		/// <summary>
		/// Reads the whole server_config table; Get_INextTokenModel uses only its first row.
		/// </summary>
		protected const string SQL_SERVERCONFIG_GET_INEXTTOKENMODEL = "select * from server_config";		
		
		/// <summary>
		/// The countNum alias is the column name Get_TokenCount reads back.
		/// </summary>
		protected const string SQL_TOKEN_STAT_COUNT = "select count(*) as countNum from token_stat";
		#endregion

		/// <summary>
		/// Batch insert infomation.
		/// </summary>
		public void BatchInsert(ArrayList token_Stats, ref int curWriteSum)
		{			
			// The count is reset first, so it reports how many rows Insert wrote in this batch.
			// A 103 or 101 return is not counted.
			curWriteSum = 0;
			// A null list leaves curWriteSum at 0 and opens no connection.
			if (token_Stats == null)
			{
				return;
			}

			// An exception, such as an item that is not a Token_Stat, stops the loop.
			// curWriteSum then holds the number of items handled before the failure, and no
			// exception reaches the caller.
			try{
				//Open the connection.
				using (DB2Connection conn = new DB2Connection(SqlHelper.ConnectionString))
				{
					conn.Open();

					// The foreach casts each ArrayList item to Token_Stat as it goes.
					foreach (RALNEZO.Model.Token_Stat token_Stat in token_Stats)
					{
						// Passing conn makes the insert run on this already opened connection
						// instead of opening a new one for each row.
						if (this.Insert(token_Stat, conn) == (int)ErrorCode.E_SUCCESS)
							curWriteSum = curWriteSum + 1;
					}
					conn.Close();
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("操作数据库发生错误：" + e.ToString());
			}
		}

		/// <summary>
		/// Insert record to the database
		/// </summary>
		/// <param name="info">token info</param>
		/// <returns>db status </returns>
		public int Insert(RALNEZO.Model.Token_Stat info)
		{
			// A null connection makes the insert open its own connection from
			// SqlHelper.ConnectionString.
			return Insert(info,null);
		}

		/// <summary>
		/// Insert record to the database
		/// </summary>
		/// <param name="info">token info</param>
		/// <returns>db status </returns>
		public int Insert(RALNEZO.Model.Token_Stat info, DB2Connection cn)
		{
			int status;
		
			// The status stays E_SUCCESS unless the insert reports zero affected rows.
			status = (int)ErrorCode.E_SUCCESS;

			//The record is exist or not
			RALNEZO.Model.Token_Stat existInfo;

			// The lookup runs on its own connection, not on cn. A database error here becomes
			// status 101.
			try
			{
				// A null info also throws here, inside the try, and so ends up as E_DB.
				existInfo = Get(info.IEngineID, info.ChTokenSN);
			}
			catch
			{
				return (int)ErrorCode.E_DB;
			}

			// When a row with this key already exists, nothing is written and E_ELEMENT_EXISTED is
			// returned.
			if (existInfo != null)
			{
				return (int)ErrorCode.E_ELEMENT_EXISTED;
			}

			// The array index is the only link to the values assigned below. Indexes 0 to 20
			// follow the column order of SQL_TOKEN_STAT_INSERT.
			DB2Parameter[] parameters = new DB2Parameter[]
				{   
				    new DB2Parameter("@iEngineID", DB2Type.Integer),
					new DB2Parameter("@chTokenSN", DB2Type.Char, 12),
					new DB2Parameter("@iTokenType", DB2Type.Integer),
					new DB2Parameter("@iBindCount", DB2Type.Integer),
					new DB2Parameter("@cDestroyed",DB2Type.Char,1),
					new DB2Parameter("@chDestroyedTime", DB2Type.Char, 20),
					new DB2Parameter("@cDisabled",DB2Type.Char,1),
					new DB2Parameter("@chDisabledTime", DB2Type.Char, 20),
					new DB2Parameter("@cLost",DB2Type.Char,1),
					new DB2Parameter("@chLostTime", DB2Type.Char, 20),
					new DB2Parameter("@cLock",DB2Type.Char,1),
					new DB2Parameter("@chLockTime", DB2Type.Char, 20),
					new DB2Parameter("@chStaticPwd", DB2Type.Char, 100),
					new DB2Parameter("@cTempEnabled",DB2Type.Char,1),
					new DB2Parameter("@chTempPwd", DB2Type.Char, 100),
					new DB2Parameter("@iErrorCounts", DB2Type.Integer),
					new DB2Parameter("@chServiceCode", DB2Type.Char, 100),
					new DB2Parameter("@chBirthTime", DB2Type.Char, 20),
					new DB2Parameter("@chDeathTime", DB2Type.Char, 20),
					new DB2Parameter("@chImportTime", DB2Type.Char, 20),
					new DB2Parameter("@chReserved", DB2Type.Char, 10)
				};
			// Each index here has to match the parameter of the same position in the array above.
			parameters[0].Value = info.IEngineID;
			parameters[1].Value = info.ChTokenSN;
			parameters[2].Value = info.ITokenType;
			parameters[3].Value = info.IBindCount;
			parameters[4].Value = info.CDestroyed;
			parameters[5].Value = info.ChDestroyedTime;
			parameters[6].Value = info.CDisabled;
			parameters[7].Value = info.ChDisabledTime;
			parameters[8].Value = info.CLost;     
			parameters[9].Value = info.ChLostTime;     
			parameters[10].Value = info.CLock;   
			parameters[11].Value = info.ChLockTime;
			parameters[12].Value = info.ChStaticPwd;
			parameters[13].Value = info.CTempEnabled;
			parameters[14].Value = info.ChTempPwd;
			parameters[15].Value = info.IErrorCounts;
			parameters[16].Value = info.ChServiceCode; 
			parameters[17].Value = info.ChBirthTime;   
			parameters[18].Value = info.ChDeathTime;   
			parameters[19].Value = info.ChImportTime;   
			parameters[20].Value = info.ChReserved; 
				

			try
			{
				int rows = 0;
				// With cn null, SqlHelper works from the connection string. Otherwise the caller's
				// open connection is used, and BatchInsert closes that connection itself after the
				// loop.
				if (cn == null)
				{
					rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_INSERT, parameters);
				}
				else
				{
					rows = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_STAT_INSERT, parameters);
				}

				// Zero affected rows counts as a failed write even though no exception was raised.
				if (rows <= 0)
				{
					status = (int)ErrorCode.E_UPDATE_FAILED;
				}

				return status;
			}
			catch (Exception e)
			{
				// Any exception thrown while executing is reduced to E_DB, and the exception
				// detail is not returned.
				return (int)ErrorCode.E_DB;
			}
		}
		
		/// <summary>
		/// Update record to the database
		/// </summary>
		/// <param name="info">token info</param>
		/// <returns>db status </returns>
		public int Update(RALNEZO.Model.Token_Stat info)
		{
			int status;
		
			status = (int)ErrorCode.E_SUCCESS;

			// A null info returns E_SUCCESS without touching the database.
			if (info == null)
			{
				return status;
			}

			DB2Parameter[] parameters = new DB2Parameter[]
				{   
					new DB2Parameter("@iEngineID", DB2Type.Integer),
					new DB2Parameter("@chTokenSN", DB2Type.Char, 12),
					new DB2Parameter("@iTokenType", DB2Type.Integer),
					new DB2Parameter("@iBindCount", DB2Type.Integer),
					new DB2Parameter("@cDestroyed",DB2Type.Char,1),
					new DB2Parameter("@chDestroyedTime", DB2Type.Char, 20),
					new DB2Parameter("@cDisabled",DB2Type.Char,1),
					new DB2Parameter("@chDisabledTime", DB2Type.Char, 20),
					new DB2Parameter("@cLost",DB2Type.Char,1),
					new DB2Parameter("@chLostTime", DB2Type.Char, 20),
					new DB2Parameter("@cLock",DB2Type.Char,1),
					new DB2Parameter("@chLockTime", DB2Type.Char, 20),
					new DB2Parameter("@chStaticPwd", DB2Type.Char, 100),
					new DB2Parameter("@cTempEnabled",DB2Type.Char,1),
					new DB2Parameter("@chTempPwd", DB2Type.Char, 100),
					new DB2Parameter("@iErrorCounts", DB2Type.Integer),
					new DB2Parameter("@chServiceCode", DB2Type.Char, 100),
					new DB2Parameter("@chBirthTime", DB2Type.Char, 20),
					new DB2Parameter("@chDeathTime", DB2Type.Char, 20),
					new DB2Parameter("@chImportTime", DB2Type.Char, 20),
					new DB2Parameter("@chReserved", DB2Type.Char, 10)
				};

			// The WHERE clause reuses @iEngineID, so the row with the token's engine ID and serial
			// is matched.
			parameters[0].Value = info.IEngineID;
			parameters[1].Value = info.ChTokenSN;
			parameters[2].Value = info.ITokenType;
			parameters[3].Value = info.IBindCount;
			parameters[4].Value = info.CDestroyed;
			parameters[5].Value = info.ChDestroyedTime;
			parameters[6].Value = info.CDisabled;
			parameters[7].Value = info.ChDisabledTime;
			parameters[8].Value = info.CLost;     
			parameters[9].Value = info.ChLostTime;     
			parameters[10].Value = info.CLock;   
			parameters[11].Value = info.ChLockTime;
			parameters[12].Value = info.ChStaticPwd;
			parameters[13].Value = info.CTempEnabled;
			parameters[14].Value = info.ChTempPwd;
			parameters[15].Value = info.IErrorCounts;
			parameters[16].Value = info.ChServiceCode; 
			parameters[17].Value = info.ChBirthTime;   
			parameters[18].Value = info.ChDeathTime;   
			parameters[19].Value = info.ChImportTime;   
			parameters[20].Value = info.ChReserved; 
			

			try
			{
				// Update runs on its own connection from the connection string. It does not check
				// whether the row exists before running.
				int rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_UPDATE, parameters);

				// A key with no matching row updates nothing and yields E_UPDATE_FAILED.
				if (rows <= 0)
				{
					status = (int)ErrorCode.E_UPDATE_FAILED;
				}

				return status;
			}
			catch (Exception e)
			{
				return (int)ErrorCode.E_DB;
			}
		}
		
		/// <summary>
		/// Get token by primary key
		/// </summary>
		/// <param name="iEngineID">engine id</param>
		/// <param name="chTokenSN">token serial number</param>
		/// <returns>token</returns>
		public RALNEZO.Model.Token_Stat Get(int iEngineID, string chTokenSN)
		{
			DB2Parameter[] parameters = new DB2Parameter[]
				{
					new DB2Parameter("@iEngineID", DB2Type.Integer),
					new DB2Parameter("@chTokenSN", DB2Type.Char, 12)
					
				};

			parameters[0].Value = iEngineID;
			parameters[1].Value = chTokenSN;
			

			RALNEZO.Model.Token_Stat info = null;

			try
			{
				// The reader is opened on a connection built from SqlHelper.ConnectionString, and
				// the using block disposes it even when CommonGet throws.
				using (DB2DataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_GET_BY_PK, parameters))
				{
					// When no row matches, info stays null. Insert relies on that null to decide
					// that the key is free.
					if (reader.Read())
					{
						info = new RALNEZO.Model.Token_Stat();

						this.CommonGet(info, reader);
					}

					reader.Close();
				}
			}
			catch (Exception e)
			{
				// Database and conversion errors are rethrown to the caller. Insert catches them
				// and maps them to E_DB.
				throw e;
			}
			
			return info;
		}

		/// <summary>
		/// Get token by primary key
		/// </summary>
		/// <param name="token_Stat">token holding the primary key</param>
		/// <returns>token</returns>
		public RALNEZO.Model.Token_Stat Get(RALNEZO.Model.Token_Stat token_Stat)
		{
			// A null argument returns null and runs no query.
			if (token_Stat == null)
			{
				return null;
			}

			// Works the same way as Get(int, string), but reads the key from the given object.
			DB2Parameter[] parameters = new DB2Parameter[]
				{
					new DB2Parameter("@iEngineID", DB2Type.Integer),
					new DB2Parameter("@chTokenSN", DB2Type.Char, 12)
					
				};

			parameters[0].Value = token_Stat.IEngineID;
			parameters[1].Value = token_Stat.ChTokenSN;
			

			RALNEZO.Model.Token_Stat info = null;

			try
			{
				using (DB2DataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_GET_BY_PK, parameters))
				{
					if (reader.Read())
					{
						info = new RALNEZO.Model.Token_Stat();

						this.CommonGet(info, reader);
					}

					reader.Close();
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			
			return info;
		}

		/// <summary>
		/// 获取服务器配置项：iNextTokencodeMode
		/// </summary>
		/// <returns>int</returns>
		public int Get_INextTokenModel()
		{
			// The value 10 is what the method returns when server_config yields no table or no
			// row.
			int iNextTokencodeMode = 10;
			
			DataSet dsServerConfig = new DataSet();
			DataTable dtServerConfig = new DataTable();

			// No try block surrounds this call, so database errors reach the caller.
			dsServerConfig = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_SERVERCONFIG_GET_INEXTTOKENMODEL);
			if (dsServerConfig != null && dsServerConfig.Tables.Count >0)
			{
				dtServerConfig = dsServerConfig.Tables[0];
				if (dtServerConfig != null && dtServerConfig.Rows.Count > 0)
				{
					// Only the first row is read. A NULL value becomes an empty string through
					// ToString, and Convert.ToInt32 throws a FormatException on that.
					iNextTokencodeMode = Convert.ToInt32(dtServerConfig.Rows[0]["iNextTokencodeMode"].ToString());
				}
			}
			return (iNextTokencodeMode);
		}

		/// <summary>
		/// 获取令牌总数
		/// </summary>
		/// <returns>int</returns>
		public int Get_TokenCount()
		{
			// The value 10 is returned when the dataset has no table or no row.
			int count = 10;
			
			DataSet dsCurTokenCount = new DataSet();
			DataTable dtCurTokenCount = new DataTable();

			// No try block surrounds this call, so database errors reach the caller.
			dsCurTokenCount = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_COUNT);
			if (dsCurTokenCount != null && dsCurTokenCount.Tables.Count >0)
			{
				dtCurTokenCount = dsCurTokenCount.Tables[0];
				if (dtCurTokenCount != null && dtCurTokenCount.Rows.Count > 0)
				{
					count = Convert.ToInt32(dtCurTokenCount.Rows[0]["countNum"].ToString());
				}
			}
			return (count);
		}

		/// <summary>
		/// 获取满足查询条件的令牌
		/// </summary>
		/// <param name="engineID"></param>
		/// <param name="tokenType"></param>
		/// <param name="tokenSN"></param>
		/// <returns></returns>
		public DataTable GetTokenBySearchCondition(string engineID,string tokenType,string tokenSN)
		{
			// The always-true "1=1" lets every optional filter be appended as " and ...",
			// whichever of them are present.
			string strSQL = "select * from token_stat where 1=1 ";
			DB2Parameter[] parameters = new DB2Parameter[0];
			
			// Convert.ToInt32 runs before the query, outside the try, so a non-numeric engineID
			// throws a FormatException to the caller. The same holds for tokenType below.
			if (engineID != null && engineID.Length > 0)
			{
				strSQL = strSQL + " and iEngineID=" + Convert.ToInt32(engineID);
			}
			if (tokenType != null && tokenType.Length > 0)
			{
				strSQL = strSQL + " and iTokenType=" + Convert.ToInt32(tokenType);
			}
			if (tokenSN != null && tokenSN.Length > 0)
			{
				// Only the serial is passed as a parameter. The numeric filters are placed in the
				// SQL text as converted integers.
				strSQL = strSQL + " and chTokenSN like @chTokenSN";
				parameters = new DB2Parameter[] { new DB2Parameter("@chTokenSN", DB2Type.VarChar) };
				// The wildcards on both sides give a substring match. For example, "123" matches
				// "A1234" as well as "123000".
				parameters[0].Value = "%" + tokenSN + "%";
			}
			// Rows come back sorted by engine, then type, then serial.
			strSQL = strSQL + " order by iEngineID, iTokenType, chTokenSN";
			
			DataSet dsTmp = new DataSet();
			DataTable dt = new DataTable();

			try
			{
				dsTmp = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, strSQL, parameters);
			}
			catch(Exception e)
			{
				// Application.Exit returns to this method. dsTmp still holds the empty DataSet
				// created above, so the method returns an empty DataTable.
				MessageBox.Show("操作数据库错误：" + e.ToString());
				Application.Exit();
			}
			if (dsTmp != null && dsTmp.Tables.Count >0)
			{
				dt = dsTmp.Tables[0];
			}
			return (dt);
		}
		
		/// <summary>
		/// 根据时间查询
		/// </summary>
		/// <param name="engineID"></param>
		/// <param name="tokenType"></param>
		/// <param name="dtime">就是Deathtime- Now  天数</param>
		/// <returns></returns>
		public DataTable GetTokenByTime(string engineID,string tokenType,string dtime)
		{
			string strSQL = "select * from token_stat where 1=1 ";
			string nowTime;
			
			// This text sets the lower bound when dtime is given.
			nowTime  = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

			if (engineID != null && engineID.Length > 0)
			{
				strSQL = strSQL + " and iEngineID=" + Convert.ToInt32(engineID);
			}
			if (tokenType != null && tokenType.Length > 0)
			{
				strSQL = strSQL + " and iTokenType=" + Convert.ToInt32(tokenType);
			}
            // The comparisons are made on text. They follow time order because both sides use the
            // zero-padded "yyyy-MM-dd HH:mm:ss" format.
            if (dtime != null && dtime.Length > 0)
            {
				DateTime now = DateTime.Now ;

				// dtime is read as a number of days, and fractions and negative values are
				// accepted. For example, "30" selects tokens whose death time falls after now and
				// before now plus 30 days. A negative value puts the end before now, so no row can
				// match. Non-numeric text throws a FormatException, which this method does not
				// catch.
				DateTime endTime = now.AddDays(Convert.ToDouble(dtime));
				dtime = endTime.ToString("yyyy-MM-dd HH:mm:ss" );

                // Both bounds are exclusive, so a death time equal to either bound is not
                // returned.
                strSQL = strSQL + " and chDeathTime < '" + dtime + "' and chDeathTime > '" + nowTime + "'";
            }
			else
			{
				// Without dtime, only tokens whose death time is already before the current time
				// are selected.
				dtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				strSQL = strSQL + " and chDeathTime < '" + dtime + "'";
			}

			strSQL = strSQL + " order by iEngineID, iTokenType, chTokenSN";

			DataSet dsTmp = new DataSet();
			DataTable dt = new DataTable();

			try
			{
				// Every filter is already part of the SQL text, so no parameters are passed.
				dsTmp = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, strSQL);
			}
			catch(Exception e)
			{
				// After Exit returns, the method falls through and returns the empty DataTable.
				MessageBox.Show("操作数据库错误：" + e.ToString());
				Application.Exit();
			}
			if (dsTmp != null && dsTmp.Tables.Count >0)
			{
				dt = dsTmp.Tables[0];
			}
			return (dt);
		}

		//----------------------------------------------------------------------------
		
		#region Common method

		public void CommonGet(RALNEZO.Model.Token_Stat info, DB2DataReader reader)
		{
			if (info == null)
			{
				info = new RALNEZO.Model.Token_Stat();
			}
			// A null reader returns at once and leaves info unchanged.
			if (reader == null) return; 

			try
			{
				// Integer columns go through Convert.ToInt32, so a NULL in any of them throws an
				// exception, which reaches the caller.
				info.IEngineID = Convert.ToInt32(reader["iEngineID"]);
				// For the text columns, ToString turns a database NULL into an empty string.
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
				info.IErrorCounts = Convert.ToInt32(reader["iErrorCounts"]);
				info.ChServiceCode = reader["chServiceCode"].ToString();
				info.ChBirthTime = reader["chBirthTime"].ToString();
				info.ChDeathTime = reader["chDeathTime"].ToString();
				info.ChImportTime = reader["chImportTime"].ToString();
				info.ChReserved = reader["chReserved"].ToString();
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		#endregion
	}
}
