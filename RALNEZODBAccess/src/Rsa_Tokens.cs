/*
 * Stores and reads token records in the rsa_token table through OLE DB, using SqlHelper and its
 * ConnectionString for every command. Inserts first look the serial up with Get and refuse
 * duplicates, then bind 25 parameters, most of them fixed values. Birth and death dates are saved
 * as seconds from 1986-01-01 after subtracting 8 hours, and CommonGet adds the 8 hours back when
 * it maps a row to an SDToken. The batch methods open one connection and pass it to the per-token
 * Insert or Delete, counting successes. BatchInsert1 also writes a Token_Stat row, and a
 * Token_Distribute row when a branch id was found, on that same connection for each token that was
 * inserted.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using Microsoft.ApplicationBlocks.Data;

using RALNEZO.CommLib;
using RALNEZO.Database.DBData;
using RALNEZO.Model;

namespace RALNEZO.DBAccess
{
    /// <summary>
    /// Holds no instance state, so each method builds its own parameters and either opens a
    /// connection per call or uses the one passed in.
    /// </summary>
    public class Rsa_Tokens : RALNEZO.DBInterface.IRsa_Tokens
	{
		/// <summary>
		/// SQL statement
		/// </summary>

		protected const string SQL_TOKEN_INSERT = "insert into rsa_token(iSerialNumber,iDsInt,iLastLogin,iLenPrn,iBirth,iDeath,chReserved,chLoginID,chUserName,cHexPrn,cPcard,cNewPin,cEnabled,cAssigned,cTokenType,cPrnMode,chPrivateData,cDbFormat,cPinDisabled,chSerialNumber,chFirstName,iUserIndexInt,chUserIndexString,chDeviceID,chNickName) values(@iSerialNumber,@iDsInt,@iLastLogin,@iLenPrn,@iBirth,@iDeath,@chReserved,@chLoginID,@chUserName,@cHexPrn,@cPcard,@cNewPin,@cEnabled,@cAssigned,@cTokenType,@cPrnMode,@chPrivateData,@cDbFormat,@cPinDisabled,@chSerialNumber,@chFirstName,@iUserIndexInt,@chUserIndexString,@chDeviceID,@chNickName)";
		/// <summary>
		/// Changes every column except iSerialNumber, which selects the row; its marker comes last,
		/// after the SET markers.
		/// </summary>
		protected const string SQL_TOKEN_UPDATE = "update rsa_token set iDsInt=@iDsInt,iLastLogin=@iLastLogin,iLenPrn=@iLenPrn,iBirth=@iBirth,iDeath=@iDeath,chReserved=@chReserved,chLoginID=@chLoginID,chUserName=@chUserName,cHexPrn=@cHexPrn,cPcard=@cPcard,cNewPin=@cNewPin,cEnabled=@cEnabled,cAssigned=@cAssigned,cTokenType=@cTokenType,cPrnMode=@cPrnMode,chPrivateData=@chPrivateData,cDbFormat=@cDbFormat,cPinDisabled=@cPinDisabled,chSerialNumber=@chSerialNumber,chFirstName=@chFirstName,iUserIndexInt=@iUserIndexInt,chUserIndexString=@chUserIndexString,chDeviceID=@chDeviceID,chNickName=@chNickName where iSerialNumber=@iSerialNumber";
		/// <summary>
		/// Matches on iID, which CommonGet copies into SDToken.iID and which Delete uses.
		/// </summary>
		protected const string SQL_TOKEN_GET_BY_ID = "select * from rsa_token where iID=@ID";
		/// <summary>
		/// Exact match on the stored 12-character serial; Get(string) cuts its argument to 12
		/// characters before binding.
		/// </summary>
		protected const string SQL_TOKEN_GET_BY_SERIAL = "select * from rsa_token where chSerialNumber=@SerialNum";
		/// <summary>
		/// Both ends are inclusive, the comparison is on chSerialNumber as text, and rows come back
		/// in ascending serial order.
		/// </summary>
		protected const string SQL_TOKEN_FROM_TO = "select * from rsa_token where chSerialNumber>=@SerialNum1 and chSerialNumber<=@SerialNum2 order by chSerialNumber asc";
		protected const string SQL_TOKEN_DELETE = "delete from rsa_token where iID=@ID";
		protected const string SQL_TOKEN_GETS = "select * from rsa_token order by chSerialNumber asc";

        /// <summary>
        /// Inserts each token over one shared connection and sets curWriteSum to the number that
        /// returned E_SUCCESS; tokens that already exist or fail are skipped. Because curWriteSum
        /// is passed by ref, the caller keeps the partial count if an exception stops the loop, and
        /// that exception is shown in a message box instead of being rethrown.
        /// </summary>
        public void BatchInsert(ArrayList tokens, string isEnable, ref int curWriteSum)
        {
            // Reset before the null check so that a null list reports zero writes.
            curWriteSum = 0;
            if (tokens == null) return;
            try
            {
                using (OleDbConnection cn = new OleDbConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();
                    int iRet;
                    foreach (SDToken token in tokens)
                    {
                        // Insert runs its duplicate check with Get on a separate connection; only
                        // the insert itself uses cn.
                        iRet = Insert(token, isEnable, cn);
                        if (iRet == (int)ErrorCode.E_SUCCESS)
                        {
                            curWriteSum = curWriteSum + 1;
                        }
                    }
                    cn.Close();
                }
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show("操作数据库错误：" + e.ToString());
            }
        }

        //for ds1200
        public void BatchInsert1(ArrayList tokens, string tempPassword, string isDisable, string assignTO, ref int curWriteSum)
        {
            // For each token that lands in rsa_token, adds a Token_Stat row and, if assignTO gave
            // a branch id above zero, a Token_Distribute row, all on the same open connection.
            // isDisable is passed to Insert as its isEnable flag, so "1" enables the token there
            // and also makes CreateTokenStat mark it not disabled. Errors are logged and rethrown,
            // leaving curWriteSum at the count reached so far.
            Token_Stats tokenStats = new Token_Stats();
            // These first instances are replaced by the Create methods for every token that
            // inserts.
            Token_Stat tokenStat = new Token_Stat();
            Branch_Infos branchInfos = new Branch_Infos();
            Token_Distributes tokenDistributes = new Token_Distributes();
            Token_Distribute tokenDistribute = new Token_Distribute();
            int nBranchID = 0;      //用于发放Token的branchid
            // An empty assignTO leaves nBranchID at 0, which skips distribution below; the branch
            // lookup runs before the null check on tokens.
            if (assignTO != "")
            {
                nBranchID = branchInfos.Get(assignTO);
            }
            curWriteSum = 0;
            if (tokens == null) return;
            try
            {
                using (OleDbConnection cn = new OleDbConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();
                    int iRet;
                    foreach (SDToken token in tokens)
                    {
                        iRet = Insert(token, isDisable, cn);

                        if (iRet == (int)ErrorCode.E_SUCCESS)      //写到rsa_token中成功后才写到token_stat中
                        {
                            tokenStat = CreateTokenStat(token, isDisable, tempPassword, assignTO);
                            tokenStats.Insert(tokenStat, cn);

                            if (nBranchID > 0)
                            {
                                tokenDistribute = CreateToken_Distribute(token, nBranchID);
                                tokenDistributes.Insert(tokenDistribute, cn);
                            }

                            // curWriteSum counts only rsa_token inserts; the results of the
                            // Token_Stat and Token_Distribute inserts do not change it.
                            curWriteSum = curWriteSum + 1;
                        }
                    }
                    cn.Close();
                }
            }
            catch (Exception err)
            {
                RALNEZO.CommLib.MyLog.Log("Insert data to rsa_token error:" + err.Message);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Builds the distribution record for one token: engine id 2, bind flag 0, type 0, stamped
        /// with the current local time. The serial is its first 12 characters, so a shorter
        /// chSerialNum throws ArgumentOutOfRangeException.
        /// </summary>
        public RALNEZO.Model.Token_Distribute CreateToken_Distribute(SDToken token, int iBranchID)
        {
            Token_Distribute tokenDistribute = new Token_Distribute();
            tokenDistribute.IEngineID = 2;
            tokenDistribute.IBranchID = iBranchID;
            tokenDistribute.ChTokenSN = token.chSerialNum.Substring(0, 12);
            tokenDistribute.IBindFlag = 0;
            tokenDistribute.ChDistributeTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            tokenDistribute.ITokenType = 0;
            tokenDistribute.ChStateFlag = "";
            tokenDistribute.ChReserved = "";
            return tokenDistribute;

        }

        /// <summary>
        /// Builds the status row with every state flag at "0" except CDisabled, every state time
        /// set to the same current time, and three MD5 digests: a fixed static password, the
        /// supplied temporary password and a fixed service code, each with the same salt appended
        /// before hashing. Birth and death times get the same minus-8-hour shift that Insert
        /// applies before storing seconds.
        /// </summary>
        public Token_Stat CreateTokenStat(SDToken token, string isDisable, string temppassword, string assignTo)
        {
            Token_Stat tokenStat = new Token_Stat();

            DateTime datetime = DateTime.Now;
            string strTime = datetime.ToString("yyyy-MM-dd HH:mm:ss");
            tokenStat.IEngineID = 2;
            tokenStat.ChTokenSN = token.chSerialNum.Substring(0, 12);
            tokenStat.ITokenType = 0;
            tokenStat.CDestroyed = "0";
            tokenStat.ChDestroyedTime = strTime;
            // "1" gives CDisabled "0"; any other value, null included, gives "1". In Insert the
            // same "1" gives cEnabled "1".
            if (isDisable == "1")
            {
                tokenStat.CDisabled = "0";
            }
            else
            {
                tokenStat.CDisabled = "1";
            }
            tokenStat.ChDisabledTime = strTime;
            tokenStat.CLost = "0";
            tokenStat.ChLostTime = strTime;
            tokenStat.CLock = "0";
            tokenStat.ChLockTime = strTime;

            string salt = "032848";

            string pwplus = "000000" + salt;
            tokenStat.ChStaticPwd = Rsa_Tokens.MD5Code(pwplus);

            // A null temppassword concatenates as an empty string, so the digest is then of the
            // salt alone.
            pwplus = temppassword + salt;
            tokenStat.ChTempPwd = Rsa_Tokens.MD5Code(pwplus);

            tokenStat.CTempEnabled = "0";
            tokenStat.IErrorCounts = 0;

            pwplus = "1234567890987654321" + salt;
            tokenStat.ChServiceCode = Rsa_Tokens.MD5Code(pwplus);
            tokenStat.ChBirthTime = token.dateBirth.AddHours(-8).ToString("yyyy-MM-dd HH:mm:ss");
            tokenStat.ChDeathTime = token.dateDeath.AddHours(-8).ToString("yyyy-MM-dd HH:mm:ss");
            tokenStat.ChImportTime = strTime;
            // A null assignTo is not equal to "", so it also yields "1".
            if (assignTo != "")
            {
                tokenStat.ChReserved = "1";
            }
            else
            {
                tokenStat.ChReserved = "0";
            }
            return tokenStat;
        }

        /// <summary>
        /// Hashes the text's bytes in the system default ANSI code page, so non-ASCII input can
        /// hash differently on machines with other code pages. The 16-byte digest becomes 32 hex
        /// characters, two per byte through {0:x2}, then upper-cased.
        /// </summary>
        public static string MD5Code(string CryptText)
        {
            System.Security.Cryptography.MD5 md5 = new System.
                Security.Cryptography.MD5CryptoServiceProvider();
            byte[] MD5Byte = System.Text.Encoding.Default.GetBytes(CryptText);
            MD5Byte = md5.ComputeHash(MD5Byte);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (byte b in MD5Byte)
            {
                sb.AppendFormat("{0:x2}", b);
            }
            return sb.ToString().ToUpper();
        }

        /// <summary>
		/// Insert one token into database
		/// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
		public int Insert(SDToken info)
		{
			// Inserts as not enabled ("0") on a connection of its own, leaving login id and user
			// name empty.
			return Insert(info, "0",null);
		}
		
		/// <summary>
		/// Insert one token to the specified connection
		/// </summary>
		/// <param name="info"></param>
		/// <param name="cn"></param>
		/// <returns></returns>
        protected int Insert(SDToken info, string isEnable, OleDbConnection cn)
		{
			// Returns an ErrorCode: E_ELEMENT_EXISTED when Get finds the 12-character serial
			// already stored, E_DB when the lookup or the insert throws, E_UPDATE_FAILED when no
			// row was affected, otherwise E_SUCCESS. Exceptions while building parameters, outside
			// both try blocks, are not turned into codes: a non-numeric serial or a
			// chSecurityBlock shorter than 244 characters throws to the caller.
			int iRet = (int)ErrorCode.E_SUCCESS;
			SDToken tokenInfo = null;
			try
			{
				// Get cuts the serial to 12 characters, so two serials sharing their first 12
				// characters count as the same token.
				tokenInfo = Get(info.chSerialNum);
			}
			catch
			{
				return (int)ErrorCode.E_DB; // Exception
			}
			if(tokenInfo != null)//已存在
				return (int)ErrorCode.E_ELEMENT_EXISTED;
			// Array order has to follow the marker order of SQL_TOKEN_INSERT, which lists
			// iSerialNumber first.
			OleDbParameter[] prms = new OleDbParameter[25];
			prms[0] = new OleDbParameter("@iSerialNumber", OleDbType.Integer);
			// The whole serial string is parsed as an integer for iSerialNumber, while
			// chSerialNumber below keeps only its first 12 characters; a value outside Int32 range
			// throws OverflowException.
			prms[0].Value = Convert.ToInt32(info.chSerialNum);
			prms[1] = new OleDbParameter("@iDsInt", OleDbType.Integer);
			prms[1].Value = 60;
			prms[2] = new OleDbParameter("@iLastLogin", OleDbType.Integer);
			prms[2].Value = 0;
			prms[3] = new OleDbParameter("@iLenPrn", OleDbType.Integer);
			prms[3].Value = 6;
			prms[4] = new OleDbParameter("@iBirth", OleDbType.Integer);
			// Seconds from 1986-01-01 00:00:00 to dateBirth minus 8 hours; for example dateBirth
			// 1986-01-02 08:00:00 becomes 1986-01-02 00:00:00, giving 86400.
			prms[4].Value = getSeconds("1986-01-01 00:00:00",info.dateBirth.AddHours(-8).ToString());
			prms[5] = new OleDbParameter("@iDeath", OleDbType.Integer);
			prms[5].Value = getSeconds("1986-01-01 00:00:00",info.dateDeath.AddHours(-8).ToString());
			prms[6] = new OleDbParameter("@chReserved", OleDbType.VarChar,12);
			prms[6].Value = "";
			prms[7] = new OleDbParameter("@chLoginID", OleDbType.VarChar,49);
			// isEnable "1" fills chLoginID, chUserName and cEnabled; any other value leaves the
			// first two empty and sets cEnabled to "0".
			if (isEnable == "1") //根据界面的"启用"选项决定是否添加用户
			{
				prms[7].Value = "2";//空时SecurId2RsaInfo中,与search_order时明显查出loginid为NULL查错，查出为八进制的111
			}
			else
			{
				prms[7].Value = "";
			}
			prms[8] = new OleDbParameter("@chUserName", OleDbType.VarChar,25);
			if (isEnable == "1") //根据界面的"启用"选项决定是否添加用户
			{
				prms[8].Value = "rsa";
			}
			else
			{
				prms[8].Value = "";
			}
			prms[9] = new OleDbParameter("@cHexPrn", OleDbType.VarChar,1);
			prms[9].Value = "0";
			prms[10] = new OleDbParameter("@cPcard", OleDbType.VarChar,1);
			prms[10].Value = "0";
			prms[11] = new OleDbParameter("@cNewPin", OleDbType.VarChar,1);
			prms[11].Value = "1";
			prms[12] = new OleDbParameter("@cEnabled", OleDbType.VarChar,1);
			if (isEnable == "1") //根据界面的"启用"选项决定是否添加用户
			{
				prms[12].Value = "1";
			}
			else
			{
				prms[12].Value = "0";
			}
			prms[13] = new OleDbParameter("@cAssigned", OleDbType.VarChar,1);
			prms[13].Value = "0";
			prms[14] = new OleDbParameter("@cTokenType", OleDbType.VarChar,1);
			prms[14].Value = "2";
			prms[15] = new OleDbParameter("@cPrnMode", OleDbType.VarChar,1);
			prms[15].Value = "0";
			prms[16] = new OleDbParameter("@chPrivateData", OleDbType.VarChar,244);
			// Throws ArgumentOutOfRangeException when chSecurityBlock is shorter than 244
			// characters; longer blocks are cut to 244 to fit the column.
			prms[16].Value = info.chSecurityBlock.Substring(0,244);
			prms[17] = new OleDbParameter("@cDbFormat", OleDbType.VarChar,1);
			prms[17].Value = "2";
			prms[18] = new OleDbParameter("@cPinDisabled", OleDbType.VarChar,1);
			prms[18].Value = "0";
			prms[19] = new OleDbParameter("@chSerialNumber", OleDbType.VarChar,13);
			// The column is 13 wide but 12 characters are stored, the same length Get and the
			// Token_Stat rows use.
			prms[19].Value = info.chSerialNum.Substring(0,12);
			prms[20] = new OleDbParameter("@chFirstName", OleDbType.VarChar,50);
			prms[20].Value = "";
			prms[21] = new OleDbParameter("@iUserIndexInt", OleDbType.Integer);
			prms[21].Value = 0;
			prms[22] = new OleDbParameter("@chUserIndexString", OleDbType.VarChar,12);
			prms[22].Value = "";
			prms[23] = new OleDbParameter("@chDeviceID", OleDbType.VarChar,24);
			prms[23].Value = "";
			prms[24] = new OleDbParameter("@chNickName", OleDbType.VarChar,24);
			prms[24].Value = "";			
			try
			{
				int iStatus = 0;
				// With no connection SqlHelper works from the connection string; otherwise the
				// caller's open connection is used.
				if(cn == null)
					iStatus = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_INSERT, prms);
				else
					iStatus = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_INSERT, prms);
				// Zero affected rows is reported as E_UPDATE_FAILED rather than success.
				if(iStatus <= 0)
					iRet = (int)ErrorCode.E_UPDATE_FAILED;
				return iRet;
			}
			catch (System.Exception)
			{
				return (int)ErrorCode.E_DB; // Exception
			}
		}

        /// <summary>
        /// 计算时间差
        /// </summary>
        /// <param name="date1"></param>
        /// <param name="date2"></param>
        /// <returns></returns>
        public int getSeconds(string date1, string date2)
        {
             // Both strings pass through Convert.ToDateTime in the current culture, and callers
             // build date2 with DateTime.ToString(), so formatting and parsing must agree;
             // ToString also drops fractions of a second.
             DateTime datetime1 = Convert.ToDateTime(date1);
             DateTime datetime2 = Convert.ToDateTime(date2);
             TimeSpan elapsedtime = datetime2 - datetime1;
             // TotalSeconds is rounded to the nearest integer; spans beyond Int32.MaxValue
             // seconds, about 68 years after date1, throw OverflowException, and dates before
             // date1 give negative values.
             return Convert.ToInt32(elapsedtime.TotalSeconds);
        }
		/// <summary>
		/// Update the specific token
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		public int Update(SDToken info)
		{
			// Writes every column from the same fixed values as Insert, except that cEnabled comes
			// from info.bEnabled, login id "2" and user "rsa" are always set, and chPrivateData is
			// taken whole rather than cut to 244. The row is matched by iSerialNumber parsed from
			// the full serial; E_UPDATE_FAILED means no row matched and E_DB means execution
			// threw, while errors in parameter building reach the caller.
			int iRet = (int)ErrorCode.E_SUCCESS;
			OleDbParameter[] prms = new OleDbParameter[25];
			prms[0] = new OleDbParameter("@iSerialNumber", OleDbType.Integer);
			prms[0].Value = Convert.ToInt32(info.chSerialNum);
			prms[1] = new OleDbParameter("@iDsInt", OleDbType.Integer);
			prms[1].Value = 60;
			prms[2] = new OleDbParameter("@iLastLogin", OleDbType.Integer);
			prms[2].Value = 0;
			prms[3] = new OleDbParameter("@iLenPrn", OleDbType.Integer);
			prms[3].Value = 6;
			prms[4] = new OleDbParameter("@iBirth", OleDbType.Integer);
			prms[4].Value = getSeconds("1986-01-01 00:00:00",info.dateBirth.AddHours(-8).ToString());
			prms[5] = new OleDbParameter("@iDeath", OleDbType.Integer);
			prms[5].Value = getSeconds("1986-01-01 00:00:00",info.dateDeath.AddHours(-8).ToString());
			prms[6] = new OleDbParameter("@chReserved", OleDbType.VarChar,12);
			prms[6].Value = "";
			prms[7] = new OleDbParameter("@chLoginID", OleDbType.VarChar,49);
			prms[7].Value = "2";//空时SecurId2RsaInfo中,与search_order时明显查出loginid为NULL查错，查出为八进制
			prms[8] = new OleDbParameter("@chUserName", OleDbType.VarChar,25);
			prms[8].Value = "rsa";
			prms[9] = new OleDbParameter("@cHexPrn", OleDbType.VarChar,1);
			prms[9].Value = "0";
			prms[10] = new OleDbParameter("@cPcard", OleDbType.VarChar,1);
			prms[10].Value = "0";
			prms[11] = new OleDbParameter("@cNewPin", OleDbType.VarChar,1);
			prms[11].Value = "1";
			prms[12] = new OleDbParameter("@cEnabled", OleDbType.VarChar,1);
			prms[12].Value = info.bEnabled ? "1" : "0";
			prms[13] = new OleDbParameter("@cAssigned", OleDbType.VarChar,1);
			prms[13].Value = "0";
			prms[14] = new OleDbParameter("@cTokenType", OleDbType.VarChar,1);
			prms[14].Value = "2";
			prms[15] = new OleDbParameter("@cPrnMode", OleDbType.VarChar,1);
			prms[15].Value = "0";
			prms[16] = new OleDbParameter("@chPrivateData", OleDbType.VarChar,244);
			prms[16].Value = info.chSecurityBlock;
			prms[17] = new OleDbParameter("@cDbFormat", OleDbType.VarChar,1);
			prms[17].Value = "2";
			prms[18] = new OleDbParameter("@cPinDisabled", OleDbType.VarChar,1);
			prms[18].Value = "0";
			prms[19] = new OleDbParameter("@chSerialNumber", OleDbType.VarChar,13);
			prms[19].Value = info.chSerialNum.Substring(0,12);
			prms[20] = new OleDbParameter("@chFirstName", OleDbType.VarChar,50);
			prms[20].Value = "";
			prms[21] = new OleDbParameter("@iUserIndexInt", OleDbType.Integer);
			prms[21].Value = 0;
			prms[22] = new OleDbParameter("@chUserIndexString", OleDbType.VarChar,12);
			prms[22].Value = "";
			prms[23] = new OleDbParameter("@chDeviceID", OleDbType.VarChar,24);
			prms[23].Value = "";
			prms[24] = new OleDbParameter("@chNickName", OleDbType.VarChar,24);
			prms[24].Value = "";			
			// OLE DB binds by position: @iSerialNumber, first here, is the last marker of SQL_TOKEN_UPDATE
			OleDbParameter serialNumber = prms[0];
			// Shifts entries 1 to 24 down one place, so @iDsInt moves from index 1 to 0 and
			// @chNickName from 24 to 23, freeing the last slot for the serial.
			Array.Copy(prms, 1, prms, 0, 24);
			prms[24] = serialNumber;
			try
			{
				int iStatus = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_UPDATE, prms);
				if(iStatus <= 0)
					iRet = (int)ErrorCode.E_UPDATE_FAILED;
				return iRet;
			}
			catch
			{
				return (int)ErrorCode.E_DB; // Exception
			}
		}

		/// <summary>
		/// Get the specific token info
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public SDToken Get(int id)
		{
			// Returns null when no row has this iID; only the first row read is mapped.
			OleDbParameter[] prms = new OleDbParameter[1];
			prms[0] = new OleDbParameter("@ID", OleDbType.Integer);
			prms[0].Value = id;
			SDToken info = null;

			try
			{
				using(OleDbDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_GET_BY_ID, prms))
				{
					if(reader.Read())
					{
						info = new SDToken();
						CommonGet(info, reader);
					}

					reader.Close();
				}
			}
			catch(Exception exc)
			{
				throw exc;
			}

			return info;
		}

		/// <summary>
		/// Get the specific token info
		/// </summary>
		/// <param name="tokenSerial"></param>
		/// <returns></returns>
		public SDToken Get(string tokenSerial)
		{
			OleDbParameter[] prms = new OleDbParameter[1];
			prms[0] = new OleDbParameter("@SerialNum", OleDbType.VarChar,12);
			// Binds only the first 12 characters, so any suffix is ignored, and a shorter string
			// throws ArgumentOutOfRangeException before the query runs.
			prms[0].Value = tokenSerial.Substring(0,12);
			SDToken info = null;

			try
			{
				using(OleDbDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_GET_BY_SERIAL, prms))
				{
					if(reader.Read())
					{
						info = new SDToken();
						CommonGet(info, reader);
					}

					reader.Close();
				}
			}
			catch(Exception exc)
			{
				throw exc;
			}

			return info;
		}

		/// <summary>
		/// Get tokens 
		/// </summary>
		/// <param name="tokenSerial1"></param>
		/// <param name="tokenSerial2"></param>
		/// <returns></returns>
		public ArrayList Gets(string tokenSerial1,string tokenSerial2)
		{
			// Returns null, not an empty list, when no serial falls in the range. An empty
			// tokenSerial2 makes the upper bound Common.GetMaxTokenCode(); tokenSerial1 and a
			// non-empty tokenSerial2 both pass through Common.FormTokenCode before binding.
			OleDbParameter[] prms = new OleDbParameter[2];
			prms[0] = new OleDbParameter("@SerialNum1", OleDbType.VarChar, 12);
			prms[0].Value = Common.FormTokenCode(tokenSerial1);
			prms[1] = new OleDbParameter("@SerialNum2", OleDbType.VarChar, 12);
			prms[1].Value = tokenSerial2.Length==0?Common.GetMaxTokenCode():Common.FormTokenCode(tokenSerial2);
			
			ArrayList records = null;
			try
			{
				using(OleDbDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_FROM_TO, prms))
				{
					// records is created only when rows exist, so the loop below never runs while
					// it is null.
					if(reader.HasRows)
						records = new ArrayList();

					while(reader.Read())
					{
						SDToken info = new SDToken();
						CommonGet(info, reader);
						records.Add(info);
					}

					reader.Close();
				}
			}
			catch(Exception exc)
			{
				throw exc;
			}

			return records;
		}

		/// <summary>
		/// Batch delete tokens
		/// </summary>
		/// <param name="infos"></param>
		public void BatchDelete(ArrayList infos)
		{
			// Deletes each token by iID over one shared connection. Delete turns its own failures
			// into return codes, which are discarded here, so a missing row does not stop the
			// batch.
			if(infos == null) return;
			using(OleDbConnection cn = new OleDbConnection(SqlHelper.ConnectionString))
			{
				cn.Open();
				foreach(SDToken info in infos)
					Delete(info.iID,cn);
				cn.Close();
			}
		}
		/// <summary>
		/// Delete the specific token
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public int Delete(int id)
		{
			// Runs on a connection of its own.
			return Delete(id, null);
		}

		/// <summary>
		/// E_UPDATE_FAILED when no row has this iID, E_DB on any exception, otherwise E_SUCCESS.
		/// </summary>
		protected int Delete(int id, OleDbConnection cn)
		{
			int iRet = (int)ErrorCode.E_SUCCESS;
			OleDbParameter[] prms = new OleDbParameter[1];
			prms[0] = new OleDbParameter("@ID", OleDbType.Integer);
			prms[0].Value = id;
			try
			{
				int iStatus = 0;
				if(cn == null)
					iStatus = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DELETE, prms);
				else
					iStatus = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_DELETE, prms);
				if(iStatus <= 0)
					iRet = (int)ErrorCode.E_UPDATE_FAILED;
				return iRet;
			}
			catch(System.Exception)
			{
				return (int)ErrorCode.E_DB; // Exception
			}
		}

		/// <summary>
		/// Get all tokens
		/// </summary>
		/// <returns></returns>
		public ArrayList Gets()
		{
			// Returns every token in serial order, or null when the table is empty.
			ArrayList records = null;
			try
			{
				using(OleDbDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_GETS))
				{
					if(reader.HasRows)
						records = new ArrayList();

					while(reader.Read())
					{
						SDToken info = new SDToken();
						CommonGet(info, reader);
						records.Add(info);
					}

					reader.Close();
				}
			}
			catch(Exception exc)
			{
				throw exc;
			}

			return records;
		}

		/// <summary>
		/// Maps the current reader row onto an existing SDToken by column name. Times stored as
		/// seconds from 1986-01-01 become dates with 8 hours added, undoing the shift in Insert;
		/// for example iBirth 86400 gives 1986-01-02 08:00:00. Callers in this class always pass a
		/// new SDToken.
		/// </summary>
		public static void CommonGet(SDToken info, OleDbDataReader reader)
		{
			if(info == null)
				info = new SDToken();
			// A null reader leaves info unchanged.
			if(reader == null) return;
			try
			{
				info.iID = Convert.ToInt32(reader["iID"]);
				info.chSerialNum = reader["chSerialNumber"].ToString();
				int ibirth = Convert.ToInt32(reader["iBirth"]);
				info.dateBirth = Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(ibirth).AddHours(8);
				int ideath = Convert.ToInt32(reader["iDeath"]);
				info.dateDeath= Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(ideath).AddHours(8);
				info.chNickname = reader["chNickName"].ToString();
				info.iNumDigits = Convert.ToInt32(reader["iLenPrn"]);
				info.btDBFormat = Convert.ToByte(reader["cDbFormat"]);
				info.chDeviceID = reader["chDeviceID"].ToString();
				info.iInterval = Convert.ToInt32(reader["iDsInt"]);
				// Single-character flags are parsed as integers, so "0" maps to false and any
				// other number to true; a non-numeric value throws FormatException, which reaches
				// the caller.
				info.bNewPINMode = Convert.ToBoolean(Convert.ToInt32(reader["cNewPin"]));
				info.bPcard = Convert.ToBoolean(Convert.ToInt32(reader["cPcard"]));
				info.bPinDisabledFlag = Convert.ToBoolean(Convert.ToInt32(reader["cPinDisabled"]));
				// Not read from the row; always set to 0.
				info.iUserID = 0;
				info.bEnabled = Convert.ToBoolean(Convert.ToInt32(reader["cEnabled"]));
				info.bHexPrn = Convert.ToBoolean(Convert.ToInt32(reader["cHexPrn"]));
				int ilastlogin = Convert.ToInt32(reader["iLastLogin"]);
				info.dateLastLogin=Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(ilastlogin).AddHours(8);
				info.iNextTCodeStatus = Convert.ToInt32(reader["cPrnMode"]);
				info.iType = Convert.ToInt32(reader["cTokenType"]);
			}
			catch(Exception exc)
			{
				throw exc;//用于方法调用者处理异常
			}
		}
	}
}
