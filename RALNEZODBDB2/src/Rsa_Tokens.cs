/*
 * Reads and writes rows of the rsa_token table in DB2 and, for bulk imports, the matching
 * token-status and distribution records. Single-row calls go through SqlHelper with the configured
 * connection string. The batch methods open one DB2Connection and hand it to the protected Insert
 * and Delete overloads, so every row in a batch shares that connection. Insert first looks the
 * serial up with Get and refuses duplicates, then binds 25 parameters, most of them fixed values.
 * Birth, death and last-login times are stored as whole seconds from 1986-01-01 00:00:00 after an
 * 8-hour shift, and CommonGet reverses both steps when rows are read back into SDToken objects.
 */
using System;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using IBM.Data.DB2;

using RALNEZO.Database.DBData;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;
using RALNEZO.Model;


namespace RALNEZO.DBDB2
{
	/// <summary>
	/// Token对象的数据库操作类
	/// </summary>
	public class Rsa_Tokens:IRsa_Tokens
	{
		/// <summary>
		/// Its 25 placeholders match, by name and in the same order, the paras array built in
		/// Insert. That array must keep exactly 25 entries if a column is added or removed.
		/// </summary>
		protected const string SQL_TOKEN_INSERT = "insert into rsa_token" +
			"(iSerialNumber,iDsInt,iLastLogin,iLenPrn,iBirth,iDeath,chReserved,chLoginID,chUserName,cHexPrn,cPcard,cNewPin," +
			"cEnabled,cAssigned,cTokenType,cPrnMode,chPrivateData,cDbFormat,cPinDisabled,chSerialNumber,chFirstName,iUserIndexInt,chUserIndexString,chDeviceID,chNickName)" + 
			" values(@iSerialNumber,@iDsInt,@iLastLogin,@iLenPrn,@iBirth,@iDeath,@chReserved,@chLoginID,@chUserName,@cHexPrn,@cPcard,"
			+ "@cNewPin,@cEnabled,@cAssigned,@cTokenType,@cPrnMode,@chPrivateData,@cDbFormat,@cPinDisabled,@chSerialNumber,@chFirstName,"
			+ "@iUserIndexInt,@chUserIndexString,@chDeviceID,@chNickName)";
		/// <summary>
		/// Rows are matched on the integer iSerialNumber, not on iID. A serial with no row changes
		/// nothing, and Update reports that as E_UPDATE_FAILED.
		/// </summary>
		protected const string SQL_TOKEN_UPDATE = "update rsa_token set iDsInt=@iDsInt,iLastLogin=@iLastLogin,"
			+ "iLenPrn=@iLenPrn,iBirth=@iBirth,iDeath=@iDeath,chReserved=@chReserved,chLoginID=@chLoginID,"
			+ "chUserName=@chUserName,cHexPrn=@cHexPrn,cPcard=@cPcard,cNewPin=@cNewPin,cEnabled=@cEnabled,"
			+ "cAssigned=@cAssigned,cTokenType=@cTokenType,cPrnMode=@cPrnMode,chPrivateData=@chPrivateData,"
			+ "cDbFormat=@cDbFormat,cPinDisabled=@cPinDisabled,chSerialNumber=@chSerialNumber,chFirstName=@chFirstName,"
			+ "iUserIndexInt=@iUserIndexInt,chUserIndexString=@chUserIndexString,chDeviceID=@chDeviceID,chNickName=@chNickName "
			+ "where iSerialNumber=@iSerialNumber";

		
		protected const string SQL_TOKEN_GET_BY_ID = "select * from rsa_token where iID=@ID";
		protected const string SQL_TOKEN_GET_BY_SERIAL = "select * from rsa_token where chSerialNumber=@SerialNum";
		/// <summary>
		/// Both bounds are inclusive and compared as strings, so the padding that Gets applies to
		/// the serials decides which rows fall inside the range.
		/// </summary>
		protected const string SQL_TOKEN_FROM_TO = "select * from rsa_token where chSerialNumber>=@SerialNum1 and chSerialNumber<=@SerialNum2 order by chSerialNumber asc";
		protected const string SQL_TOKEN_DELETE = "delete from rsa_token where iID=@ID";
		protected const string SQL_TOKEN_GETS = "select * from rsa_token order by chSerialNumber asc";
		public Rsa_Tokens()
		{

		}

		/// <summary>
		/// curWriteSum counts only rows that Insert reports as E_SUCCESS. Duplicates and per-row
		/// database errors are skipped and the loop goes on.
		/// </summary>
		public  void    BatchInsert ( System.Collections.ArrayList tokens, string isEnable, ref int curWriteSum )
		{
			// The count is reset before the null check, so a null list still leaves the caller
			// with 0.
			curWriteSum = 0;
            if ( tokens == null )  
            {
				return;
			}
			try{
				using(DB2Connection cn = new DB2Connection(SqlHelper.ConnectionString))
                { 
					cn.Open();
					int iRet;
					foreach(SDToken info in tokens)
					{
						// Insert catches its own execution errors, but its duplicate lookup and
						// its Substring and Convert calls run outside that catch. Their exceptions
						// end the loop here and reach the catch below, and curWriteSum keeps the
						// rows counted up to that point.
						iRet = Insert(info, isEnable, cn );
						if( iRet == (int)ErrorCode.E_SUCCESS ) curWriteSum++;
					}

					cn.Close();
				}
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("操作数据库发生错误："+ex.ToString());		
			}
		}

		/// <summary>
		/// Besides the token row, each inserted token gets a status record and, when assignTO names
		/// a branch, a distribution record, all on the same connection. No transaction is opened,
		/// so rows written before an exception stay in the database. Unlike BatchInsert, errors are
		/// logged and rethrown to the caller.
		/// </summary>
		public  void BatchInsert1 ( System.Collections.ArrayList tokens, string tempPassword, string isDisable, string assignTO, ref int curWriteSum )
		{
			Token_Stats       doToken_Stats       = new Token_Stats();
			Model.Token_Stat        mdToken_Stat        = new Model.Token_Stat();
			Branch_Infos     branch_Infos     = new Branch_Infos();
			Token_Distributes doToken_Distributes = new Token_Distributes();
			Model.Token_Distribute mdToken_Distribute = new Model.Token_Distribute();
			int idBranch = 0;
			// The branch id is looked up once for the whole batch, and only a result above 0 later
			// leads to distribution rows.
			if ( assignTO != "" )
			{
				idBranch = branch_Infos.Get(assignTO);
			}
			curWriteSum = 0;
            if ( tokens == null )  
            {
				return;
			}

			
			try
			{
				using(DB2Connection cn = new DB2Connection(SqlHelper.ConnectionString))
                { 
					cn.Open();
					int iRet;
					foreach(SDToken info in tokens)
					{
						// isDisable goes into Insert's isEnable argument: "1" writes cEnabled "1",
						// and CreateTokenStat turns the same "1" into CDisabled "0".
						iRet = Insert(info, isDisable, cn );
						if( iRet == (int)ErrorCode.E_SUCCESS )
						{
							mdToken_Stat = CreateTokenStat( info, isDisable , tempPassword, assignTO );
							doToken_Stats.Insert( mdToken_Stat, cn );
							if ( idBranch > 0  )
							{
								mdToken_Distribute = CreateToken_Distribute( info, idBranch );
								doToken_Distributes.Insert( mdToken_Distribute, cn );
							}
							
							curWriteSum++;
						}
					}
					cn.Close();
				}
			}
			catch(Exception ex)
			{
				MyLog.Log("Insert data to rsa_token error:"+ex.Message);		
				throw;
			}
		}

		/// <summary>
		/// Builds the distribution record in memory only and writes nothing. The serial must have
		/// at least 12 characters, and the timestamp is the local time at the moment of the call.
		/// </summary>
		public Model.Token_Distribute CreateToken_Distribute( SDToken token , int iBranchID )
		{
			Model.Token_Distribute info = new Model.Token_Distribute();
			info.IEngineID       = 2;
			info.IBranchID       = iBranchID;
			info.ChTokenSN       = token.chSerialNum.Substring(0,12);
			info.IBindFlag       = 0;
			info.ChDistributeTime= DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			info.ITokenType      = 0;
			info.ChStateFlag     = "";
			info.ChReserved      = "";
			return info;

		}
		/// <summary>
		/// Builds the status record in memory only. Every state timestamp and the import time share
		/// one local "now". The three stored codes are uppercase MD5 hex digests of a value with
		/// strSalt appended.
		/// </summary>
		public Model.Token_Stat CreateTokenStat( SDToken token, string isDisable, string temppassword, string assignTo )
		{
			Model.Token_Stat tokenstat = new Model.Token_Stat();
			string strNow, strCryptText, strSalt;
			DateTime dtNow = DateTime.Now;

			strNow = dtNow.ToString("yyyy-MM-dd HH:mm:ss");

			tokenstat.IEngineID = 2;
			tokenstat.ChTokenSN = token.chSerialNum.Substring(0,12);
			tokenstat.ITokenType = 0;

			tokenstat.CDestroyed = "0";
			tokenstat.ChDestroyedTime = strNow;
			// Example: isDisable "1" gives CDisabled "0"; any other value, including null, gives
			// "1".
			if ( isDisable == "1" )
				tokenstat.CDisabled = "0"; 
			else
				tokenstat.CDisabled = "1"; 

			tokenstat.ChDisabledTime = strNow;
			tokenstat.CLost = "0";
			tokenstat.ChLostTime = strNow;
			tokenstat.CLock = "0";
			tokenstat.ChLockTime = strNow;

			strSalt =  "SALT_PLACEHOLDER";
			strCryptText =  "000000"+strSalt;
			tokenstat.ChStaticPwd = MD5Code( strCryptText );

			strCryptText =  temppassword + strSalt ;
			tokenstat.ChTempPwd = MD5Code( strCryptText );
			tokenstat.CTempEnabled = "0";

			tokenstat.IErrorCounts  = 0;

			strCryptText =  "1234567890987654321"+strSalt;
			tokenstat.ChServiceCode = MD5Code( strCryptText );

			// The same 8-hour shift Insert applies before converting to seconds, but stored here
			// as formatted text.
			tokenstat.ChBirthTime = token.dateBirth.AddHours(-8).ToString("yyyy-MM-dd HH:mm:ss");
			tokenstat.ChDeathTime= token.dateDeath.AddHours(-8).ToString("yyyy-MM-dd HH:mm:ss");
			tokenstat.ChImportTime= strNow;
			// ChReserved is "1" exactly when a branch name was supplied. A null assignTo also
			// counts as supplied, because null != "" is true.
			if ( assignTo != "" )
				tokenstat.ChReserved = "1";
			else
				tokenstat.ChReserved = "0";

			return tokenstat;
		}

		/// <summary>
		/// Hashes the string's bytes in Encoding.Default, which on .NET Framework is the machine's
		/// ANSI code page. Non-ASCII input can therefore hash differently on machines with
		/// different code pages. The 16-byte digest becomes 32 hex digits, uppercased at the end.
		/// </summary>
		public static string MD5Code( string CryptText )
		{
			System.Security.Cryptography.MD5 md5
				= new System.Security.Cryptography.MD5CryptoServiceProvider();
			byte[] bCrypt = System.Text.Encoding.Default.GetBytes(CryptText);
			bCrypt = md5.ComputeHash(bCrypt);
			
			System.Text.StringBuilder strB = new System.Text.StringBuilder ();
			
			foreach(byte b in bCrypt)
			{
				strB.AppendFormat("{0:x2}",b);
			}

			return strB.ToString().ToUpper();
		}

		#region IRsa_Tokens 成员

		/// <summary>
		/// Passing "0" and no connection writes a disabled row with empty chLoginID and chUserName
		/// on a connection that SqlHelper manages.
		/// </summary>
		public int Insert(SDToken info)
		{
			return Insert( info, "0", null );
		}

		/// <summary>
		/// Returns E_ELEMENT_EXISTED when Get already finds the serial's first 12 characters,
		/// E_UPDATE_FAILED when no row is affected, and E_DB when execution throws. The serial must
		/// parse as Int32 and have at least 12 characters, and chSecurityBlock needs at least 244.
		/// Those conversions run before the try block, so their exceptions reach the caller.
		/// </summary>
		protected int Insert(SDToken info, string isEnable, DB2Connection cn )
		{
			int iRet = (int)ErrorCode.E_SUCCESS;

			// The lookup always opens its own connection from the connection string, even when cn
			// is given.
			SDToken existInfo = Get( info.chSerialNum );
			if( existInfo != null )
			{
				return (int)ErrorCode.E_ELEMENT_EXISTED;
			}

			DB2Parameter[] paras = new DB2Parameter[25];
			paras[0] = new DB2Parameter("@iSerialNumber",DB2Type.Integer);
			paras[0].Value = Convert.ToInt32(info.chSerialNum);
			paras[1] = new DB2Parameter("@iDsInt",DB2Type.Integer);
			paras[1].Value = 60;
			paras[2] = new DB2Parameter("@iLastLogin",DB2Type.Integer);
			paras[2].Value = 0;
			paras[3] = new DB2Parameter("@iLenPrn",DB2Type.Integer);
			paras[3].Value = 6;
			paras[4] = new DB2Parameter("@iBirth",DB2Type.Integer);
			// Example: a dateBirth of 1986-01-01 08:00:10 shifts to 00:00:10 and is stored as 10,
			// which CommonGet reads back as 08:00:10. ToString drops milliseconds.
			paras[4].Value = getSeconds( "1986-01-01 00:00:00" , info.dateBirth.AddHours(-8).ToString() );
			paras[5] = new DB2Parameter("@iDeath",DB2Type.Integer);
			paras[5].Value = getSeconds( "1986-01-01 00:00:00" , info.dateDeath.AddHours(-8).ToString() );
			paras[6] = new DB2Parameter("@chReserved",DB2Type.Char,12);
			paras[6].Value = "";
			paras[7] = new DB2Parameter("@chLoginID",DB2Type.Char,49);
			// With isEnable "1" the row gets chLoginID "2", chUserName "rsa" and cEnabled "1". Any
			// other value leaves the first two empty and cEnabled "0".
			if ( isEnable == "1" )
				paras[7].Value = "2";
			else
				paras[7].Value = "";
			paras[8] = new DB2Parameter("@chUserName",DB2Type.Char,25);
			if ( isEnable == "1" )
				paras[8].Value = "rsa";
			else
				paras[8].Value = "";
			paras[9] = new DB2Parameter("@cHexPrn",DB2Type.Char,1);
			paras[9].Value = "0";
			paras[10] = new DB2Parameter("@cPcard",DB2Type.Char,1);
			paras[10].Value = "0";
			paras[11] = new DB2Parameter("@cNewPin",DB2Type.Char,1);
			paras[11].Value = "1";
			paras[12] = new DB2Parameter("@cEnabled",DB2Type.Char,1);
			if ( isEnable == "1" )
				paras[12].Value = "1";
			else
				paras[12].Value = "0";
			paras[13] = new DB2Parameter("@cAssigned",DB2Type.Char,1);
			paras[13].Value = "0";
			paras[14] = new DB2Parameter("@cTokenType",DB2Type.Char,1);
			paras[14].Value = "2";
			paras[15] = new DB2Parameter("@cPrnMode",DB2Type.Char,1);
			paras[15].Value = "0";
			paras[16] = new DB2Parameter("@chPrivateData",DB2Type.Char,244);
			paras[16].Value = info.chSecurityBlock.Substring(0, 244);
			paras[17] = new DB2Parameter("@cDbFormat",DB2Type.Char,1);
			paras[17].Value = "2";
			paras[18] = new DB2Parameter("@cPinDisabled",DB2Type.Char,1);
			paras[18].Value = "0";
			paras[19] = new DB2Parameter("@chSerialNumber",DB2Type.Char,13);
			paras[19].Value = info.chSerialNum.Substring(0, 12);
			paras[20] = new DB2Parameter("@chFirstName",DB2Type.Char,50);
			paras[20].Value = "";
			paras[21] = new DB2Parameter("@iUserIndexInt",DB2Type.Integer);
			paras[21].Value = 0;
			paras[22] = new DB2Parameter("@chUserIndexString",DB2Type.Char,12);
			paras[22].Value = "";
			paras[23] = new DB2Parameter("@chDeviceID",DB2Type.Char,24);
			paras[23].Value = "";
			paras[24] = new DB2Parameter("@chNickName",DB2Type.Char,24);
			paras[24].Value = "";

			try{
				int tmpRet = 0;
				// A null cn lets SqlHelper open and close its own connection. Otherwise the
				// caller's open connection is reused and stays open.
				if( cn == null )
					tmpRet = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_INSERT, paras);
				else
					tmpRet = SqlHelper.ExecuteNonQuery( cn, CommandType.Text, SQL_TOKEN_INSERT, paras);
				if( tmpRet <= 0 )
				{
					iRet = (int)ErrorCode.E_UPDATE_FAILED;
				}
				return iRet;
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("操作数据库错误："+ex.ToString());		
				return (int)ErrorCode.E_DB;
			}
		}

		/// <summary>
		/// Both strings go through Convert.ToDateTime with the current culture, so date2 must be in
		/// a format that culture parses. The result is negative when date2 is earlier.
		/// Convert.ToInt32 rounds the seconds and throws OverflowException past about 68 years
		/// (2,147,483,647 s). Example: "1986-01-02 00:00:00" gives 86400.
		/// </summary>
		public int getSeconds( string date1 , string date2 )
		{
			System.DateTime t1 = Convert.ToDateTime(date1);
			System.DateTime t2 = Convert.ToDateTime(date2);
			TimeSpan span = t2 - t1;  //时间差的计算结果是一个TimeSpan对象，表示一个时间间隔
			return Convert.ToInt32(span.TotalSeconds);
		}
		/// <summary>
		/// Overwrites every column of the row with the same serial. chLoginID is always "2" and
		/// chUserName always "rsa", and only cEnabled comes from info.bEnabled. chSecurityBlock is
		/// passed whole, without the 244-character cut that Insert makes. Every exception becomes
		/// E_DB without any message.
		/// </summary>
		public int Update(SDToken info)
		{
			int iRet = (int)ErrorCode.E_SUCCESS;

			DB2Parameter[] paras = new DB2Parameter[25];
			paras[0] = new DB2Parameter("@iSerialNumber",DB2Type.Integer);
			paras[0].Value = Convert.ToInt32(info.chSerialNum);
			paras[1] = new DB2Parameter("@iDsInt",DB2Type.Integer);

			paras[1].Value = 60;
			paras[2] = new DB2Parameter("@iLastLogin",DB2Type.Integer);

			paras[2].Value = 0;
			paras[3] = new DB2Parameter("@iLenPrn",DB2Type.Integer);
			paras[3].Value = 6;

			paras[4] = new DB2Parameter("@iBirth",DB2Type.Integer);
			paras[4].Value = getSeconds( "1986-01-01 00:00:00" , info.dateBirth.AddHours(-8).ToString() );

			paras[5] = new DB2Parameter("@iDeath",DB2Type.Integer);
			paras[5].Value = getSeconds( "1986-01-01 00:00:00" , info.dateDeath.AddHours(-8).ToString() );

			paras[6] = new DB2Parameter("@chReserved",DB2Type.Char, 12);
			paras[6].Value = "";

			paras[7] = new DB2Parameter("@chLoginID",DB2Type.Char,49);
			paras[7].Value = "2";

			paras[8] = new DB2Parameter("@chUserName",DB2Type.Char,25);
			paras[8].Value = "rsa";

			paras[9] = new DB2Parameter("@cHexPrn",DB2Type.Char, 1);
			paras[9].Value = "0";
			paras[10] = new DB2Parameter("@cPcard",DB2Type.Char, 1);
			paras[10].Value = "0";
			paras[11] = new DB2Parameter("@cNewPin",DB2Type.Char, 1);
			paras[11].Value = "1";
			paras[12] = new DB2Parameter("@cEnabled",DB2Type.Char, 1);
			paras[12].Value = info.bEnabled ? "1" : "0";
			paras[13] = new DB2Parameter("@cAssigned",DB2Type.Char, 1);
			paras[13].Value = "0";
			paras[14] = new DB2Parameter("@cTokenType",DB2Type.Char, 1);
			paras[14].Value = "2";
			paras[15] = new DB2Parameter("@cPrnMode",DB2Type.Char, 1);
			paras[15].Value = "0";
			paras[16] = new DB2Parameter("@chPrivateData",DB2Type.Char, 244);
			paras[16].Value = info.chSecurityBlock;
			paras[17] = new DB2Parameter("@cDbFormat",DB2Type.Char, 1);
			paras[17].Value = "2";
			paras[18] = new DB2Parameter("@cPinDisabled",DB2Type.Char, 1);
			paras[18].Value = "0";
			paras[19] = new DB2Parameter("@chSerialNumber",DB2Type.Char, 13);
			paras[19].Value = info.chSerialNum.Substring(0, 12);
			paras[20] = new DB2Parameter("@chFirstName",DB2Type.Char, 50);
			paras[20].Value = "";
			paras[21] = new DB2Parameter("@iUserIndexInt",DB2Type.Integer);
			paras[21].Value = 0;
			paras[22] = new DB2Parameter("@chUserIndexString",DB2Type.Char, 12);
			paras[22].Value = "";
			paras[23] = new DB2Parameter("@chDeviceID",DB2Type.Char, 24);
			paras[23].Value = "";
			paras[24] = new DB2Parameter("@chNickName",DB2Type.Char, 24);
			paras[24].Value = "";

			try{
				int tmpRet = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_UPDATE, paras);
				if( tmpRet <= 0 )
				{
					iRet = (int)ErrorCode.E_UPDATE_FAILED;
				}
				return iRet;
			}
			catch
			{
				return (int)ErrorCode.E_DB;
			}
		}

		/// <summary>
		/// Reads only the first matching row and returns null when none exists.
		/// </summary>
		public SDToken Get(int id)
		{
			DB2Parameter[] paras = new DB2Parameter[1];
			paras[0] = new DB2Parameter("@ID",DB2Type.Integer);
			paras[0].Value = id;

			SDToken info = null;

			try{
				using(DB2DataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, 
					SQL_TOKEN_GET_BY_ID, paras))
				{
					if(rdr.Read()) {
						info = new SDToken();
						CommonGet(info ,rdr);
					}
					rdr.Close();
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return info;
		}

		/// <summary>
		/// Only the first 12 characters are searched for, so longer serials match the same row. A
		/// serial shorter than 12 throws before the query runs.
		/// </summary>
		public SDToken Get(string tokenSerial)
		{
			DB2Parameter[] paras = new DB2Parameter[1];
			paras[0] = new DB2Parameter("@SerialNum", DB2Type.Char,12);
			paras[0].Value = tokenSerial.Substring(0, 12);

			SDToken info = null;

			try{
				using(DB2DataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, 
					SQL_TOKEN_GET_BY_SERIAL, paras))
				{
					if(rdr.Read()) {
						info = new SDToken();
						CommonGet(info ,rdr);
					}
					rdr.Close();
				}

			}
			catch(Exception ex)
			{
				throw ex;
			}
			return info;
		}

		/// <summary>
		/// An empty tokenSerial2 uses the value from Common.GetMaxTokenCode as the upper bound. The
		/// result is ordered by serial and is null, not an empty list, when nothing matches.
		/// </summary>
		public System.Collections.ArrayList Gets(string tokenSerial1, string tokenSerial2)
		{
			DB2Parameter[] paras = new DB2Parameter[2];
			paras[0] = new DB2Parameter("@SerialNum1",DB2Type.Char,12);
			paras[0].Value = Common.FormTokenCode(tokenSerial1);

			paras[1] = new DB2Parameter("@SerialNum2",DB2Type.Char,12);
			paras[1].Value = ( tokenSerial2.Length >0 ) ? Common.FormTokenCode(tokenSerial2) :  Common.GetMaxTokenCode();
			System.Collections.ArrayList list = null;

			try
			{
				using(DB2DataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, 
						 SQL_TOKEN_FROM_TO, paras))
				{
					// The list exists only when HasRows is true, so callers must test for null.
					if(rdr.HasRows) {
						list = new System.Collections.ArrayList(); 
					}
					while(rdr.Read()){
						SDToken info = new SDToken();
						CommonGet(info ,rdr);
						list.Add(info);
					}
					rdr.Close();
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return list;
		}

		/// <summary>
		/// Each item is deleted by iID on one shared connection. Return codes are ignored, and
		/// Delete catches its own execution errors, so one failed row does not stop the rest.
		/// </summary>
		public void  BatchDelete(System.Collections.ArrayList infos)
		{
			if( infos == null )  return;

			using(DB2Connection cn = new DB2Connection(SqlHelper.ConnectionString))
			{ 
				cn.Open();
				foreach(SDToken info in infos)
				{
					Delete( info.iID, cn );
				}
				cn.Close();
			}
		}

		public int Delete(int id)
		{
			return Delete( id, null );
		}

		/// <summary>
		/// Returns E_UPDATE_FAILED when no row had that iID and E_DB when execution throws.
		/// Connection handling follows the same null-or-shared rule as Insert.
		/// </summary>
		protected int Delete( int id, DB2Connection cn)
		{
			int iRet=(int)ErrorCode.E_SUCCESS;
			DB2Parameter[] paras = new DB2Parameter[1];
			paras[0] = new DB2Parameter("@ID",DB2Type.Integer);
			paras[0].Value = id;

			try{
				int tmpRet = 0;
				if( cn == null )
					tmpRet = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DELETE, paras);
				else
					tmpRet = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_DELETE, paras);
				if( tmpRet <= 0 )
				{
					iRet = (int)ErrorCode.E_UPDATE_FAILED;
				}
				return iRet;
			}
			catch
			{
				return (int)ErrorCode.E_DB;
			}
		}

		/// <summary>
		/// Loads the whole table ordered by serial and returns null when it is empty.
		/// </summary>
		public System.Collections.ArrayList Gets()
		{
			System.Collections.ArrayList list = null;

			try
			{
				using(DB2DataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, 
					SQL_TOKEN_GETS))
				{
					if(rdr.HasRows) {
						list = new System.Collections.ArrayList(); 
					}
					while(rdr.Read()){
						SDToken info = new SDToken();
						CommonGet(info ,rdr);
						list.Add(info);
					}
					rdr.Close();
				}

			}
			catch(Exception ex)
			{
				throw ex;
			}
			return list;
		}

		/// <summary>
		/// Maps one reader row onto info, reversing Insert's encoding. Time columns are seconds
		/// from 1986-01-01 with 8 hours added back. Flag columns are parsed as integers, so "0" is
		/// false and any other number is true. Any conversion error is rethrown to the caller.
		/// </summary>
		public static void CommonGet(SDToken info, DB2DataReader reader)
		{
			if(info == null) info = new SDToken();
			if(reader ==null)  return;
			try
			{
				info.iID = Convert.ToInt32(reader["iID"]);
				info.chSerialNum = reader["chSerialNumber"].ToString();
				int ibirth = Convert.ToInt32(reader["iBirth"]);
				// Example: iBirth 86400 gives 1986-01-02 08:00:00.
				info.dateBirth = Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(ibirth).AddHours(8);
				int ideath = Convert.ToInt32(reader["iDeath"]);
				info.dateDeath = Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(ideath).AddHours(8);
				info.chNickname = reader["chNickName"].ToString();
				info.iNumDigits = Convert.ToInt32(reader["iLenPrn"]);
				info.btDBFormat = Convert.ToByte(reader["cDbFormat"]);
				info.chDeviceID = reader["chDeviceID"].ToString();
				info.iInterval = Convert.ToInt32(reader["iDsInt"]);
				info.bNewPINMode = Convert.ToBoolean(Convert.ToInt32(reader["cNewPin"]));
				info.bPcard = Convert.ToBoolean(Convert.ToInt32(reader["cPcard"]));
				info.bPinDisabledFlag = Convert.ToBoolean(Convert.ToInt32(reader["cPinDisabled"]));
				// iUserID is not read from the row and is always reset to 0.
				info.iUserID = 0;
				info.bEnabled = Convert.ToBoolean(Convert.ToInt32(reader["cEnabled"]));
				info.bHexPrn = Convert.ToBoolean(Convert.ToInt32(reader["cHexPrn"]));
				int ilastlogin = Convert.ToInt32(reader["iLastLogin"]);
				// Insert always writes 0 here, so a token never updated through other means reads
				// back 1986-01-01 08:00:00.
				info.dateLastLogin = Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(ilastlogin).AddHours(8);
				info.iNextTCodeStatus = Convert.ToInt32(reader["cPrnMode"]);
				info.iType =Convert.ToInt32(reader["cTokenType"]);
			}
			catch(Exception ex)
			{
				throw ex;
			}

		}

		#endregion
	}
}
