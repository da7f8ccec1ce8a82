/*
 * Stores and reads RSA token records in the MySQL table rsa_token, and on bulk import writes a
 * matching status row and, when a branch is named, a distribution row. Batch methods open one
 * connection and pass it to the protected Insert and Delete overloads, so every row in a batch
 * shares it; single-row calls pass null and let SqlHelper open its own. Birth and death times are
 * stored as seconds since 1986-01-01 after an 8-hour shift back, and CommonGet adds the same 8
 * hours when reading, so the two conversions round-trip.
 */
using System;
using System.Collections;
using System.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.Database.DBData;
using RALNEZO.CommLib;
using System.Windows.Forms;
using RALNEZO.DBInterface;
using System.Security.Cryptography;
using System.Text;
using RALNEZO.Model;

namespace RALNEZO.DBMysql
{
	/// <summary>
	/// Data Table rsa_token
	/// </summary>
	public class Rsa_Tokens:IRsa_Tokens
	{
		#region	Const
		/// <summary>
		/// Lists 25 columns in the same order as the parameter arrays built in Insert and Update;
		/// the parameters bind by name, so that order only matters for the index-based value
		/// assignments.
		/// </summary>
		protected const string  SQL_TOKEN_INSERT		= "insert into rsa_token(iSerialNumber,iDsInt,iLastLogin,iLenPrn,iBirth,iDeath,chReserved,chLoginID,chUserName,cHexPrn,cPcard,cNewPin,cEnabled,cAssigned,cTokenType,cPrnMode,chPrivateData,cDbFormat,cPinDisabled,chSerialNumber,chFirstName,iUserIndexInt,chUserIndexString,chDeviceID,chNickName) values(?iSerialNumber,?iDsInt,?iLastLogin,?iLenPrn,?iBirth,?iDeath,?chReserved,?chLoginID,?chUserName,?cHexPrn,?cPcard,?cNewPin,?cEnabled,?cAssigned,?cTokenType,?cPrnMode,?chPrivateData,?cDbFormat,?cPinDisabled,?chSerialNumber,?chFirstName,?iUserIndexInt,?chUserIndexString,?chDeviceID,?chNickName)";
		/// <summary>
		/// Matches rows on iSerialNumber, the integer form of the serial, not on iID, so Update
		/// changes only an existing row whose integer serial equals the one given.
		/// </summary>
		protected const string  SQL_TOKEN_UPDATE		= "update rsa_token set iDsInt=?iDsInt,iLastLogin=?iLastLogin,iLenPrn=?iLenPrn,iBirth=?iBirth,iDeath=?iDeath,chReserved=?chReserved,chLoginID=?chLoginID,chUserName=?chUserName,cHexPrn=?cHexPrn,cPcard=?cPcard,cNewPin=?cNewPin,cEnabled=?cEnabled,cAssigned=?cAssigned,cTokenType=?cTokenType,cPrnMode=?cPrnMode,chPrivateData=?chPrivateData,cDbFormat=?cDbFormat,cPinDisabled=?cPinDisabled,chSerialNumber=?chSerialNumber,chFirstName=?chFirstName,iUserIndexInt=?iUserIndexInt,chUserIndexString=?chUserIndexString,chDeviceID=?chDeviceID,chNickName=?chNickName where iSerialNumber=?iSerialNumber";
		protected const string  SQL_TOKEN_GET_BY_ID 	= "select * from rsa_token where iID=?ID";
		protected const string  SQL_TOKEN_GET_BY_SERIAL = "select * from rsa_token where chSerialNumber=?SerialNum";
		/// <summary>
		/// Compares chSerialNumber as strings, so the inclusive range is lexical and both bounds
		/// need the same padded form that Gets builds with FormTokenCode.
		/// </summary>
		protected const string  SQL_TOKEN_FROM_TO       = "select * from rsa_token where chSerialNumber>=?SerialNum1 and chSerialNumber<=?SerialNum2 order by chSerialNumber asc";
		protected const string  SQL_TOKEN_DELETE 		= "delete from rsa_token where iID=?ID"; 
		protected const string  SQL_TOKEN_GETS			= "select * from rsa_token order by chSerialNumber asc";

		#endregion

		public void BatchInsert(ArrayList		tokens,
								string			isEnable,
								ref int			curWriteSum)
		{
			// Reset before the null check, so a null list reports zero written; the ref value
			// counts up as rows succeed, so after an exception it still holds the rows written
			// before the failure.
			curWriteSum = 0;

			if(tokens==null)
				return;

			try
			{
				using (MySqlConnection cn = new MySqlConnection(SqlHelper.ConnectionString))
				{
					cn.Open();
					foreach(SDToken info in tokens)
					{
						// Insert returns an error code instead of throwing for a duplicate serial
						// or a failed statement, so such tokens are skipped and the loop goes on
						// with the next one.
						int ret = Insert(info,isEnable,cn);
						if(ret == (int)ErrorCode.E_SUCCESS)
							curWriteSum ++;
					}
					cn.Close();
				}
			}
			catch (Exception ex)
			{
				// Errors are shown in a message box and not rethrown; the caller sees only the
				// partial curWriteSum.
				MessageBox.Show("操作数据库错误：" + ex.ToString());
			}
			
		}

		public void BatchInsert1(	ArrayList		tokens,
			string			tempPassword,
			string			isDisable,
			string			assignTO,
			ref int			curWriteSum)
		{
			Token_Stats tokenStats = new Token_Stats();
			Token_Stat stat = new Token_Stat();

			Branch_Infos		branch_infos	 = new Branch_Infos();
			Token_Distributes distributes = new Token_Distributes();
			Token_Distribute distribute = new Token_Distribute();
			int		branchID = 0;
			// The branch is looked up only for a non-empty name; a zero branchID later means no
			// distribution rows are written.
			if(assignTO!="")
			{
				branchID =  branch_infos.Get(assignTO);
			}


			curWriteSum = 0;
			if(tokens==null)
				return;

			try
			{
				using (MySqlConnection cn = new MySqlConnection(SqlHelper.ConnectionString))
				{
					cn.Open();
					foreach(SDToken info in tokens)
					{
						// The status and distribution rows below are written only after the
						// rsa_token insert succeeds, and they use the same open connection.
						int ret = Insert(info,isDisable,cn);
						if(ret == (int)ErrorCode.E_SUCCESS)
						{
							// assignTO is passed on so the status row records whether this token
							// was handed to a branch.
							stat = CreateTokenStat(info,isDisable,tempPassword,assignTO);
							tokenStats.Insert(stat,cn);


							//如果指定了数据库标识，则提交token和数据库的对应关系
							if(branchID>0)
							{
								distribute = this.CreateToken_Distribute(info,branchID);
								distributes.Insert(distribute,cn);
							}


							curWriteSum ++;
						}
					}
					cn.Close();
				}
			}
			catch (Exception ex)
			{
				MyLog.Log("Insert data to rsa_token error:" + ex.Message);
				// Unlike BatchInsert, failures are logged and rethrown, so the caller must handle
				// them; curWriteSum still holds the count reached so far.
				throw;
			}
	
		}

		/// <summary>
		/// 构建Token分发的信息
		/// </summary>
		public Token_Distribute CreateToken_Distribute(SDToken token,int iBranchID)
		{
			Token_Distribute info = new Token_Distribute();
			info.IEngineID			= 2;// 目前系统只支持一个Engine
			info.IBranchID			= iBranchID;
			// Keeps only the first 12 characters of the serial, the same key that Insert writes to
			// chSerialNumber; a shorter serial makes Substring throw.
			info.ChTokenSN			= token.chSerialNum.Substring(0,12);
			info.IBindFlag			= 0;

			// Records the local time of the call as the distribution time.
			info.ChDistributeTime	= DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			info.ITokenType			= 0;
			info.ChStateFlag		= "";
			info.ChReserved         = "";


			return info;
		}

		/// <summary>
		/// 创建Token的状态信息
		/// </summary>
		/// <param name="isDisable">选择显示"口令不可用"为"1",不显示"口令不可用"",null为Text</param>
		/// <param name="temppassword">临时口令</param>
		public Token_Stat CreateTokenStat(SDToken token,string isDisable, string temppassword, string assignTo)
		{
			Token_Stat info = new Token_Stat();
			DateTime dateTime = System.DateTime.Now;
			string dateStr = dateTime.ToString("yyyy-MM-dd HH:mm:ss");

			info.IEngineID			= 2;// 目前系统只支持一个Engine
			info.ChTokenSN			= token.chSerialNum.Substring(0,12);
			info.ITokenType			= 0;
			info.CDestroyed			= "0";
			// Each time field below gets the same timestamp taken once at the start of the method,
			// even for states that are set to "0".
			info.ChDestroyedTime	= dateStr;
			// The mapping is inverted: isDisable "1" stores CDisabled "0", and any other value,
			// null included, stores "1".
			if(isDisable == "1")
				info.CDisabled		= "0";
			else
				info.CDisabled		= "1";
			info.ChDisabledTime		= dateStr;
			info.CLost				= "0";
			info.ChLostTime			= dateStr;
			info.CLock				= "0";
			info.ChLockTime			= dateStr;

			string saltStr			= "032848";
			// The static, temporary and service codes are each hashed with the same salt appended
			// before MD5Code.
			string temp             = "000000" + saltStr;
			info.ChStaticPwd		= MD5Code(temp);

			temp = temppassword + saltStr;
			info.ChTempPwd			= MD5Code(temp);

			info.CTempEnabled		= "0";
			info.IErrorCounts		= 0;

			temp                    = "1234567890987654321" + saltStr;
			info.ChServiceCode      = MD5Code(temp);


			// Applies the same 8-hour shift back that Insert uses before converting birth and
			// death times to seconds.
			info.ChBirthTime		= token.dateBirth.AddHours(-8).ToString("yyyy-MM-dd HH:mm:ss");
			info.ChDeathTime		= token.dateDeath.AddHours(-8).ToString("yyyy-MM-dd HH:mm:ss");
			info.ChImportTime		= dateStr;
			// A null assignTo also differs from "", so it marks the token as distributed too.
			if(assignTo!="")
				info.ChReserved		= "1";//填在分发给某代理商的Token,这个字段置"1"
			else
				info.ChReserved		= "0";//未分发的Token当前设为0

			return info;
		}

		public static string MD5Code(string CryptText)
		{
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			// Encoding.Default uses the system code page, so non-ASCII input hashes differently on
			// machines with different code pages.
			Byte[] result = Encoding.Default.GetBytes(CryptText);
			result=md5.ComputeHash(result);
			StringBuilder sb = new StringBuilder();
			foreach (Byte n in result)
			{
				// Two lowercase hex digits per byte, then uppercased below, so the 16-byte MD5
				// hash becomes a 32-character uppercase string.
				sb.AppendFormat("{0:x2}", n);
			}
			return sb.ToString().ToUpper();
		}

		/// <summary>
		/// Insert a record.
		/// </summary>
		public int Insert(SDToken info)
		{
			// Passes null for the connection, so the existence check and the insert each run on
			// connections SqlHelper opens itself.
			return Insert(info,"0",null);
		}


	
		protected int Insert(SDToken info,string isEnable, MySqlConnection cn)
		{
			int nRet = (int)ErrorCode.E_SUCCESS;
			SDToken existInfo= null;
			try
			{
				// The duplicate check calls Get, which always opens its own connection even when
				// cn is supplied; any lookup failure is reported as a DB error and nothing is
				// written.
				existInfo= Get(info.chSerialNum);
			}
			catch
			{
				return (int)ErrorCode.DB;
			}
			// A token whose serial is already stored is not written again, and the caller gets
			// DB_TOKEN_EXIST.
			if(existInfo != null)
				return (int)ErrorCode.DB_TOKEN_EXIST;

			MySqlParameter[] parms = new MySqlParameter[]{
															 new MySqlParameter("?iSerialNumber", MySqlDbType.Int32),
															 new MySqlParameter("?iDsInt", MySqlDbType.Int32),
															 new MySqlParameter("?iLastLogin", MySqlDbType.Int32),
															 new MySqlParameter("?iLenPrn", MySqlDbType.Int32),
															 new MySqlParameter("?iBirth", MySqlDbType.Int32),
															 new MySqlParameter("?iDeath", MySqlDbType.Int32),
															 new MySqlParameter("?chReserved", MySqlDbType.VarChar,12),
															 new MySqlParameter("?chLoginID", MySqlDbType.VarChar,49),
															 new MySqlParameter("?chUserName", MySqlDbType.VarChar,25),
															 new MySqlParameter("?cHexPrn", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cPcard", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cNewPin", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cEnabled", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cAssigned", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cTokenType", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cPrnMode", MySqlDbType.VarChar,1),
															 new MySqlParameter("?chPrivateData", MySqlDbType.VarChar,244),
															 new MySqlParameter("?cDbFormat", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cPinDisabled", MySqlDbType.VarChar,1),
															 new MySqlParameter("?chSerialNumber", MySqlDbType.VarChar,13),
															 new MySqlParameter("?chFirstName", MySqlDbType.VarChar,50),
															 new MySqlParameter("?iUserIndexInt", MySqlDbType.Int32),
															 new MySqlParameter("?chUserIndexString", MySqlDbType.VarChar,12),
															 new MySqlParameter("?chDeviceID", MySqlDbType.VarChar,24),
															 new MySqlParameter("?chNickName", MySqlDbType.VarChar,24)
														 };

			// The serial must parse as a base-10 Int32; this and the Substring calls below run
			// outside the try, so bad input throws to the caller instead of returning a code.
			parms[0].Value			= Convert.ToInt32(info.chSerialNum);
			parms[1].Value			= 60;			//ds interval
			parms[2].Value			= 0;			//last login
			parms[3].Value			= 6;			// display code num
			// For a birth of 1986-01-02 08:00:00, the shift gives 1986-01-02 00:00:00 and
			// getSeconds returns 86400.
			parms[4].Value			= getSeconds("1986-01-01 00:00:00",info.dateBirth.AddHours(-8).ToString());	//birth
			parms[5].Value			= getSeconds("1986-01-01 00:00:00",info.dateDeath.AddHours(-8).ToString());	//Death
			parms[6].Value			= "";           // reserved
			// With isEnable "1" the row gets a login id, a user name and cEnabled "1"; any other
			// value leaves the first two empty and cEnabled "0".
			if(isEnable=="1")
				parms[7].Value		= "2";// login id
			else
				parms[7].Value	    = ""; // login id	
			if(isEnable=="1")
				parms[8].Value		= "RALNEZO";	// user name
			else
				parms[8].Value	    = "";	// user name
			
			parms[9].Value			= "0";	// hex print mode
			parms[10].Value			= "0";	// pcard mode
			parms[11].Value			= "1";	// new pin mode
			
			if(isEnable=="1")
				parms[12].Value     = "1";	// enable
			else
				parms[12].Value		= "0";	// enable

			parms[13].Value			= "0";	// assigned
			parms[14].Value			= "2";	// token type
			parms[15].Value			= "0";	// print mode
			// Requires at least 244 characters in the security block, or Substring throws; Update
			// stores the block without trimming it.
			parms[16].Value			= info.chSecurityBlock.Substring(0,244);	// private data
			MyLog.Log("Mysql:SN="+info.chSerialNum);
			parms[17].Value			= "2";	// db format
			parms[18].Value			= "0";	// pin disabled

			parms[19].Value			= info.chSerialNum.Substring(0,12);
			parms[20].Value			= "";
			parms[21].Value			= 0;
			parms[22].Value			= "";
			parms[23].Value			= "";
			parms[24].Value			= "";


			try
			{ 
				int ret = 0;
				// A null connection lets SqlHelper open one for this statement; a supplied
				// connection must already be open and stays owned by the caller.
				if(cn == null)
					ret = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_INSERT,parms);
				else
					ret = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_INSERT,parms);

				// Zero affected rows counts as a failed insert and returns DB_INSERT.
				if(ret <= 0)
				{
					nRet = (int)ErrorCode.DB_INSERT;
				}
				return nRet;
			}
			catch(Exception ex)
			{
				MyLog.Log("Insert data to rsa_token error:" + ex.Message);
				return (int)ErrorCode.DB;
			}
		}

		public int getSeconds(string date1, string date2)
		{
			// Both strings are parsed with the current culture, so date2, built by
			// DateTime.ToString, must be in a form Convert.ToDateTime reads back.
			DateTime D1=Convert.ToDateTime(date1);
			DateTime D2=Convert.ToDateTime(date2);
			TimeSpan span=D2-D1;
			// Convert.ToInt32 rounds fractional seconds and throws OverflowException for spans
			// beyond the Int32 range.
			return Convert.ToInt32(span.TotalSeconds);
		}

		/// <summary>
		/// Rewrites every column of the row matched by the integer serial; login id, user name and
		/// the other fixed fields are always overwritten with constants, and only the enabled flag,
		/// dates and private data come from info.
		/// </summary>
		public int Update(SDToken info)
		{
			int nRet = (int)ErrorCode.E_SUCCESS;
			MySqlParameter[] parms = new MySqlParameter[]{															 
															 new MySqlParameter("?iSerialNumber", MySqlDbType.Int32),
															 new MySqlParameter("?iDsInt", MySqlDbType.Int32),
															 new MySqlParameter("?iLastLogin", MySqlDbType.Int32),
															 new MySqlParameter("?iLenPrn", MySqlDbType.Int32),
															 new MySqlParameter("?iBirth", MySqlDbType.Int32),
															 new MySqlParameter("?iDeath", MySqlDbType.Int32),
															 new MySqlParameter("?chReserved", MySqlDbType.VarChar,12),
															 new MySqlParameter("?chLoginID", MySqlDbType.VarChar,49),
															 new MySqlParameter("?chUserName", MySqlDbType.VarChar,25),
															 new MySqlParameter("?cHexPrn", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cPcard", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cNewPin", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cEnabled", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cAssigned", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cTokenType", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cPrnMode", MySqlDbType.VarChar,1),
															 new MySqlParameter("?chPrivateData", MySqlDbType.VarChar,244),
															 new MySqlParameter("?cDbFormat", MySqlDbType.VarChar,1),
															 new MySqlParameter("?cPinDisabled", MySqlDbType.VarChar,1),
															 new MySqlParameter("?chSerialNumber", MySqlDbType.VarChar,13),
															 new MySqlParameter("?chFirstName", MySqlDbType.VarChar,50),
															 new MySqlParameter("?iUserIndexInt", MySqlDbType.Int32),
															 new MySqlParameter("?chUserIndexString", MySqlDbType.VarChar,12),
															 new MySqlParameter("?chDeviceID", MySqlDbType.VarChar,24),
															 new MySqlParameter("?chNickName", MySqlDbType.VarChar,24)
														 };
			
			parms[0].Value			= Convert.ToInt32(info.chSerialNum);
			parms[1].Value			= 60;			//ds interval
			parms[2].Value			= 0;			//last login
			parms[3].Value			= 6;			// display code num
			parms[4].Value			= getSeconds("1986-01-01 00:00:00",info.dateBirth.AddHours(-8).ToString());	//birth
			parms[5].Value			= getSeconds("1986-01-01 00:00:00",info.dateDeath.AddHours(-8).ToString());	//Death
			parms[6].Value			= "";           // reserved
			parms[7].Value			= "2";			// login id
			parms[8].Value			= "rsa";		// user name
			parms[9].Value			= "0";			// hex print mode
			parms[10].Value			= "0";			// pcard mode
			parms[11].Value			= "1";			// new pin mode
			parms[12].Value			= info.bEnabled ? "1" : "0";// enable
			parms[13].Value			= "0";			// assigned
			parms[14].Value			= "2";			// token type
			parms[15].Value			= "0";			// print mode
			parms[16].Value			= info.chSecurityBlock;	// private data
			parms[17].Value			= "2";			// db format
			parms[18].Value			= "0";			// pin disabled
			
			parms[19].Value			= info.chSerialNum.Substring(0,12);
			parms[20].Value			= "";
			parms[21].Value			= 0;
			parms[22].Value			= "";
			parms[23].Value			= "";
			parms[24].Value			= "";
			
			
			try
			{ 
				int ret = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_UPDATE, parms);
				// Zero affected rows, for example when no row has that integer serial, returns
				// DB_INSERT even though this is an update.
				if(ret <= 0)
				{
					nRet = (int)ErrorCode.DB_INSERT;
				}
				
				return nRet;
			}
			catch
			{
				return (int)ErrorCode.DB;
			}
		}

		public SDToken Get(int id)
		{
			MySqlParameter[] parms = new MySqlParameter[]{
															 new MySqlParameter("?ID", MySqlDbType.Int32)};
			parms[0].Value = id;
			
			SDToken info= null;
			try
			{
				using(MySqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_GET_BY_ID,parms))
				{					
					// Only the first matching row is read; a missing id returns null rather than
					// throwing.
					if(reader.Read())
					{
						info = new SDToken();										
						CommonGet(info,reader);
					}
					reader.Close();
				}
			}
			catch(Exception ex )
			{
				throw ex;
			}
			
			return info;
		}
		public SDToken Get(string tokenSerial)
		{
			MySqlParameter[] parms = new MySqlParameter[]{
															 new MySqlParameter("?SerialNum", MySqlDbType.VarChar, 12)};
			parms[0].Value = tokenSerial;
			
			SDToken info= null;
			try
			{
				// Insert relies on this returning null for an unknown serial to decide whether a
				// token is new.
				using(MySqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_GET_BY_SERIAL,parms))
				{					
					if(reader.Read())
					{
						info = new SDToken();										
						CommonGet(info,reader);
					}
					reader.Close();
				}
			}
			catch(Exception ex )
			{
				throw ex;
			}
			
			return info;
		}

		public ArrayList Gets(string tokenSerial1,string tokenSerial2)
		{
			MySqlParameter[] parms = new MySqlParameter[]{
															 new MySqlParameter("?SerialNum1", MySqlDbType.VarChar, 12),
															 new MySqlParameter("?SerialNum2", MySqlDbType.VarChar, 12)};
			parms[0].Value = Common.FormTokenCode(tokenSerial1);
			// An empty upper bound is replaced by the largest token code, so the range runs from
			// the first serial to the end.
			parms[1].Value = tokenSerial2.Length > 0 ? Common.FormTokenCode(tokenSerial2) : Common.GetMaxTokenCode();
			
			ArrayList		infolist = null;

			try
			{
				using(MySqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_FROM_TO,parms))
				{					
					// The list is created only when rows exist, so an empty range returns null
					// rather than an empty list, and callers must check for null.
					if(reader.HasRows)
					{
						infolist = new ArrayList();
					}
					while(reader.Read())
					{
						SDToken info=new SDToken();										
						CommonGet(info,reader);
						infolist.Add(info);
					}
					reader.Close();
				}
			}
			catch(Exception ex )
			{
				throw ex;
			}
			
			return infolist;
		}
		public void BatchDelete(ArrayList infos)
		{
			if(infos == null)
				return;
			
			using (MySqlConnection cn = new MySqlConnection(SqlHelper.ConnectionString))
			{
				cn.Open();
				// Delete return codes are ignored, and with no try block any connection or
				// statement error propagates to the caller.
				foreach(SDToken info in infos)
				{
					Delete(info.iID,cn);
				}
				cn.Close();
				
			}	
		}
		

		public int Delete(int id)
		{
			return Delete(id,null);
		}

		protected int Delete(int id,MySqlConnection cn)
		{	
			int nRet = (int)ErrorCode.E_SUCCESS;
			MySqlParameter[] parms = new MySqlParameter[]{
															 new MySqlParameter("?ID", MySqlDbType.Int32)
														 };
			parms[0].Value				= id;
	
			try
			{
				int ret = 0;
				if(cn == null)
					ret = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DELETE,parms);
				else
					ret = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_DELETE,parms);
				// Zero affected rows, meaning no row had that id, is reported with the DB_INSERT
				// code.
				if(ret <= 0)
				{
					nRet = (int)ErrorCode.DB_INSERT;
				}
				return nRet;
			}
			catch
			{
				return (int)ErrorCode.DB;
			}
		}

		public ArrayList Gets()
		{
			ArrayList		infolist = null;
			
			try
			{
				using(MySqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_GETS))
				{					
					// As in the range query, an empty table returns null rather than an empty
					// list.
					if(reader.HasRows)
					{
						infolist = new ArrayList();
					}
					while(reader.Read())
					{
						SDToken info=new SDToken();										
						CommonGet(info,reader);
						infolist.Add(info);
					}
					reader.Close();
				}
			}
			catch(Exception ex )
			{
				throw ex;
			}
			
			return infolist;
		}


		public static void CommonGet(SDToken info, MySqlDataReader reader)
		{
			// Reassigning the parameter does not reach the caller, so callers must pass an
			// existing SDToken for the values to be visible.
			if(info == null)
				info = new SDToken();										
			
			if(reader == null)
				return;
			try
			{
				info.iID				= Convert.ToInt32(reader["iID"]);
				info.chSerialNum		= reader["chSerialNumber"].ToString();
				int birthSecond			= Convert.ToInt32(reader["iBirth"]);
				// Reverses Insert's conversion: 86400 stored seconds gives 1986-01-02 00:00:00,
				// plus 8 hours gives 1986-01-02 08:00:00.
				info.dateBirth			= Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(birthSecond).AddHours(8);
				int deathSecond			= Convert.ToInt32(reader["iDeath"]);
				info.dateDeath			= Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(deathSecond).AddHours(8);
				info.chNickname			= reader["chNickName"].ToString();
				info.iNumDigits			= Convert.ToInt32(reader["iLenPrn"]);
				info.btDBFormat			= Convert.ToByte(reader["cDbFormat"]);
				info.chDeviceID			= reader["chDeviceID"].ToString();
				info.iInterval			= Convert.ToInt32(reader["iDsInt"]);
				// The one-character flag columns are parsed as integers, so "0" gives false and
				// any other number gives true; a non-numeric value throws.
				info.bNewPINMode		= Convert.ToBoolean(Convert.ToInt32(reader["cNewPin"]));
				info.bPcard				= Convert.ToBoolean(Convert.ToInt32(reader["cPcard"]));
				info.bPinDisabledFlag	= Convert.ToBoolean(Convert.ToInt32(reader["cPinDisabled"]));
				// The user id is not read from the row and is always set to zero.
				info.iUserID			= 0;
				info.bEnabled			= Convert.ToBoolean(Convert.ToInt32(reader["cEnabled"]));
				info.bHexPrn			= Convert.ToBoolean(Convert.ToInt32(reader["cHexPrn"]));
				int lastLoginSecond     = Convert.ToInt32(reader["iLastLogin"]);
				info.dateLastLogin		= Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(lastLoginSecond).AddHours(8);
				
				// Both values come from one-character text columns, so each must hold a single
				// digit or the conversion throws.
				info.iNextTCodeStatus	= Convert.ToInt32(reader["cPrnMode"]);
				info.iType				= Convert.ToInt32(reader["cTokenType"]);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}		
	}
}
