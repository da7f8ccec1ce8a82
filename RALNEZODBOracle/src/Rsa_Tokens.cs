/*
 * Reads and writes rows of the Oracle rsa_token table that describe tokens held as SDToken
 * objects, and during import also creates matching token status and branch distribution records.
 * Writes go through the parameter-building Insert. It either opens a fresh connection from
 * SqlHelper.ConnectionString or reuses one a batch method opened, so a whole batch shares one
 * connection. Token times are stored as whole seconds counted from 1986-01-01 00:00:00 after
 * shifting back eight hours, and CommonGet reverses that when rows are read back into SDToken
 * objects. Single-row writes report an ErrorCode value instead of throwing, while the read methods
 * rethrow database errors to the caller.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.ApplicationBlocks.Data.Oracle;
using System.Data.OracleClient;
using System.Windows.Forms;

using RALNEZO.Database.DBData;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;
using RALNEZO.Model;
using System.Text;
using System.Security.Cryptography;
namespace RALNEZO.DBOracle
{
	/// <summary>
	/// Implements IRsa_Tokens on top of SqlHelper and keeps no instance state, so calls are
	/// independent apart from a connection passed in by the batch methods.
	/// </summary>
	public class Rsa_Tokens:RALNEZO.DBInterface.IRsa_Tokens	
	{


		/// <summary>
		/// The 25 named placeholders here must match, by name, the 25 parameters built in Insert;
		/// iID is not among the columns written.
		/// </summary>
		protected const string SQL_TOKEN_INSERT  = 
			@"insert into rsa_token(iSerialNumber,iDsInt,iLastLogin,iLenPrn,iBirth,iDeath,chReserved,chLoginID,chUserName,cHexPrn,cPcard,cNewPin,cEnabled,cAssigned,cTokenType,cPrnMode,chPrivateData,cDbFormat,cPinDisabled,chSerialNumber,chFirstName,iUserIndexInt,chUserIndexString,chDeviceID,chNickName) values(:iSerialNumber,:iDsInt,:iLastLogin,:iLenPrn,:iBirth,:iDeath,:chReserved,:chLoginID,:chUserName,:cHexPrn,:cPcard,:cNewPin,:cEnabled,:cAssigned,:cTokenType,:cPrnMode,:chPrivateData,:cDbFormat,:cPinDisabled,:chSerialNumber,:chFirstName,:iUserIndexInt,:chUserIndexString,:chDeviceID,:chNickName)";

		/// <summary>
		/// Rows are matched on the integer iSerialNumber, not on iID, so Update reaches only the
		/// row whose iSerialNumber equals the integer parse of the token serial.
		/// </summary>
		protected const string SQL_TOKEN_UPDATE = 
			@"update rsa_token set iDsInt=:iDsInt,iLastLogin=:iLastLogin,iLenPrn=:iLenPrn,iBirth=:iBirth,iDeath=:iDeath,chReserved=:chReserved,chLoginID=:chLoginID,chUserName=:chUserName,cHexPrn=:cHexPrn,cPcard=:cPcard,cNewPin=:cNewPin,cEnabled=:cEnabled,cAssigned=:cAssigned,cTokenType=:cTokenType,cPrnMode=:cPrnMode,chPrivateData=:chPrivateData,cDbFormat=:cDbFormat,cPinDisabled=:cPinDisabled,chSerialNumber=:chSerialNumber,chFirstName=:chFirstName,iUserIndexInt=:iUserIndexInt,chUserIndexString=:chUserIndexString,chDeviceID=:chDeviceID,chNickName=:chNickName where iSerialNumber=:iSerialNumber";

		protected const string SQL_TOKEN_GET_BY_ID = 
			"select * from rsa_token where iID=:ID";

		protected const string SQL_TOKEN_GET_BY_SERIAL = 
			"select * from rsa_token where chSerialNumber=:SerialNum";

		/// <summary>
		/// Both bounds are inclusive and compared as strings, so the range is lexical; with
		/// equal-length codes such as 000000000099 and 000000000100 that order equals numeric
		/// order.
		/// </summary>
		protected const string SQL_TOKEN_FROM_TO =
			"select * from rsa_token where chSerialNumber>=:SerialNum1 and chSerialNumber<=:SerialNum2 order by chSerialNumber asc";

		protected const string SQL_TOKEN_DELETE = 
			"delete from rsa_token where iID=:ID";
		protected const string SQL_TOKEN_GETS = 
			"select * from rsa_token order by chSerialNumber asc";



		/// <summary>
		/// Inserts each token through the shared-connection Insert and counts successes in
		/// curWriteSum. A failed row only skips the count, but any exception, including one thrown
		/// while building a row's parameters, ends the whole loop and is shown in a message box
		/// rather than rethrown.
		/// </summary>
		public void BatchInsert(ArrayList tokens,string isEnable,ref int curWriteSum)
		{
			// Reset first so the caller sees 0 when the list is null or the connection cannot be
			// opened.
			curWriteSum = 0;
			if(tokens == null)
				return;

			try
			{		
				using(OracleConnection cn = new OracleConnection(SqlHelper.ConnectionString))
				{
					cn.Open();

					// Elements are cast to SDToken, so any other element type throws
					// InvalidCastException, which the catch below turns into a message box.
					foreach(SDToken info in tokens)
					{						
						int result = Insert(info,isEnable,cn);
						if((int)ErrorCode.E_SUCCESS == result)
							curWriteSum++;
					}
					cn.Close();
				}			

			}
			catch(Exception ex)//数据库连接
			{
				MessageBox.Show("操作数据库错误："+ex.ToString());
                return;
			}
		
		}
        /// <summary>
        /// Import variant: for every token that lands in rsa_token it also writes a Token_Stat row
        /// and, when assignTO resolves to a branch ID above zero, a Token_Distribute row, all on
        /// one connection. Unlike BatchInsert it logs and rethrows errors; no transaction is opened
        /// here, so rows written before a failure stay.
        /// </summary>
        public void BatchInsert1(ArrayList tokens, string tempPassword,string isDisable,string assignTO, ref int curWriteSum)
        {
            Token_Stats tokenStats = new Token_Stats();
            Token_Stat tokenStat = new Token_Stat();
            Branch_Infos branchInfo = new Branch_Infos();
            Token_Distributes tokenDistributes = new Token_Distributes();
            Token_Distribute tokenDistribute = new Token_Distribute();
            int intBranchID = 0;
            // An empty assignTO leaves intBranchID at 0, which suppresses distribution rows below.
            if (assignTO != "")
                intBranchID = branchInfo.Get(assignTO);
            curWriteSum = 0;
            if (tokens == null)
                return;

            try
            {
                using (OracleConnection cn = new OracleConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();

                    foreach (SDToken info in tokens)
                    {
                        // isDisable is passed as Insert's isEnable flag and to CreateTokenStat; in
                        // both, "1" yields an enabled token (cEnabled "1" and CDisabled "0").
                        int result = Insert(info, isDisable, cn);
                        if ((int)ErrorCode.E_SUCCESS == result)
                        {

                            tokenStat = CreateTokenStat(info,isDisable,tempPassword,assignTO);
                            tokenStats.Insert(tokenStat, cn);
                            if (intBranchID > 0)
                            {
                                 tokenDistribute = CreateToken_Distribute(info,intBranchID);
                                 tokenDistributes.Insert(tokenDistribute, cn);
                            }
                            // Counted only after the follow-up inserts return, so a token whose
                            // status insert throws is not counted.
                            curWriteSum++;
                        }

                    }
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                RALNEZO.CommLib.MyLog.Log("Insert data to rsa_token error:" + ex.Message);
                throw;
            }
  
        }

        /// <summary>
        /// Builds the distribution record for one token and branch. The serial is cut to its first
        /// 12 characters, which throws ArgumentOutOfRangeException if it is shorter, and the
        /// distribute time is local time formatted yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public Token_Distribute CreateToken_Distribute(SDToken token,int iBranchID)
        {
            Token_Distribute model = new Token_Distribute();
            model.IEngineID = 2;
            model.IBranchID = iBranchID;
            model.ChTokenSN = token.chSerialNum.Substring(0, 12);
            model.IBindFlag = 0;
            model.ChDistributeTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            model.ITokenType = 0;
            model.ChStateFlag = "";
            model.ChReserved = "";
            return model;
        }

        /// <summary>
        /// Builds the initial status record: every event time (destroyed, disabled, lost, lock,
        /// import) gets the same current time while those flags are "0". The static password,
        /// temporary password and service code are stored as MD5Code digests of a value followed by
        /// the same salt string. Birth and death are shifted back eight hours, as Insert does, and
        /// ChReserved records whether assignTO was given.
        /// </summary>
        public Token_Stat CreateTokenStat(SDToken token, string isDisable, string temppassword, string assignTo)
        {
            Token_Stat model = new Token_Stat();
            string currTime, salt, cryptText;
            DateTime nowtime = System.DateTime.Now;
            currTime = nowtime.ToString("yyyy-MM-dd HH:mm:ss");
            model.IEngineID = 2;
            model.ChTokenSN = token.chSerialNum.Substring(0, 12);
            model.ITokenType = 0;
            //-Destroyed
            model.CDestroyed = "0";
            model.ChDestroyedTime = currTime;
            //-Disabled
            if (isDisable == "1")
                model.CDisabled = "0";
            else
                model.CDisabled = "1";
            model.ChDisabledTime = currTime;
            //-Lost
            model.CLost = "0";
            model.ChLostTime = currTime;
            //-Lock
            model.CLock = "0";
            model.ChLockTime = currTime;
            //-Password
            salt = "032848";
            //-Password1
            cryptText = "000000" + salt;
            model.ChStaticPwd = MD5Code(cryptText);
            //-TempPwd
            cryptText = temppassword + salt;
            model.ChTempPwd = MD5Code(cryptText);
            model.CTempEnabled = "0";
            model.IErrorCounts = 0;
            //-ServiceCode
            cryptText = @"1234567890987654321" + salt;
            model.ChServiceCode = MD5Code(cryptText);
            //-Birth
            model.ChBirthTime = token.dateBirth.AddHours(-8).ToString("yyyy-MM-dd HH:mm:ss");
            //-Death
            model.ChDeathTime = token.dateDeath.AddHours(-8).ToString("yyyy-MM-dd HH:mm:ss");
            //-ImportDate
            model.ChImportTime = currTime;
            //-Flag
            if (assignTo != "")
                model.ChReserved = "1";
            else
                model.ChReserved = "0";
            return model;
        }

        /// <summary>
        /// Hashes the text's bytes in Encoding.Default, the system ANSI code page, so one string
        /// can give different digests on machines with different code pages. The 16-byte hash is
        /// written as two lowercase hex digits per byte and then uppercased, giving 32 characters;
        /// a byte 0xAB becomes "ab" and then "AB".
        /// </summary>
        public static string MD5Code(string CryptText)
        {            
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] tmpbuft = Encoding.Default.GetBytes(CryptText);
            tmpbuft = md5.ComputeHash(tmpbuft);
            StringBuilder buf = new StringBuilder();
            foreach (byte crypt in tmpbuft)
            {
                buf.AppendFormat("{0:x2}", crypt);
            }
            return buf.ToString().ToUpper();
        }

      
		/// <summary>
		/// Standalone insert: passes "0" so the token is stored disabled with empty login ID and
		/// user name, and null so Insert opens its own connection from the connection string.
		/// </summary>
		public int Insert(SDToken info)
		{
            return Insert(info, "0", null);
		}

        /// <summary>
        /// Builds all 25 parameters and runs SQL_TOKEN_INSERT, returning E_SUCCESS, DB_INSERT when
        /// no row was affected, or DB when the execute throws. Parameter building happens outside
        /// the try, so a serial that does not parse as Int32, a serial shorter than 12 characters
        /// or a security block shorter than 244 characters throws to the caller instead.
        /// </summary>
        protected int Insert(SDToken info, string isEnable, OracleConnection cn)
		{
			int result = (int)ErrorCode.E_SUCCESS;
			OracleParameter[] parameters = new OracleParameter[25];

			parameters[0] =	new OracleParameter("iSerialNumber", OracleType.Int32);
			// The whole serial string must parse as an Int32, or Convert throws FormatException or
			// OverflowException.
			parameters[0].Value = Convert.ToInt32(info.chSerialNum);

			parameters[1] =	new OracleParameter("iDsInt", OracleType.Int32);
			parameters[1].Value = 60;

			parameters[2] =	new OracleParameter("iLastLogin", OracleType.Int32);
			parameters[2].Value = 0;

			parameters[3] =	new OracleParameter("iLenPrn", OracleType.Int32);
			parameters[3].Value = 6;

			parameters[4] =	new OracleParameter("iBirth", OracleType.Int32);
            // The birth time is moved back eight hours and counted in seconds from 1986-01-01
            // 00:00:00; a birth of 1986-01-02 08:00:00 becomes 1986-01-02 00:00:00 and is stored
            // as 86400, which CommonGet turns back into the original time by adding eight hours.
            parameters[4].Value = getSeconds("1986-01-01 00:00:00", info.dateBirth.AddHours(-8).ToString());

			parameters[5] =	new OracleParameter("iDeath", OracleType.Int32);
            parameters[5].Value = getSeconds("1986-01-01 00:00:00", info.dateDeath.AddHours(-8).ToString());

			parameters[6] =	new OracleParameter("chReserved", OracleType.VarChar, 12);
			parameters[6].Value = "";

			parameters[7] =	new OracleParameter("chLoginID", OracleType.VarChar, 49);
            // With isEnable "1" the row gets login ID "2", user name "rsa" and cEnabled "1"; any
            // other value leaves the first two empty and cEnabled "0".
            if (isEnable == "1")
                parameters[7].Value = "2";
            else
                parameters[7].Value = "";

			parameters[8] =	new OracleParameter("chUserName", OracleType.VarChar, 25);
            if (isEnable == "1")
                parameters[8].Value = "rsa";
            else
                parameters[8].Value ="";

            parameters[9] = new OracleParameter("cHexPrn", OracleType.VarChar, 1);
            parameters[9].Value = "0";

            parameters[10] = new OracleParameter("cPcard", OracleType.VarChar, 1);
            parameters[10].Value = "0";

            parameters[11] = new OracleParameter("cNewPin", OracleType.VarChar, 1);
            parameters[11].Value = "1";

			parameters[12] =	new OracleParameter("cEnabled", OracleType.VarChar, 1);
            if (isEnable == "1")
                parameters[12].Value = "1";
            else
                parameters[12].Value = "0";

			parameters[13] =	new OracleParameter("cAssigned", OracleType.VarChar, 1);
			parameters[13].Value = "0";

			parameters[14] =	new OracleParameter("cTokenType", OracleType.VarChar, 1);
			parameters[14].Value = "2";

			parameters[15] =	new OracleParameter("cPrnMode", OracleType.VarChar, 1);
			parameters[15].Value = "0";

			parameters[16] =	new OracleParameter("chPrivateData", OracleType.VarChar, 244);
			// Only the first 244 characters of the security block are stored, matching the column
			// size.
			parameters[16].Value =  info.chSecurityBlock.Substring(0,244);

			parameters[17] =	new OracleParameter("cDbFormat", OracleType.VarChar, 1);
			parameters[17].Value = "2";

			parameters[18] =	new OracleParameter("cPinDisabled", OracleType.VarChar, 1);
            parameters[18].Value = "0";

            parameters[19] = new OracleParameter("chSerialNumber", OracleType.VarChar, 13);
            // The text serial keeps its first 12 characters, the same length Get(string) searches
            // by.
            parameters[19].Value = info.chSerialNum.Substring(0, 12); 

            parameters[20] = new OracleParameter("chFirstName", OracleType.VarChar, 50);
            parameters[20].Value = "";

            parameters[21] = new OracleParameter("iUserIndexInt", OracleType.Int32);
            parameters[21].Value = 0;

            parameters[22] = new OracleParameter("chUserIndexString", OracleType.VarChar, 12);
            parameters[22].Value = "";

            parameters[23] = new OracleParameter("chDeviceID", OracleType.VarChar, 24);
            parameters[23].Value = "";

            parameters[24] = new OracleParameter("chNickName", OracleType.VarChar, 24);
            parameters[24].Value = "";

			try
			{
				int count = 0;
                // A null connection means a one-off call; otherwise the batch caller's open
                // connection is reused and left open for the next row.
                if (cn==null)
				    count = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_INSERT, parameters);
                else
                    count = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_INSERT, parameters);

				if(count <= 0)
					result = (int)ErrorCode.DB_INSERT;

				return result;
			}
			catch(Exception)
			{
				return (int)ErrorCode.DB;
			}
		}
        /// <summary>
        /// Returns the seconds from date1 to date2, negative when date2 is earlier. Both strings
        /// are parsed with the current culture, matching how DateTime.ToString produced date2, so
        /// sub-second parts are already dropped; Convert.ToInt32 throws OverflowException once the
        /// span exceeds about 68 years of seconds.
        /// </summary>
        public int getSeconds(string date1,string date2)
        {
            DateTime dt1 = Convert.ToDateTime(date1);
            DateTime dt2 = Convert.ToDateTime(date2);
            TimeSpan ts =dt2 - dt1;
            return Convert.ToInt32(ts.TotalSeconds);
        }
		/// <summary>
		/// Rewrites every column of the row whose iSerialNumber matches. Unlike Insert it always
		/// sets login ID "2" and user name "rsa", takes cEnabled from bEnabled and passes the
		/// security block without truncation. Returns DB_INSERT when no row matched and DB when the
		/// execute throws.
		/// </summary>
		public int Update(SDToken info)
		{
			int result = (int)ErrorCode.E_SUCCESS;
			OracleParameter[] parameters = new OracleParameter[25];

			parameters[0] =	new OracleParameter("iSerialNumber", OracleType.Int32);
			parameters[0].Value = Convert.ToInt32(info.chSerialNum);

			parameters[1] =	new OracleParameter("iDsInt", OracleType.Int32);
			parameters[1].Value = 60;

			parameters[2] =	new OracleParameter("iLastLogin", OracleType.Int32);
			parameters[2].Value =0;

			parameters[3] =	new OracleParameter("iLenPrn", OracleType.Int32);
            parameters[3].Value = 6;

			parameters[4] =	new OracleParameter("iBirth", OracleType.Int32);
            parameters[4].Value = getSeconds("1986-01-01 00:00:00", info.dateBirth.AddHours(-8).ToString());

			parameters[5] =	new OracleParameter("iDeath", OracleType.Int32);
            parameters[5].Value = getSeconds("1986-01-01 00:00:00", info.dateDeath.AddHours(-8).ToString());

			parameters[6] =	new OracleParameter("chReserved", OracleType.VarChar, 12);
			parameters[6].Value = "";

			parameters[7] =	new OracleParameter("chLoginID", OracleType.VarChar, 49);
			parameters[7].Value = "2";

			parameters[8] =	new OracleParameter("chUserName", OracleType.VarChar, 25);
			parameters[8].Value = "rsa";

            parameters[9] = new OracleParameter("cHexPrn", OracleType.VarChar, 1);
            parameters[9].Value = "0";

            parameters[10] = new OracleParameter("cPcard", OracleType.VarChar, 1);
            parameters[10].Value = "0";

            parameters[11] = new OracleParameter("cNewPin", OracleType.VarChar, 1);
            parameters[11].Value = "1";

			parameters[12] =	new OracleParameter("cEnabled", OracleType.VarChar, 1);
			parameters[12].Value =  info.bEnabled ? "1" : "0";

			parameters[13] =	new OracleParameter("cAssigned", OracleType.VarChar, 1);
			parameters[13].Value = "0";

			parameters[14] =	new OracleParameter("cTokenType", OracleType.VarChar, 1);
			parameters[14].Value = "2";

			parameters[15] =	new OracleParameter("cPrnMode", OracleType.VarChar, 1);
			parameters[15].Value = "0";

			parameters[16] =	new OracleParameter("chPrivateData", OracleType.VarChar, 244);
			parameters[16].Value =  info.chSecurityBlock;

			parameters[17] =	new OracleParameter("cDbFormat", OracleType.VarChar, 1);
			parameters[17].Value = "2";

			parameters[18] =	new OracleParameter("cPinDisabled", OracleType.VarChar, 1);
            parameters[18].Value = "0";

            parameters[19] = new OracleParameter("chSerialNumber", OracleType.VarChar, 13);
            parameters[19].Value = info.chSerialNum.Substring(0, 12); 

            parameters[20] = new OracleParameter("chFirstName", OracleType.VarChar, 50);
            parameters[20].Value = "";

            parameters[21] = new OracleParameter("iUserIndexInt", OracleType.Int32);
            parameters[21].Value = 0;

            parameters[22] = new OracleParameter("chUserIndexString", OracleType.VarChar, 12);
            parameters[22].Value ="";

            parameters[23] = new OracleParameter("chDeviceID", OracleType.VarChar, 24);
            parameters[23].Value = "";

            parameters[24] = new OracleParameter("chNickName", OracleType.VarChar, 24);
            parameters[24].Value = "";

			try
			{
				int count = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_UPDATE, parameters);
				if(count <= 0)
					result = (int)ErrorCode.DB_INSERT;

				return result;
			}
			catch
			{
				return (int)ErrorCode.DB;
			}

		}

		/// <summary>
		/// Looks up by iID and maps only the first row through CommonGet; returns null when no row
		/// matches.
		/// </summary>
		public SDToken Get(int id)
		{
			OracleParameter[] parameters = new OracleParameter[1];
			parameters[0] =	new OracleParameter("ID", OracleType.Int32);
			parameters[0].Value = id;

			SDToken info = null;
			try
			{
				using(OracleDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_GET_BY_ID, parameters))
				{
					if(reader.Read())
					{
						info = new SDToken();
						CommonGet(info, reader);
					}

					reader.Close();
				}
				return info;			
			}
			catch(Exception ex)
			{
				throw ex;
			}
		
		}

		/// <summary>
		/// Searches by the first 12 characters of the serial, so a longer serial still matches its
		/// stored prefix, while a shorter one throws ArgumentOutOfRangeException before the query
		/// runs.
		/// </summary>
		public SDToken Get(string tokenSerial)
		{
			OracleParameter[] parameters = new OracleParameter[1];
            parameters[0] = new OracleParameter("SerialNum", OracleType.VarChar, 12);
            parameters[0].Value = tokenSerial.Substring(0, 12);

			SDToken info = null;
			try
			{
				using(OracleDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_GET_BY_SERIAL, parameters))
				{
					if(reader.Read())
					{
						info = new SDToken();
						CommonGet(info, reader);
					}

					reader.Close();
				}
				return info;			
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

        /// <summary>
        /// Returns tokens whose serial lies between the two codes produced by Common.FormTokenCode,
        /// inclusive, in ascending order. An empty upper bound is replaced by
        /// Common.GetMaxTokenCode(), leaving the range open at the top.
        /// </summary>
        public ArrayList Gets(string tokenSerial1, string tokenSerial2)
		{
			OracleParameter[] parameters = new OracleParameter[2];
            parameters[0] = new OracleParameter("SerialNum1", OracleType.VarChar, 12);
            parameters[0].Value = Common.FormTokenCode(tokenSerial1);
            parameters[1] = new OracleParameter("SerialNum2", OracleType.VarChar, 12);
            parameters[1].Value = (tokenSerial2.Length > 0 ? Common.FormTokenCode(tokenSerial2) : Common.GetMaxTokenCode());

			ArrayList infos = null;
			try
			{
				using(OracleDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_FROM_TO, parameters))
				{
					// The list is created only when rows exist, so no match yields null rather
					// than an empty list and callers must check for it.
					if(reader.HasRows)
					{
						infos = new ArrayList();
					}
					while(reader.Read())
					{
						SDToken info = new SDToken();
						CommonGet(info, reader);

						infos.Add(info);
					}

					reader.Close();
				}
				return infos;			
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Deletes each token by iID on one shared connection; per-row result codes are ignored,
		/// and connection errors propagate because nothing here catches them.
		/// </summary>
		public void BatchDelete(ArrayList infos)
		{
			if(infos == null)
				return;

			using(OracleConnection cn = new OracleConnection(SqlHelper.ConnectionString))
			{
				cn.Open();

				foreach(SDToken info in infos)
				{
					Delete(info.iID,cn);
				}

				cn.Close();
			}
		
		}

		/// <summary>
		/// Uses its own connection and returns E_SUCCESS, DB_INSERT when no row had that iID, or DB
		/// on a database error.
		/// </summary>
		public int Delete(int id)
		{
            return Delete(id, null);
		}

        protected int Delete(int id, OracleConnection cn)
		{
			int result = (int)ErrorCode.E_SUCCESS;
			OracleParameter[] parameters = new OracleParameter[1];
			parameters[0] =	new OracleParameter("ID", OracleType.Int32);
			parameters[0].Value = id;

			try
			{
				int count = 0;

                if (cn == null)
				    count = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DELETE, parameters);
                else
                    count = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_DELETE, parameters);

				if(count <= 0)
					result = (int)ErrorCode.DB_INSERT;

				return result;
			}
			catch
			{
				return (int)ErrorCode.DB;
			}

		}

		/// <summary>
		/// Reads the whole table ordered by serial; like the range query it returns null for an
		/// empty table.
		/// </summary>
		public ArrayList Gets()
		{
			ArrayList infos = null;
			try
			{
				using(OracleDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_GETS))
				{
					if(reader.HasRows)
					{
						infos = new ArrayList();
					}
					while(reader.Read())
					{
						SDToken info = new SDToken();
						CommonGet(info, reader);

						infos.Add(info);
					}

					reader.Close();
				}
				return infos;			
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Fills the caller's SDToken from the reader's current row; a null reader leaves it
		/// unchanged. Numeric and flag columns must be non-null, since Convert throws on DBNull,
		/// and any conversion error is rethrown.
		/// </summary>
		public static void CommonGet(SDToken info, OracleDataReader reader)
		{			
			if(info == null)
				info = new SDToken();
			if(reader == null)
				return;

			try
			{				
			    info.iID = Convert.ToInt32(reader["iID"]);
			    info.chSerialNum = reader["chSerialNumber"].ToString();// chSerialNumber
                int seconds = Convert.ToInt32(reader["iBirth"]);
                // Reverses Insert's encoding: 86400 stored seconds become 1986-01-02 00:00:00, and
                // the added eight hours give 1986-01-02 08:00:00.
                info.dateBirth = Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(seconds).AddHours(8);
                int secondsDeath = Convert.ToInt32(reader["iDeath"]);
                info.dateDeath = Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(secondsDeath).AddHours(8);
			    info.chNickname = reader["chNickName"].ToString();//chNickName
                info.iNumDigits = Convert.ToInt32(reader["iLenPrn"]);
			    info.btDBFormat = Convert.ToByte(reader["cDbFormat"]);
                info.chDeviceID = reader["chDeviceID"].ToString();
                info.iInterval = Convert.ToInt32(reader["iDsInt"]);
                // Flag columns hold digit characters: "0" reads as false, any other integer as
                // true, and a non-digit value throws FormatException.
                info.bNewPINMode = Convert.ToBoolean(Convert.ToInt32(reader["cNewPin"]));
                info.bPcard = Convert.ToBoolean(Convert.ToInt32(reader["cPcard"]));
			    info.bPinDisabledFlag = Convert.ToBoolean(Convert.ToInt32(reader["cPinDisabled"]));
                // Not read from the table; always 0 here.
                info.iUserID = 0;
			    info.bEnabled = Convert.ToBoolean(Convert.ToInt32(reader["cEnabled"]));
                info.bHexPrn = Convert.ToBoolean(Convert.ToInt32(reader["cHexPrn"]));
			    int secondsLastLogin = Convert.ToInt32(reader["iLastLogin"]);
                // Last login uses the same epoch and eight-hour shift, so the 0 written by Insert
                // reads back as 1986-01-01 08:00:00.
                info.dateLastLogin = Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(secondsLastLogin).AddHours(8);
                info.iNextTCodeStatus = Convert.ToInt32(reader["cPrnMode"]);
			    info.iType = Convert.ToInt32(reader["cTokenType"]);
			}
			catch(Exception ex)
			{
				throw ex;
			}			
		}
	}

}
