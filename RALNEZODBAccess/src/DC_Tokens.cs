/*
 * Loads hardware token records into the dc_token table over OleDb. For each token stored, it also
 * writes a token status row and, when a branch name is given, a token_distribute row. ImportSeeds
 * opens a seed file through DCSH_SAE_Api, decodes each record and may enable it on the token
 * structure. It then follows the same three-table path that BatchInsert uses for records already
 * in memory. Both batch paths share one open connection across all inserts and count a token as
 * written only when its dc_token insert reports success. Get reads one dc_token row back by serial
 * number, and CommonGet maps that row's columns onto a DC_Token.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.DBInterface;
using RALNEZO.Model;
using RALNEZO.CommLib;
using System.Text;


namespace RALNEZO.DBAccess
{
    /// <summary>
    /// Summary description for DC_Tokens.
    /// </summary>
    public class DC_Tokens : IDC_Tokens
    {
        /// <summary>
        /// Holds no state; every method works only from its arguments and
        /// SqlHelper.ConnectionString.
        /// </summary>
        public DC_Tokens()
        {
        }

        #region public functions

        #region Batch Insert

        /// <summary>
        /// Stores each token in pdataList in order: first the dc_token row through Insert, then,
        /// only if that returned E_SUCCESS, a status row from CreateTokenStat. A token_distribute
        /// row follows when the branch lookup gave an ID above zero. curWriteSum ends as the number
        /// of tokens whose dc_token insert succeeded; the results of the status and distribute
        /// inserts are not checked. A null list returns at once and leaves curWriteSum untouched.
        /// </summary>
        public void BatchInsert(CommLib.DCSHPDATA[] pdataList, string tempPassword, string isDisable, string assignTO, ref int curWriteSum)
        {
             if (pdataList == null)
            {
                return;
            }

            //初始化
            curWriteSum = 0;

            Token_Stats oToken_Stats = new Token_Stats();
            Token_Stat oToken_Stat = new Token_Stat();

            Branch_Infos oBranch_Infos = new Branch_Infos();
            Token_Distributes oToken_Distributes = new Token_Distributes();
            Token_Distribute oToken_Distribute = new Token_Distribute();

            // Stays 0 when assignTO is empty, which skips every token_distribute insert below; a
            // non-empty name is resolved once, before the loop, by Branch_Infos.Get.
            int nBranchID = 0;
            if (assignTO != "")
            {
                nBranchID = oBranch_Infos.Get(assignTO);
            }

            curWriteSum = 0;
            try
            {
                // One connection is opened for the whole batch and passed to every insert, so no
                // insert opens its own; the using block disposes it even when an exception leaves
                // the loop early.
                using (OleDbConnection cn = new OleDbConnection(SqlHelper.ConnectionString))
                {
                    
                    cn.Open();

                    int nCode;
                    foreach (CommLib.DCSHPDATA _info in pdataList)
                    {
                        // Insert catches its own database errors and returns a code, so a token
                        // whose dc_token row fails is skipped with no status or distribute row,
                        // and the loop moves on.
                        nCode = this.Insert(_info, cn);
                        if (nCode == (int)ErrorCode.E_SUCCESS)
                        {
                            //Token State Insert

                            oToken_Stat = CreateTokenStat(_info, isDisable, tempPassword, assignTO);
                            // No transaction surrounds the three inserts, so rows written for a
                            // token stay in place if a later insert for it throws.
                            oToken_Stats.Insert(oToken_Stat, cn);

                             //token distribute insert
                            if (nBranchID > 0)
                            {
                                oToken_Distribute = CreateToken_Distribute(_info, nBranchID);
                                oToken_Distributes.Insert(oToken_Distribute, cn);
                            }

                            // Counted here, after the dependent inserts, so a token whose status
                            // insert throws is not counted.
                            curWriteSum += 1;
                        }
                    }
                    cn.Close();

                    //临时的Token数据设为null
                    pdataList = null;
                }           
            }
            catch (Exception ex)
            {
                // Exceptions from the status or distribute inserts, or from opening the
                // connection, end the batch here; they are logged and rethrown, and curWriteSum
                // keeps the count reached so far.
                MyLog.Log("Insert data to dc_token error:" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Reads a seed file record by record and stores each decoded token the way BatchInsert
        /// does. totalSum receives the record count from the file, curSum one more than the index
        /// of the last record that decoded, and curWriteSum the number of tokens stored. The return
        /// value is the last code set: the DCSHSAInitBINRead code if the file could not be opened,
        /// or E_DB if a database exception stopped the loop. Otherwise it is the code of the last
        /// DCSH_SAE_Api call made for the final record, so a failure on an earlier record is not
        /// reflected in it.
        /// </summary>
        public int ImportSeeds(string seedsFilePath, string secretKeyFilePath, string isDisable, string initPin, string tempPassword,string assignTO, 
            ref int totalSum, ref int curSum, ref int curWriteSum)
        {
            //初始化
            //返回值默认为0，表示导入Seeds文件成功
            int errorCode = 0;
            totalSum = 0;
            curSum = 0;
            curWriteSum = 0;

            int nbrec = 0; //记录值
            IntPtr hBinFile = new IntPtr();
            int nFileType = 0;
            //诊断分段载入Token的情况
            errorCode = DCSH_SAE_Api.DCSHSAInitBINRead(seedsFilePath, out hBinFile, out nbrec, out nFileType);

            if (errorCode == 0)
            {
                totalSum = nbrec;

                Token_Stats oToken_Stats = new Token_Stats();
                Token_Stat oToken_Stat = new Token_Stat();

                Branch_Infos oBranch_Infos = new Branch_Infos();
                Token_Distributes oToken_Distributes = new Token_Distributes();
                Token_Distribute oToken_Distribute = new Token_Distribute();

                // Read once before the loop and applied to every token that is enabled during the
                // import.
                int nNextTokenModel = oToken_Stats.Get_INextTokenModel();
                int nBranchID = 0;
                if (assignTO != "")
                {
                    nBranchID = oBranch_Infos.Get(assignTO);
                }

                curWriteSum = 0;
                try
                {
                    using (OleDbConnection cn = new OleDbConnection(SqlHelper.ConnectionString))
                    {
                        cn.Open();
                        // Records are addressed by index from 0 to nbrec - 1; with nbrec 0 the
                        // loop does nothing and the method returns 0.
                        for (int i = 0; i < nbrec; i++)
                        {
                            CommLib.DCSHPDATA info = new CommLib.DCSHPDATA();
                           //此函数解析出Token结构

                            errorCode = DCSH_SAE_Api.DCSHSAReadBINRec(secretKeyFilePath, hBinFile, info, i, nFileType);
                            // A record that fails to decode is skipped without touching curSum, so
                            // curSum tracks the last record that decoded, not every record
                            // visited.
                            if (errorCode == 0)
                            {

                                // With isDisable "1" the token structure is changed in four steps,
                                // each run only if the previous one returned 0: login name,
                                // enabling with initPin, next-tokencode threshold, and
                                // PIN-disabled flag 1. The first non-zero code drops the record
                                // without storing it. These calls change info before Insert, so
                                // the stored row carries their effects.
                                if (isDisable == "1") //启用token，设置初始密码
                                {
                                    errorCode = DCSH_SAE_Api.DCSHSASetUserLogin(info, "RALNEZO");
                                    if (errorCode == 0)
                                    {
                                        errorCode = DCSH_SAE_Api.DCSHSAEnableToken(info, initPin);
                                        if (errorCode == 0)
                                        {
                                            errorCode = DCSH_SAE_Api.DCSHSASetNextTokencodeModeThreshold(info, nNextTokenModel);
                                            if (errorCode == 0)
                                            {
                                                errorCode = DCSH_SAE_Api.DCSHSASetPinDisabledFlag(info, 1);
                                                //启用token，设置初始密码后插入token到数据库
                                                if (errorCode == 0)
                                                {
                                                    // Reached only when all four calls returned 0; from
                                                    // here the steps match BatchInsert.
                                                    int nCode = Insert(info, cn);
                                                    if (nCode == (int)ErrorCode.E_SUCCESS)
                                                    {
                                                        oToken_Stat = CreateTokenStat(info, isDisable, tempPassword, assignTO);
                                                        oToken_Stats.Insert(oToken_Stat, cn);

                                                        if (nBranchID > 0)
                                                        {
                                                            oToken_Distribute = CreateToken_Distribute(info, nBranchID);
                                                            oToken_Distributes.Insert(oToken_Distribute, cn);
                                                        }

                                                        curWriteSum += 1; //可用数
                                                    }
                                                }
                                            }
                                        }
                                    }

                                }
                                else
                                {
                                    // Tokens not enabled here are stored exactly as decoded from
                                    // the file.
                                    int nCode = Insert(info, cn);
                                    if (nCode == (int)ErrorCode.E_SUCCESS)
                                    {
                                        oToken_Stat = CreateTokenStat(info, isDisable, tempPassword, assignTO);
                                        oToken_Stats.Insert(oToken_Stat, cn);

                                        if (nBranchID > 0)
                                        {
                                            oToken_Distribute = CreateToken_Distribute(info, nBranchID);
                                            oToken_Distributes.Insert(oToken_Distribute, cn);
                                        }

                                        curWriteSum += 1; //可用数
                                    }
                                } 
                                curSum = i + 1;//当前数

                            }//end for one record
                        }//end for statement

                        cn.Close();

                    }

                }
                catch (System.Exception ex)
                {
                    // A database exception ends the loop for all remaining records and is not
                    // rethrown, unlike in BatchInsert. Execution still reaches DCSHSAExitBINRead
                    // below, so the file handle opened above is released.
                    errorCode = (int)ErrorCode.E_DB;
                    MyLog.Log("Insert data to dc_token error:" + ex.Message);
                }

                //退出获取文件
                DCSH_SAE_Api.DCSHSAExitBINRead(hBinFile);
            }
            return errorCode;
        }	//end for function


        /// <summary>
        /// Builds a token_distribute row for one token in the given branch, with engine ID 1, bind
        /// flag 0, the current local time as text, and empty state and reserved fields.
        /// </summary>
        public RALNEZO.Model.Token_Distribute CreateToken_Distribute(CommLib.DCSHPDATA token, int iBranchID)
        {
            Token_Distribute instance = new Token_Distribute();

            instance.IEngineID = 1;
            instance.IBranchID = iBranchID;
            // The decimal text of the serial number, the same text Insert writes to
            // chSerialNumber, links this row to the dc_token row.
            instance.ChTokenSN = token.iSerialNumber.ToString();

            instance.IBindFlag = 0;

            instance.ChDistributeTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");


            // CharToString turns the raw value 7 into the text "7", so a cHardwareToken of 7 gives
            // token type 1 and any other value gives 0; CreateTokenStat applies the same test.
            if (CharToString(token.cHardwareToken) == "7")
            {
                instance.ITokenType = 1;
            }
            else
            {
                instance.ITokenType = 0;
            }

            instance.ChStateFlag = "";
            instance.ChReserved = "";

            return instance;
        }

        /// <summary>
        /// Builds the token status row: engine ID 1, destroyed, lost and lock flags all "0", and an
        /// error count of 0. Every state timestamp and the import time share one current time. The
        /// static, temporary and service-code fields hold salted MD5 hashes from MD5Code.
        /// </summary>
        public RALNEZO.Model.Token_Stat CreateTokenStat(CommLib.DCSHPDATA token, string isDisable, string temppassword, string assigneTo)
        {
            Token_Stat instance = new Token_Stat();

            string currentTime;
            string strCryptText;
            string strSalt;
            byte[] byUrgencyPassWord;

            // Read once so that all timestamps in the row are identical.
            DateTime currentDate = System.DateTime.Now;
            currentTime = currentDate.ToString("yyyy-MM-dd HH:mm:ss");

            instance.IEngineID = 1;
            instance.ChTokenSN = token.iSerialNumber.ToString();

            if (CharToString(token.cHardwareToken) == "7")
            {
                instance.ITokenType = 1;
            }
            else
            {
                instance.ITokenType = 0;
            }

            instance.CDestroyed = "0";
            instance.ChDestroyedTime = currentTime;

            // The flag is inverted: isDisable "1" is the case in which ImportSeeds enables the
            // token, so CDisabled becomes "0"; any other value, including null, gives "1".
            if (isDisable == "1")
            {
                instance.CDisabled = "0";
            }
            else
            {
                instance.CDisabled = "1";
            }
            
            instance.ChDisabledTime = currentTime;

            instance.CLost = "0";
            instance.ChLostTime = currentTime;
            instance.CLock = "0";
            instance.ChLockTime = currentTime;

             // The same salt is appended to every value hashed below, so each stored hash is MD5
             // of the plain text followed by it.
             strSalt = "SALT_PLACEHOLDER";
            // The static password hash is the same for every token, built from "000000" plus the
            // salt.
            strCryptText = "000000" + strSalt;

            instance.ChStaticPwd = MD5Code(strCryptText);

            // A null temppassword concatenates as an empty string, so the hash then covers the
            // salt alone.
            strCryptText = temppassword + strSalt;
            instance.ChTempPwd = MD5Code(strCryptText);

            instance.CTempEnabled = "0";

            instance.IErrorCounts = 0;

            // The buffer passed to DCSHSAGetUrgencyPassWord is 16 bytes long, and all 16 bytes are
            // decoded as ASCII, so any zero bytes left in it stay in the text that is hashed.
            byUrgencyPassWord = new byte[16];
            DCSH_SAE_Api.DCSHSAGetUrgencyPassWord(token, byUrgencyPassWord);

            strCryptText = System.Text.Encoding.ASCII.GetString(byUrgencyPassWord) + strSalt;
            instance.ChServiceCode = MD5Code(strCryptText);

            // DCSHGetSystemTime converts the token's own birth and death values into DateTime,
            // which is then formatted like the other timestamps.
            instance.ChBirthTime = CommLib.Common.DCSHGetSystemTime(token.iBirth).ToString("yyyy-MM-dd HH:mm:ss");
            instance.ChDeathTime = CommLib.Common.DCSHGetSystemTime(token.iDeath).ToString("yyyy-MM-dd HH:mm:ss");

            instance.ChImportTime = currentTime; 
           
           // ChReserved records only whether a branch name was given: "1" for a non-empty
           // assigneTo, "0" for an empty one.
           if (assigneTo != "")
            {
                instance.ChReserved = "1";
            }
            else
            {
                instance.ChReserved = "0";
            }

            return instance;                    
        }

        /// <summary>
        /// MD5 enCode function
        /// </summary>
        /// <param name="CryptText"></param>
        /// <returns></returns>
        public static string MD5Code(string CryptText)
        {

            // Hashes the bytes of the text under Encoding.Default and returns the 16-byte digest
            // as 32 hex digits in upper case. For example, a digest byte 0x0a is written "0a" by
            // the x2 format and ends as "0A". Text with non-ASCII characters can hash differently
            // where Encoding.Default differs.
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] t = System.Text.Encoding.Default.GetBytes(CryptText);
            t = md5.ComputeHash(t);

            System.Text.StringBuilder sb = new StringBuilder();
            foreach (byte b in t)
            {
                sb.AppendFormat("{0:x2}", b);
            }

            return sb.ToString().ToUpper();
        
        }

        #endregion

        #region Insert
        /// <summary>
        /// Columns and placeholders are in the same order as the parameter array built in Insert;
        /// OleDb binds parameters by position, so a column added here must be added at the same
        /// place there.
        /// </summary>
        protected const string SQL_DC_TOKEN_INSERT = "insert into dc_token("
            + "iSerialNumber,chSerialNumber,iPrnLen,iInterval,iBirth,iDeath,cTokenType,cHardwareToken,cAlgorithmSData,cAlgorithmToken,iState,cEnabled,cAssigned,cNextPrnMode,cPinDisabled,iLastLogin,chUserLoginID,chUserFirstName,chUserLastName,iMaxBadPins,iNextTokencodeModeThreshold,iMaxRepeateds,iMaxBadNextTokencodes,iPrecision,iLargeWindowSeconds,iMediumWindowSeconds,iSmallWindowSeconds,chReserved,chPrivateData"
            + ") values("
            + "@iSerialNumber,@chSerialNumber,@iPrnLen,@iInterval,@iBirth,@iDeath,@cTokenType,@cHardwareToken,@cAlgorithmSData,@cAlgorithmToken,@iState,@cEnabled,@cAssigned,@cNextPrnMode,@cPinDisabled,@iLastLogin,@chUserLoginID,@chUserFirstName,@chUserLastName,@iMaxBadPins,@iNextTokencodeModeThreshold,@iMaxRepeateds,@iMaxBadNextTokencodes,@iPrecision,@iLargeWindowSeconds,@iMediumWindowSeconds,@iSmallWindowSeconds,@chReserved,@chPrivateData"
            + ")";

        protected const string SQL_DC_TOKEN_UPDATE = "update dc_token set "
            + "iPrnLen=@iPrnLen, iInterval=@iInterval, iBirth=@iBirth, iDeath=@iDeath, cTokenType=@cTokenType, cHardwareToken=@cHardwareToken, cAlgorithmSData=@cAlgorithmSData, cAlgorithmToken=@cAlgorithmToken, iState=@iState, cEnabled=@cEnabled, cAssigned=@cAssigned, cNextPrnMode=@cNextPrnMode, cPinDisabled=@cPinDisabled, iLastLogin=@iLastLogin, chUserLoginID=@chUserLoginID, chUserFirstName=@chUserFirstName, chUserLastName=@chUserLastName, iMaxBadPins=@iMaxBadPins, iNextTokencodeModeThreshold=@iNextTokencodeModeThreshold, iMaxRepeateds=@iMaxRepeateds, iMaxBadNextTokencodes=@iMaxBadNextTokencodes, iPrecision=@iPrecision, iLargeWindowSeconds=@iLargeWindowSeconds, iMediumWindowSeconds=@iMediumWindowSeconds, iSmallWindowSeconds=@iSmallWindowSeconds, chReserved=@chReserved, chPrivateData=@chPrivateData"
            + " where iSerialNumber=@iSerialNumber";

        /// <summary>
        /// Passing a null connection makes Insert let SqlHelper open its own connection for this
        /// one row.
        /// </summary>
        public int Insert(CommLib.DCSHPDATA info)
        {
            return this.Insert(info, null);
        }

        protected int Insert(CommLib.DCSHPDATA info, OleDbConnection cn)
        {
            int nErrorCode = (int)ErrorCode.E_SUCCESS;
            // Declared sizes cap the text values: chSerialNumber at 12 characters, login ID at 48,
            // each name at 24, chReserved at 16 and the Base64 private data at 512.
            OleDbParameter[] parameters = {
                                              new OleDbParameter("@iSerialNumber", OleDbType.UnsignedInt),
                                              new OleDbParameter("@chSerialNumber", OleDbType.VarChar, 12),
                                              new OleDbParameter("@iPrnLen", OleDbType.Integer),
                                              new OleDbParameter("@iInterval", OleDbType.Integer),
                                              new OleDbParameter("@iBirth", OleDbType.Integer),
                                              new OleDbParameter("@iDeath", OleDbType.Integer),
                                              new OleDbParameter("@cTokenType", OleDbType.VarChar, 1),
                                              new OleDbParameter("@cHardwareToken", OleDbType.VarChar, 1),
                                              new OleDbParameter("@cAlgorithmSData", OleDbType.VarChar, 1),
                                              new OleDbParameter("@cAlgorithmToken", OleDbType.VarChar, 1),
                                              new OleDbParameter("@iState", OleDbType.Integer),
                                              new OleDbParameter("@cEnabled", OleDbType.VarChar, 1),
                                              new OleDbParameter("@cAssigned", OleDbType.VarChar, 1),
                                              new OleDbParameter("@cNextPrnMode", OleDbType.VarChar, 1),
                                              new OleDbParameter("@cPinDisabled", OleDbType.VarChar, 1),
                                              new OleDbParameter("@iLastLogin", OleDbType.Integer),
                                              new OleDbParameter("@chUserLoginID", OleDbType.VarChar, 48),
                                              new OleDbParameter("@chUserFirstName", OleDbType.VarChar, 24),
                                              new OleDbParameter("@chUserLastName", OleDbType.VarChar, 24),
                                              new OleDbParameter("@iMaxBadPins", OleDbType.Integer),
                                              new OleDbParameter("@iNextTokencodeModeThreshold", OleDbType.Integer),
                                              new OleDbParameter("@iMaxRepeateds", OleDbType.Integer),
                                              new OleDbParameter("@iMaxBadNextTokencodes", OleDbType.Integer),
                                              new OleDbParameter("@iPrecision", OleDbType.Integer),
                                              new OleDbParameter("@iLargeWindowSeconds", OleDbType.Integer),
                                              new OleDbParameter("@iMediumWindowSeconds", OleDbType.Integer),
                                              new OleDbParameter("@iSmallWindowSeconds", OleDbType.Integer),
                                              new OleDbParameter("@chReserved", OleDbType.VarChar, 16),
                                              new OleDbParameter("@chPrivateData", OleDbType.VarChar, 512)
                                          };
            // Both serial-number parameters receive the decimal text of iSerialNumber, so the
            // numeric and text columns hold the same value.
            parameters[0].Value = info.iSerialNumber.ToString();
            parameters[1].Value = info.iSerialNumber.ToString();
            parameters[2].Value = info.iPrnLen;
            parameters[3].Value = info.iInterval;
            parameters[4].Value = info.iBirth;
            parameters[5].Value = info.iDeath;
            // Single-character fields are stored as text through CharToString; for example, a raw
            // value 1 becomes "1".
            parameters[6].Value = CharToString(info.cTokenType);
            parameters[7].Value = CharToString(info.cHardwareToken);
            parameters[8].Value = CharToString(info.cAlgorithmSData);
            parameters[9].Value = CharToString(info.cAlgorithmToken);
            parameters[10].Value = info.iState;
            parameters[11].Value = CharToString(info.cEnabled);
            parameters[12].Value = CharToString(info.cAssigned);
            parameters[13].Value = CharToString(info.cNextPrnMode);
            parameters[14].Value = CharToString(info.cPinDisabled);
            parameters[15].Value = info.iLastLogin;
            // The fixed byte arrays are decoded as ASCII in full, so any zero padding after the
            // text is kept in the string passed to the database.
            parameters[16].Value = Encoding.ASCII.GetString(info.chUserLoginID);
            parameters[17].Value = Encoding.ASCII.GetString(info.chUserFirstName);
            parameters[18].Value = Encoding.ASCII.GetString(info.chUserLastName);
            parameters[19].Value = info.iMaxBadPins;
            parameters[20].Value = info.iNextTokencodeModeThreshold;
            parameters[21].Value = info.iMaxRepeateds;
            parameters[22].Value = info.iMaxBadNextTokencodes;
            parameters[23].Value = info.iPrecision;
            parameters[24].Value = info.iLargeWindowSeconds;
            parameters[25].Value = info.iMediumWindowSeconds;
            parameters[26].Value = info.iSmallWindowSeconds;
            parameters[27].Value = Encoding.ASCII.GetString(info.chReserved);

            string memo = "";
            // The private data is stored as Base64 text of all chPrivateData bytes.
            RALNEZO.CommLib.Base64.Base64Enc(info.chPrivateData, info.chPrivateData.Length, ref memo);
            parameters[28].Value = memo;

            try
            {
                int nrowCount = 0;
                //使用这种功能进行数据库查询
                if (cn == null)
                {
                    nrowCount = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_DC_TOKEN_INSERT, parameters);
                }
                else
                {
                    //使用节点查询来实现查询
                    nrowCount = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_DC_TOKEN_INSERT, parameters);
                }
                //数据库中实际插入的数据记录数
                if (nrowCount <= 0)
                {
                    //插入记录数应该是1条，如果是0条则插入失败 - 102
                    nErrorCode = (int)ErrorCode.E_UPDATE_FAILED;
                }
                return nErrorCode;

            }
            catch (Exception ex)
            {
                MyLog.Log("Insert data to dc_token error:" + ex.Message);
                // Any exception from the database call is logged and returned as E_DB instead of
                // propagating, which is why both batch loops skip a failed token and continue.
                return (int)ErrorCode.E_DB;  //未知错误
            }
        }

        /// <summary>
        /// Adds the code of '0' to the raw value and returns it as one character: a value 7 becomes
        /// 55, which is '7'. Values 0 to 9 give the digits; larger values give other characters,
        /// such as 10 giving ':'.
        /// </summary>
        public static string CharToString(char c)
        {
            c += '0';
            return c.ToString();
        }

        #endregion


        #region GET
        /// <summary>
        /// 根据主键查询数据
        /// </summary>
        protected const string SQL_DC_TOKEN_GET_BY_ID = "select * from DC_token"
														+ " where iSerialNumber=@iSerialNumber";
		
							
        /// <summary>
        /// Looks up one dc_token row by serial number and returns it filled by CommonGet, or null
        /// when no row matches; only the first row read is used. Database and conversion errors are
        /// logged and rethrown.
        /// </summary>
        public DC_Token Get(uint id)
        {
            OleDbParameter[] parameters = {
                                              new OleDbParameter("@iSerialNumber", OleDbType.UnsignedInt)
                                          };
            parameters[0].Value = id;
            DC_Token info = null;

            try
            {
                using (OleDbDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_DC_TOKEN_GET_BY_ID, parameters))
                {
					//这里是点查询，一条记录
					if (reader.Read())
					{
                        info = new DC_Token();
						//加入参数
						CommonGet(info, reader);
					}
					reader.Close();
				}
			}
			catch (System.Exception ex)
			{
                MyLog.Log("Get dc_token by serialNumber error:" + ex.Message);
				//使用抛出，对数据没有找到不引起报错的情况下，可以考虑将异常捕捉后设为null
				throw ex;
			}
			return info;
        }



        //此函数对dc_token的基本数据结构填入详细数据
        public static void CommonGet(DC_Token info, OleDbDataReader reader)
        {
            // Copies each column onto info, converting numeric columns through their text form. A
            // NULL in any numeric column gives an empty string that fails conversion with a
            // FormatException, which is rethrown. A null reader leaves info untouched. A DC_Token
            // created for a null info stays local to this method and is not returned.
            if (info == null)
            {
                info = new DC_Token();
            }

            if (reader == null)
            {
                return;
            }

            try
            {
                info.ISerialNumber = Convert.ToUInt32(reader["iSerialNumber"].ToString());
                info.ChSerialNumber = reader["chSerialNumber"].ToString();
                info.IPrnLen = Convert.ToInt32(reader["iPrnLen"].ToString());
                info.IInterval = Convert.ToInt32(reader["iInterval"].ToString());
                info.IBirth = Convert.ToInt32(reader["iBirth"].ToString());
                info.IDeath = Convert.ToInt32(reader["iDeath"].ToString());
                info.CTokenType = reader["cTokenType"].ToString();
                info.CHardwareToken = reader["cHardwareToken"].ToString();
                info.CAlgorithmSData = reader["cAlgorithmSData"].ToString();
                info.CALgorithmToken = reader["cAlgorithmToken"].ToString();
                info.IState = Convert.ToInt32(reader["iState"].ToString());
                info.CEnabled = reader["cEnabled"].ToString();
                info.CAssigned = reader["cAssigned"].ToString();
                info.CNextPrnMode = reader["cNextPrnMode"].ToString();
                info.CPinDisabled = reader["cPinDisabled"].ToString();
                info.ILastLogin = Convert.ToInt32(reader["iLastLogin"].ToString());
                info.ChUserLoginID = reader["chUserLoginID"].ToString();
                info.ChUserFirstName = reader["chUserFirstName"].ToString();
                info.ChUserLastName = reader["chUserLastName"].ToString();
                info.IMaxBadPins = Convert.ToInt32(reader["iMaxBadPins"].ToString());
                info.INextTokencodeModeThreshold = Convert.ToInt32(reader["iNextTokencodeModeThreshold"].ToString());
                info.IMaxRepeateds = Convert.ToInt32(reader["iMaxRepeateds"].ToString());
                info.IMaxBadNextTokencodes = Convert.ToInt32(reader["iMaxBadNextTokencodes"].ToString());
                info.IPrecision = Convert.ToInt32(reader["iPrecision"].ToString());
                info.ILargeWindowSeconds = Convert.ToInt32(reader["iLargeWindowSeconds"].ToString());
                info.IMediumWindowSeconds = Convert.ToInt32(reader["iMediumWindowSeconds"].ToString());
                info.ISmallWindowSeconds = Convert.ToInt32(reader["iSmallWindowSeconds"].ToString());
                info.ChReserved = reader["chReserved"].ToString();
                // Gives back the stored Base64 text as bytes under Encoding.Default, not the
                // decoded private data that Insert encoded.
                info.ChPrivateData = Encoding.Default.GetBytes(reader["chPrivateData"].ToString());
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #endregion		//end for public functions

    }//end for class

}
