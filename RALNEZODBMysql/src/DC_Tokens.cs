/*
 * Loads token seed records into the MySQL dc_token table and adds matching rows to dc_token_stat
 * and, when a branch is found, to dc_token_distribute. ImportSeeds reads records from a seed file
 * through the native DCSH_SAE_Api and can enable each token before storing it. BatchInsert does
 * the same for records already in memory. Both pass one open connection to all three inserts for
 * every record. Insert maps a DCSHPDATA structure onto the 29 named placeholders of the insert
 * statement, CreateTokenStat and CreateToken_Distribute build the companion rows, and Get with
 * CommonGet reads a stored row back by serial number.
 */
using System;
using System.Data;
using System.Text;
using MySql.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;

namespace RALNEZO.DBMysql
{
    /// <summary>
    /// 令牌,执行构造密钥文件所得到的数据库操作类
    /// </summary>
    public class DC_Tokens:IDC_Tokens
    {
        //DC_Token.Insert
        protected const string SQL_DC_TOKEN_INSERT =
            @"insert into dc_token(iSerialNumber,chSerialNumber,iPrnLen,iInterval,iBirth,iDeath,cTokenType,cHardwareToken,cAlgorithmSData,cAlgorithmToken,iState,cEnabled,cAssigned,cNextPrnMode,cPinDisabled,iLastLogin,chUserLoginID,chUserFirstName,chUserLastName,iMaxBadPins,iNextTokencodeModeThreshold,iMaxRepeateds,iMaxBadNextTokencodes,iPrecision,iLargeWindowSeconds,iMediumWindowSeconds,iSmallWindowSeconds,chReserved,chPrivateData) values(?iSerialNumber,?chSerialNumber,?iPrnLen,?iInterval,?iBirth,?iDeath,?cTokenType,?cHardwareToken,?cAlgorithmSData,?cAlgorithmToken,?iState,?cEnabled,?cAssigned,?cNextPrnMode,?cPinDisabled,?iLastLogin,?chUserLoginID,?chUserFirstName,?chUserLastName,?iMaxBadPins,?iNextTokencodeModeThreshold,?iMaxRepeateds,?iMaxBadNextTokencodes,?iPrecision,?iLargeWindowSeconds,?iMediumWindowSeconds,?iSmallWindowSeconds,?chReserved,?chPrivateData)";
        //DC_Token.Update
        protected const string SQL_DC_TOKEN_UPDATE = 
            @"update dc_token set iPrnLen=?iPrnLen, iInterval=?iInterval, iBirth=?iBirth, iDeath=?iDeath, cTokenType=?cTokenType, cHardwareToken=?cHardwareToken, cAlgorithmSData=?cAlgorithmSData, cAlgorithmToken=?cAlgorithmToken, iState=?iState, cEnabled=?cEnabled, cAssigned=?cAssigned, cNextPrnMode=?cNextPrnMode, cPinDisabled=?cPinDisabled, iLastLogin=?iLastLogin, chUserLoginID=?chUserLoginID, chUserFirstName=?chUserFirstName, chUserLastName=?chUserLastName, iMaxBadPins=?iMaxBadPins, iNextTokencodeModeThreshold=?iNextTokencodeModeThreshold, iMaxRepeateds=?iMaxRepeateds, iMaxBadNextTokencodes=?iMaxBadNextTokencodes, iPrecision=?iPrecision, iLargeWindowSeconds=?iLargeWindowSeconds, iMediumWindowSeconds=?iMediumWindowSeconds, iSmallWindowSeconds=?iSmallWindowSeconds, chReserved=?chReserved, chPrivateData=?chPrivateData where iSerialNumber=?iSerialNumber";

        //获取
        protected const string SQL_DC_TOKEN_GET_BY_ID =
            @"select * from DC_token where iSerialNumber=?iSerialNumber";
        #region DC_Token
        
        /// <summary>
        /// 批量向数据库中保存记录
        /// </summary>
        public void BatchInsert(RALNEZO.CommLib.DCSHPDATA[] pdataList,
                                string tempPassword,
                                string isDisable ,
                                string assignTO,
                                ref int curWriteSum)
        {
            // A null list returns at once and leaves curWriteSum untouched, because the reset
            // comes after this check.
            if (pdataList == null)
            {
                return;
            }
            // curWriteSum counts only records whose dc_token insert returned E_SUCCESS, and the
            // caller reads it back through ref.
            curWriteSum = 0;

            // These helpers and model objects are created once and reused for every record in the
            // loop.
            Token_Stats token_Stats = new Token_Stats();
            RALNEZO.Model.Token_Stat tokenStat = new RALNEZO.Model.Token_Stat();

            Branch_Infos branchInfos = new Branch_Infos();
            Token_Distributes tokenDistributes = new Token_Distributes();
            RALNEZO.Model.Token_Distribute tokenDistribute = new RALNEZO.Model.Token_Distribute();

            // A branch ID of 0 means no dc_token_distribute rows. Only a lookup result greater
            // than zero creates them, so an empty assignTO or a lookup returning 0 or less skips
            // the distribute insert for every record.
            int iBranchID = 0;
            if (assignTO != "")
            {
                iBranchID = branchInfos.Get(assignTO);
            }
            curWriteSum = 0;

            try
            {
                // One connection is opened here and passed to every insert in the loop, so the
                // whole batch runs over the same connection instead of each call opening its own.
                using (MySqlConnection cn = new MySqlConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();
                    //插入数据
                    int rv;

                    foreach (RALNEZO.CommLib.DCSHPDATA info in pdataList)
                    {
                        // Insert catches its own database errors and returns E_DB or
                        // E_UPDATE_FAILED instead of throwing, so a failing record is skipped and
                        // the loop goes on with the next one.
                        rv = Insert(info, cn);
                        // The stat and distribute rows are written only after the token row
                        // succeeded, so this method never creates them for a record whose dc_token
                        // insert failed.
                        if (rv == (int)ErrorCode.E_SUCCESS)
                        {
                            // 插入dc_token_stat
                            tokenStat = CreateTokenStat(info, isDisable, tempPassword, assignTO);
                            //插入到数据库中
                            token_Stats.Insert(tokenStat, cn);

                            // 插入dc_token_distribute
                            if (iBranchID > 0)
                            {
                                tokenDistribute = CreateToken_Distribute(info, iBranchID);
                                tokenDistributes.Insert(tokenDistribute, cn);
                            }

                            // For example, 10 records of which 2 fail to insert leave curWriteSum
                            // at 8.
                            curWriteSum++;
                        }

                    }
                    cn.Close();
                    //由于令牌数据东西太多了，内存要跟着处理
                    pdataList = null;
                }
            }
            catch (Exception ex)
            {
                // Errors raised outside Insert, such as opening the connection or the stat and
                // distribute inserts, are logged here and rethrown to the caller.
                CommLib.MyLog.Log("Insert data to dc_token error:" + ex.Message);
                throw;
            }

        }

        /// <summary>
        /// 导入种子文件
        /// </summary>
        public int ImportSeeds(string seedsFilePath,
                                string secretKeyFilePath,
                                string isDisable,
                                string initPin,
                                string tempPassword,
                                string assignTO,
                                ref int totalSum,
                                ref int curSum,
                                ref int curWriteSum)
        {
            //记录总数
            totalSum = 0;
            // The three ref counters report progress: totalSum is the number of records in the
            // file, curSum is how far reading got, and curWriteSum is how many tokens were stored.
            curSum = 0;
            curWriteSum = 0;
            int iMyRecNums = 0;
            IntPtr hBinFile = IntPtr.Zero;
            int way = 0;
            // Opens the seed file. On success, hBinFile is the native read handle, iMyRecNums is
            // the record count and way is a mode value that must be passed back into every record
            // read.
            int rv = CommLib.DCSH_SAE_Api.DCSHSAInitBINRead(seedsFilePath, out hBinFile, out iMyRecNums, out way);
            // A nonzero code is returned unchanged before any database work, with totalSum still
            // 0.
            if (rv != 0)
            {
                return rv;
            }
            totalSum = iMyRecNums;


            //获取启动模式转令牌的阈值
            Token_Stats token_Stats = new Token_Stats();
            RALNEZO.Model.Token_Stat tokenStat = new RALNEZO.Model.Token_Stat();

            Branch_Infos branchInfos = new Branch_Infos();
            Token_Distributes tokenDistributes = new Token_Distributes();
            RALNEZO.Model.Token_Distribute tokenDistribute = new RALNEZO.Model.Token_Distribute();

            // The threshold is read once and applied to every token that takes the enable path
            // below.
            int iNextTokenModel = token_Stats.Get_INextTokenModel();
            int iBranchID = 0;
            if (assignTO != "")
            {
                iBranchID = branchInfos.Get(assignTO);
            }
            curWriteSum = 0;
                
            try
            {
                using (MySqlConnection cn = new MySqlConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();

                    // Records are read by index from 0 to iMyRecNums - 1 with the same handle.
                    for (int i = 0; i < iMyRecNums; i++)
                    {
                        // A fresh structure for each record keeps fields from the previous record
                        // from carrying over.
                        CommLib.DCSHPDATA token = new CommLib.DCSHPDATA();
                        // Reads record i from the open handle, passing the secret key file path
                        // and the mode from the open call. A nonzero result skips the record and
                        // leaves curSum unchanged.
                        rv = CommLib.DCSH_SAE_Api.DCSHSAReadBINRec(secretKeyFilePath, hBinFile, token, i, way);
                        if (rv == 0)
                        {
                            // 如果默认为启动，则要处理不启动为默认；也就是处理插入dc_token_stat的内容
                            // 主要是处理不弹出设置initPIN的对话框
                                
                            if (isDisable == "1")
                            {
                                // When isDisable is "1", the token is prepared in the native layer
                                // before storing: the login is set, the token is enabled with
                                // initPin, the threshold is applied and the PIN-disabled flag is
                                // set to 1. Each call must return 0 for the next to run. The first
                                // nonzero result drops the record without any insert and stays in
                                // rv.
                                rv = CommLib.DCSH_SAE_Api.DCSHSASetUserLogin(token, "RALNEZO");
                                if (rv == 0)
                                {
                                    rv = CommLib.DCSH_SAE_Api.DCSHSAEnableToken(token, initPin);
                                    if (rv == 0)
                                    {
                                        rv = CommLib.DCSH_SAE_Api.DCSHSASetNextTokencodeModeThreshold(token, iNextTokenModel);
                                        if (rv == 0)
                                        {
                                            rv = CommLib.DCSH_SAE_Api.DCSHSASetPinDisabledFlag(token, 1);
                                            if (rv == 0)
                                            {
                                                //插入数据
                                                rv = Insert(token, cn);
                                                // The same sequence as BatchInsert: the token row
                                                // first, then the stat row, then the distribute row
                                                // only for a valid branch.
                                                if (rv == (int)ErrorCode.E_SUCCESS)
                                                {
                                                    // 插入dc_token_stat
                                                    tokenStat = CreateTokenStat(token, isDisable, tempPassword, assignTO);
                                                    //插入到数据库中
                                                    token_Stats.Insert(tokenStat, cn);

                                                    // 插入dc_token_distribute
                                                    if (iBranchID > 0)
                                                    {
                                                        tokenDistribute = CreateToken_Distribute(token, iBranchID);
                                                        tokenDistributes.Insert(tokenDistribute, cn);
                                                    }

                                                    curWriteSum++;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //插入数据
                                rv = Insert(token, cn);
                                if (rv == (int)ErrorCode.E_SUCCESS)
                                {
                                    // 插入dc_token_stat
                                    tokenStat = CreateTokenStat(token, isDisable, tempPassword, assignTO);
                                    //插入到数据库中
                                    token_Stats.Insert(tokenStat, cn);

                                    // 插入dc_token_distribute
                                    if(iBranchID > 0)
                                    {
                                        tokenDistribute = CreateToken_Distribute(token,iBranchID);
                                        tokenDistributes.Insert(tokenDistribute, cn);
                                    }

                                    curWriteSum++;
                                }
                            }
                            
                            // curSum becomes i + 1 after any successful read, even if the insert
                            // failed. After reading index 4 it is 5.
                            curSum = i + 1;
                        }
                    }
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop at the current record. It is logged and reported as
                // E_DB instead of being rethrown.
                rv = (int)CommLib.ErrorCode.E_DB;
                CommLib.MyLog.Log("Insert data to dc_token error:" + ex.Message);
            }
            
            // The native read handle is released after the loop ends or an exception is caught, so
            // both paths close it.
            CommLib.DCSH_SAE_Api.DCSHSAExitBINRead(hBinFile);
            // With no exception, rv holds the code from the last record's final step. Earlier
            // per-record failures do not show in it, so curSum and curWriteSum tell the caller how
            // many records succeeded.
            return rv;
        }


        /// <summary>
        /// 创建dc_token_distribute
        /// </summary>
        public RALNEZO.Model.Token_Distribute CreateToken_Distribute(CommLib.DCSHPDATA token,int iBranchID)
        {
            // The engine ID is fixed at 1, the bind flag starts at 0, and the state flag and
            // reserved field are empty. Only the branch, serial number and type vary between
            // tokens.
            RALNEZO.Model.Token_Distribute info = new RALNEZO.Model.Token_Distribute();
            info.IEngineID = 1;

            info.IBranchID = iBranchID;
            // The serial number is stored as decimal text, so 1234 becomes "1234".
            info.ChTokenSN = token.iSerialNumber.ToString();
            info.IBindFlag = 0;
            // The distribute time is the local time when this object is built.
            info.ChDistributeTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // cHardwareToken holds a raw value, and CharToString turns a raw 7 into "7", so this
            // tests for raw value 7. That gives ITokenType 1, and anything else gives 0.
            // CreateTokenStat uses the same rule.
            if (CharToString(token.cHardwareToken) == "7")
            {
                info.ITokenType = 1;
            }
            else
            {
                info.ITokenType = 0;
            }
            info.ChStateFlag = "";
            info.ChReserved = "";

            return info;
        }

        /// <summary>
        /// 创建dc_token_stat
        /// </summary>
        public RALNEZO.Model.Token_Stat CreateTokenStat(CommLib.DCSHPDATA token, string isDisable, string temppassword, string assigneTo)
        {
            RALNEZO.Model.Token_Stat info = new RALNEZO.Model.Token_Stat();
            string sysTime;
            DateTime now = System.DateTime.Now;
            // The time is captured once and reused for every time field below, so the destroyed,
            // disabled, lost, lock and import times of one token are identical.
            sysTime = now.ToString("yyyy-MM-dd HH:mm:ss");
            info.IEngineID = 1;  //使用原来的

            info.ChTokenSN = token.iSerialNumber.ToString();
            if (CharToString(token.cHardwareToken) == "7")
            {
                info.ITokenType = 1;
            }
            else
            {
                info.ITokenType = 0;
            }
            // The destroyed, lost and lock flags start at "0", but their time fields still receive
            // the import time.
            info.CDestroyed = "0";
            info.ChDestroyedTime = sysTime;

            // The mapping is inverted: isDisable "1" stores CDisabled "0", and any other value
            // stores "1". This matches ImportSeeds, which enables the token in the native layer
            // when isDisable is "1".
            if (isDisable == "1")
            {
                info.CDisabled = "0";  //不启动令牌
            }
            else
            {
                info.CDisabled = "1";  //启动令牌
            }

            info.ChDisabledTime = sysTime;
            info.CLost = "0";
            info.ChLostTime = sysTime;
            info.CLock = "0";
            info.ChLockTime = sysTime;
            string salt;
            // The same suffix is appended to every value hashed in this method, both the fixed
            // static password and the temporary and service passwords below.
            salt = "STATIC_PASSWORD_PLACEHOLDER"; //解决方案给出的密码
            string strTemp;
            // Every token gets the same static password hash, because the input is always "000000"
            // followed by the salt.
            strTemp = "000000" + salt;
            
            info.ChStaticPwd = MD5Code(strTemp);
            strTemp = temppassword + salt;
            info.ChTempPwd = MD5Code(strTemp);
            info.CTempEnabled = "0";
            info.IErrorCounts = 0;
            // The native call fills a 16-byte buffer, and all 16 bytes are decoded as ASCII. Any
            // trailing zero bytes become part of the string that is hashed.
            byte[] urgencyPassWord = new byte[16];
            CommLib.DCSH_SAE_Api.DCSHSAGetUrgencyPassWord(token, urgencyPassWord);
            strTemp = System.Text.Encoding.ASCII.GetString(urgencyPassWord) + salt;
            info.ChServiceCode = MD5Code(strTemp);

            // iBirth and iDeath are the token's integer times, converted to a DateTime by
            // Common.DCSHGetSystemTime and then formatted like the other time fields.
            info.ChBirthTime = CommLib.Common.DCSHGetSystemTime(token.iBirth).ToString("yyyy-MM-dd HH:mm:ss");
            info.ChDeathTime = CommLib.Common.DCSHGetSystemTime(token.iDeath).ToString("yyyy-MM-dd HH:mm:ss");
            info.ChImportTime = sysTime;
            // ChReserved records only whether an assignee name was given ("1") or not ("0"),
            // whether or not the branch lookup found an ID.
            if (assigneTo != "")
            {
                info.ChReserved = "1";
            }
            else
            {
                info.ChReserved = "0";
            }
            return info;
        }

        /// <summary>
        /// MD5加密
        /// </summary>
        public static string MD5Code(string CryptText)
        {
            // The text becomes bytes using the platform default encoding before hashing, so the
            // hash of non-ASCII text depends on that encoding.
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            Byte[] tBytes = System.Text.Encoding.Default.GetBytes(CryptText);
            tBytes = md5.ComputeHash(tBytes);
            System.Text.StringBuilder tStrb = new System.Text.StringBuilder();
            foreach (Byte mByte in tBytes)
            {
                // Each of the 16 hash bytes becomes two hex digits, giving 32 characters. For
                // example, byte 0x0A is written "0a" and becomes "0A" after the upper-casing on
                // return.
                tStrb.AppendFormat("{0:x2}", mByte);
            }

            return tStrb.ToString().ToUpper();
        }
        /// <summary>
        /// 向数据库中保存记录
        /// </summary>
        public int Insert(CommLib.DCSHPDATA info)
        {
            // Passing a null connection makes the overload open its own connection from the
            // configured connection string.
            return Insert(info, null);
        }
        /// <summary>
        /// 向数据库中保存记录
        /// </summary>
        protected int Insert(CommLib.DCSHPDATA info, MySqlConnection cn)
        {
            int rv = (int)ErrorCode.E_SUCCESS;

            // The 29 parameters match the 29 placeholders in SQL_DC_TOKEN_INSERT by name.
            MySqlParameter[] prams = new MySqlParameter[29];
            prams[0] = new MySqlParameter("?iSerialNumber", MySqlDbType.UInt32);
            // The serial number fills both the numeric iSerialNumber column and chSerialNumber as
            // decimal text, so 1234 is stored as 1234 and "1234".
            prams[0].Value = info.iSerialNumber.ToString();

            prams[1] = new MySqlParameter("?chSerialNumber", MySqlDbType.VarChar, 12);
            prams[1].Value = info.iSerialNumber.ToString();

            prams[2] = new MySqlParameter("?iPrnLen", MySqlDbType.Int32);
            prams[2].Value = info.iPrnLen;

            prams[3] = new MySqlParameter("?iInterval", MySqlDbType.Int32);
            prams[3].Value = info.iInterval;

            prams[4] = new MySqlParameter("?iBirth", MySqlDbType.Int32);
            prams[4].Value = info.iBirth;

            prams[5] = new MySqlParameter("?iDeath", MySqlDbType.Int32);
            prams[5].Value = info.iDeath;

            prams[6] = new MySqlParameter("?cTokenType", MySqlDbType.VarChar, 1);
            // Single-character fields go through CharToString, which adds '0' to the raw value, so
            // each column holds one character.
            prams[6].Value = CharToString(info.cTokenType);

            prams[7] = new MySqlParameter("?cHardwareToken", MySqlDbType.VarChar, 1);
            prams[7].Value =CharToString(info.cHardwareToken); 

            prams[8] = new MySqlParameter("?cAlgorithmSData", MySqlDbType.VarChar, 1);
            prams[8].Value = CharToString(info.cAlgorithmSData);

            prams[9] = new MySqlParameter("?cAlgorithmToken", MySqlDbType.VarChar, 1);
            prams[9].Value =CharToString(info.cAlgorithmToken);

            prams[10] = new MySqlParameter("?iState", MySqlDbType.Int32);
            prams[10].Value =info.iState;

            prams[11] = new MySqlParameter("?cEnabled", MySqlDbType.VarChar, 1);
            prams[11].Value = CharToString(info.cEnabled);

            prams[12] = new MySqlParameter("?cAssigned", MySqlDbType.VarChar, 1);
            prams[12].Value = CharToString(info.cAssigned);

            prams[13] = new MySqlParameter("?cNextPrnMode", MySqlDbType.VarChar, 1);
            prams[13].Value = CharToString(info.cNextPrnMode);

            prams[14] = new MySqlParameter("?cPinDisabled", MySqlDbType.VarChar, 1);
            prams[14].Value = CharToString(info.cPinDisabled);

            prams[15] = new MySqlParameter("?iLastLogin", MySqlDbType.Int32);
            prams[15].Value = info.iLastLogin;

            prams[16] = new MySqlParameter("?chUserLoginID", MySqlDbType.VarChar, 48);
            // The fixed-size byte arrays are decoded as ASCII in full, so any padding bytes in
            // them are stored as part of the text.
            prams[16].Value = System.Text.Encoding.ASCII.GetString(info.chUserLoginID);

            prams[17] = new MySqlParameter("?chUserFirstName", MySqlDbType.VarChar, 24);
            prams[17].Value = System.Text.Encoding.ASCII.GetString(info.chUserFirstName);

            prams[18] = new MySqlParameter("?chUserLastName", MySqlDbType.VarChar, 24);
            prams[18].Value = System.Text.Encoding.ASCII.GetString(info.chUserLastName);

            prams[19] = new MySqlParameter("?iMaxBadPins", MySqlDbType.Int32);
            prams[19].Value = info.iMaxBadPins;

            prams[20] = new MySqlParameter("?iNextTokencodeModeThreshold", MySqlDbType.Int32);
            prams[20].Value = info.iNextTokencodeModeThreshold;

            prams[21] = new MySqlParameter("?iMaxRepeateds", MySqlDbType.Int32);
            prams[21].Value = info.iMaxRepeateds;

            prams[22] = new MySqlParameter("?iMaxBadNextTokencodes", MySqlDbType.Int32);
            prams[22].Value = info.iMaxBadNextTokencodes;

            prams[23] = new MySqlParameter("?iPrecision", MySqlDbType.Int32);
            prams[23].Value = info.iPrecision;

            prams[24] = new MySqlParameter("?iLargeWindowSeconds", MySqlDbType.Int32);
            prams[24].Value = info.iLargeWindowSeconds;

            prams[25] = new MySqlParameter("?iMediumWindowSeconds", MySqlDbType.Int32);
            prams[25].Value = info.iMediumWindowSeconds;

            prams[26] = new MySqlParameter("?iSmallWindowSeconds", MySqlDbType.Int32);
            prams[26].Value = info.iSmallWindowSeconds;

            prams[27] = new MySqlParameter("?chReserved", MySqlDbType.VarChar, 16);
            prams[27].Value = System.Text.Encoding.ASCII.GetString(info.chReserved);

            prams[28] = new MySqlParameter("?chPrivateData", MySqlDbType.VarChar, 512);
            //保存数据时先进行base64编码
            string tempPrivateData = "";
            // The private data bytes are Base64-encoded into text before storing. CommonGet does
            // not decode them when reading back.
            CommLib.Base64.Base64Enc(info.chPrivateData, info.chPrivateData.Length, ref tempPrivateData);
            prams[28].Value = tempPrivateData;
            
            try
            {
                int count = 0;
                // A null connection runs the insert on a new connection from the connection
                // string. Otherwise the caller's already open connection is used and left open.
                if (cn == null)
                {
                    count = SqlHelper.ExecuteNonQuery(
                                SqlHelper.ConnectionString, CommandType.Text, SQL_DC_TOKEN_INSERT, prams);
                }
                else
                {
                    count = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_DC_TOKEN_INSERT, prams);
                }
                // Zero affected rows counts as a failure and returns E_UPDATE_FAILED, not an
                // exception.
                if (count <= 0)
                    rv = (int)ErrorCode.E_UPDATE_FAILED;
                return rv;
            }
            catch (Exception ex)
            {
                // Database exceptions are logged and returned as E_DB instead of rethrown. This is
                // why BatchInsert and ImportSeeds keep looping after a bad record.
                CommLib.MyLog.Log("Insert data to dc_token error:" + ex.Message);
                return (int)ErrorCode.E_DB;
            }
        }
           


        /// <summary>
        /// 把char类型的值转化为字符类型
        /// </summary>
        /// <param name="c"></param>
        public static string CharToString(char c)
        {
            // Adds the code of '0' (48) to the raw value, so raw 0 gives "0" and raw 7 gives "7".
            // Raw values above 9 give non-digit characters, for example raw 10 gives ":".
            c = (char)(c + '0');
            return c.ToString();
        }
        #endregion
        #region CommonGet
        /// <summary>
        /// 通过序列号精确查询
        /// </summary>
        public RALNEZO.Model.DC_Token Get(uint id)
        {
            // The single parameter is bound by name to the serial number in
            // SQL_DC_TOKEN_GET_BY_ID.
            MySqlParameter[] prams =
                {
					new MySqlParameter("?iSerialNumber", MySqlDbType.UInt32)
					};
            prams[0].Value = id;

            RALNEZO.Model.DC_Token info = null;
            try
            {
                using (MySqlDataReader reader = SqlHelper.ExecuteReader(
                    SqlHelper.ConnectionString, CommandType.Text, SQL_DC_TOKEN_GET_BY_ID, prams))
                {
                    // Only the first row is read. When no row matches, info stays null and null is
                    // returned.
                    if (reader.Read())
                    {
                        info = new RALNEZO.Model.DC_Token();
                        CommonGet(info, reader);
                    }
                    reader.Close();
                }

            }
            catch (Exception ex)
            {
                CommLib.MyLog.Log("Get dc_token by serialNumber error:" + ex.Message);
                // Read errors are logged and then thrown again to the caller.
                throw ex;
            }
            return info;
        }
        #endregion
        #region 公共方法
        /// <summary>
        /// 读取内容
        /// </summary>
        /// <param name="info"></param>
        /// <param name="reader"></param>
        public static void CommonGet(RALNEZO.Model.DC_Token info, MySql.Data.MySqlClient.MySqlDataReader reader)
        {
            if (info == null) info = new RALNEZO.Model.DC_Token();
            // A null reader returns without changing info.
            if (reader == null) return;
            //读取数据库中的保存记录
            try
            {
                // Every column is read through ToString and then parsed. A NULL column gives an
                // empty string, which Convert rejects with a FormatException, and the catch below
                // rethrows it.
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
                // ChPrivateData receives the bytes of the stored text as Insert wrote it, which is
                // the Base64 characters, not the original data.
                info.ChPrivateData = System.Text.Encoding.Default.GetBytes(reader["chPrivateData"].ToString());

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
