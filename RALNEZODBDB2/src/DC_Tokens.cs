/*
 * Writes token seed records into the dc_token table over DB2 and reads them back. Seeds come
 * either as an in-memory array or from a binary seed file, read one record at a time through
 * DCSH_SAE_Api. Each token row that Insert stores is followed by a Token_Stat row and, when a
 * branch name resolves to a positive ID, a Token_Distribute row, all on one open connection.
 * CreateTokenStat and CreateToken_Distribute build those extra rows, and MD5Code hashes their
 * passwords. Get and CommonGet map a stored row back into a DC_Token.
 */
using System;

using System.Text;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.Model;
using RALNEZO.CommLib;
using RALNEZO.Database.DBData;
using IBM.Data.DB2;



namespace RALNEZO.DBDB2
{
    /// <summary>
    /// 应用级解决方案（DBHelperSQL）。
    /// 数据操作DC_Tokens接口函数。
    /// </summary>
    public class DC_Tokens : DBInterface.IDC_Tokens
    {
        /// <summary>
        /// The 29 named placeholders are in the same order as the paras array that Insert builds
        /// (index 0 to 28), so adding a column means changing both together.
        /// </summary>
        protected const string SQL_DC_TOKEN_INSERT = "insert into dc_token(iSerialNumber,chSerialNumber,iPrnLen,iInterval,iBirth,iDeath,cTokenType,cHardwareToken,cAlgorithmSData,cAlgorithmToken,iState,cEnabled,cAssigned,cNextPrnMode,cPinDisabled,iLastLogin,chUserLoginID,chUserFirstName,chUserLastName,iMaxBadPins,iNextTokencodeModeThreshold,iMaxRepeateds,iMaxBadNextTokencodes,iPrecision,iLargeWindowSeconds,iMediumWindowSeconds,iSmallWindowSeconds,chReserved,chPrivateData) values(@iSerialNumber,@chSerialNumber,@iPrnLen,@iInterval,@iBirth,@iDeath,@cTokenType,@cHardwareToken,@cAlgorithmSData,@cAlgorithmToken,@iState,@cEnabled,@cAssigned,@cNextPrnMode,@cPinDisabled,@iLastLogin,@chUserLoginID,@chUserFirstName,@chUserLastName,@iMaxBadPins,@iNextTokencodeModeThreshold,@iMaxRepeateds,@iMaxBadNextTokencodes,@iPrecision,@iLargeWindowSeconds,@iMediumWindowSeconds,@iSmallWindowSeconds,@chReserved,@chPrivateData)";
        protected const string SQL_DC_TOKEN_UPDATE = "update dc_token set iPrnLen=@iPrnLen, iInterval=@iInterval, iBirth=@iBirth, iDeath=@iDeath, cTokenType=@cTokenType, cHardwareToken=@cHardwareToken, cAlgorithmSData=@cAlgorithmSData, cAlgorithmToken=@cAlgorithmToken, " +
        "iState=@iState, cEnabled=@cEnabled, cAssigned=@cAssigned, cNextPrnMode=@cNextPrnMode, cPinDisabled=@cPinDisabled, iLastLogin=@iLastLogin, chUserLoginID=@chUserLoginID, chUserFirstName=@chUserFirstName, chUserLastName=@chUserLastName, iMaxBadPins=@iMaxBadPins, " +
        "iNextTokencodeModeThreshold=@iNextTokencodeModeThreshold, iMaxRepeateds=@iMaxRepeateds, iMaxBadNextTokencodes=@iMaxBadNextTokencodes, iPrecision=@iPrecision, " +
        "iLargeWindowSeconds=@iLargeWindowSeconds, iMediumWindowSeconds=@iMediumWindowSeconds, iSmallWindowSeconds=@iSmallWindowSeconds, chReserved=@chReserved, chPrivateData=@chPrivateData where iSerialNumber=@iSerialNumber";
        /// <summary>
        /// Matches on the numeric serial number only, and Get maps just the first row returned.
        /// </summary>
        protected const string SQL_DC_TOKEN_GET_BY_ID = "select * from DC_token where iSerialNumber=@iSerialNumber";

        /// <summary>
        /// 方法功能：以批量方式导入一批令牌卡种子数据到数据库中。
        /// 参数：pdataList 待插入的令牌数组
        ///         isDisable 是否需要预分发，1表示需要预分发
        ///         temppassword 临时密码，将写入dc_token_stat表中
        ///         assignTO 将待分发令牌指定分发给某个分行
        ///         curWriteSum 传出参数，当前导入成功的数量
        /// </summary>
        /// <param name="pdataList"></param>
        /// <param name="tempPassword"></param>
        /// <param name="isDisable"></param>
        /// <param name="assignTO"></param>
        /// <param name="curWriteSum"></param>
        public void BatchInsert(DCSHPDATA[] pdataList,string tempPassword, string isDisable,  string assignTO, ref int curWriteSum)
        {
            // A null array returns at once and leaves curWriteSum as the caller passed it.
            if (pdataList == null)
            {
                return;
            }
            curWriteSum = 0;
            Token_Stats tokenStatBll = new Token_Stats();
            Token_Stat tokenStat = new Token_Stat();
            Branch_Infos branchInfoBll = new Branch_Infos();
            Token_Distributes tokenDistBll = new Token_Distributes();
            Token_Distribute tokenDist = new Token_Distribute();
            int iBranchID = 0;
            // An empty branch name skips the lookup, so iBranchID stays 0 and no Token_Distribute
            // rows are written. A name with no match gives -1 from Branch_Infos.Get, which has the
            // same effect.
            if (assignTO != "")
            {
                iBranchID = branchInfoBll.Get(assignTO);
            }
            
            curWriteSum = 0;
            try
            {
                // Every insert in the batch, including the status and distribution rows, runs on
                // this one connection.
                using (DB2Connection conn = new DB2Connection(SqlHelper.ConnectionString))
                {
                    conn.Open();
                    foreach (DCSHPDATA info in pdataList)
                    {
                        // Insert logs a database error and returns an error code instead of
                        // throwing, so a rejected token is skipped without being counted and the
                        // loop goes on to the next one.
                        int result = Insert(info, conn);
                        if (result == (int)ErrorCode.E_SUCCESS)
                        {
                            //初始化DC_Token_Stat
                            tokenStat = CreateTokenStat(info, isDisable, tempPassword, assignTO);
                            // The status row follows only a successful token insert, and
                            // curWriteSum counts the token unless this insert or the distribution
                            // insert throws.
                            tokenStatBll.Insert(tokenStat, conn);
                            if (iBranchID > 0)
                            {
                                //初始化Token_Distribute
                                tokenDist = CreateToken_Distribute(info, iBranchID);
                                tokenDistBll.Insert(tokenDist, conn);
                            }

                            curWriteSum = curWriteSum + 1;
                        }
                    }
                    conn.Close();
                    pdataList = null;
                }
            }
            catch (Exception e)
            {
                // An exception from opening the connection or from the status or distribution
                // inserts ends the batch. It is logged and rethrown, and curWriteSum keeps the
                // count reached so far.
                MyLog.Log("Insert data to dc_token error:" + e.Message);
                throw;
            }

        }

        //以文件传方式从磁盘种子文件中将种子数据导入数据库中
        public int ImportSeeds(string seedsFilePath, string secretKeyFilePath, string isDisable, string initPin, string tempPassword, string assignTO,
            ref int totalSum, ref int curSum, ref int curWriteSum)
        {
            // The three counters are reset first, so a seed file that fails to open reports zero
            // for each.
            totalSum = 0;
            curSum = 0;
            curWriteSum = 0;
            int count = 0;
            IntPtr hBinFile = new IntPtr();
            int way = 0;
            // Returns the record count and a read mode, way, that must be passed back on every
            // record read. A nonzero result skips the whole import, is returned as is, and the
            // exit call is never made.
            int iret = DCSH_SAE_Api.DCSHSAInitBINRead(seedsFilePath, out hBinFile, out count, out way);
            if (iret == 0)
            {
                totalSum = count;
                Token_Stats tokenStatBll = new Token_Stats();
                Token_Stat tokenStat = new Token_Stat();
                Branch_Infos branchInfoBll = new Branch_Infos();
                Token_Distributes tokenDistBll = new Token_Distributes();
                Token_Distribute tokenDist = new Token_Distribute();
                // Read once here and applied to every record prepared when isDisable is "1".
                int iNextTokenModel = tokenStatBll.Get_INextTokenModel();
                int iBranchID = 0;
                if (assignTO != "")
                {
                    iBranchID = branchInfoBll.Get(assignTO);
                }
                
                curWriteSum = 0;
                try
                {
                    using (DB2Connection conn = new DB2Connection(SqlHelper.ConnectionString))
                    {
                        conn.Open();

                        // Records are read by index from 0 to count - 1, each using the key file
                        // path and the handle from the init call.
                        for (int i = 0; i < count; i++)
                        {
                            DCSHPDATA info = new DCSHPDATA();
                            iret = DCSH_SAE_Api.DCSHSAReadBINRec(secretKeyFilePath, hBinFile, info, i, way);
                            if (iret == 0)
                            {
                                // With isDisable "1", each record goes through four native calls
                                // in order: login name, enable with initPin, next-tokencode
                                // threshold, and PIN-disabled flag set to 1. It is inserted only
                                // if all four return 0, and the first nonzero result drops that
                                // record with no log entry.
                                if (isDisable == "1")
                                {
                                    iret = DCSH_SAE_Api.DCSHSASetUserLogin(info, "RALNEZO");
                                    if (iret == 0)
                                    {
                                        iret = DCSH_SAE_Api.DCSHSAEnableToken(info, initPin);
                                        if (iret == 0)
                                        {
                                            iret = DCSH_SAE_Api.DCSHSASetNextTokencodeModeThreshold(info, iNextTokenModel);
                                            if (iret == 0)
                                            {
                                                iret = DCSH_SAE_Api.DCSHSASetPinDisabledFlag(info, 1);
                                                if (iret == 0)
                                                {
                                                    int result = Insert(info, conn);
                                                    if (result == (int)ErrorCode.E_SUCCESS)
                                                    {
                                                        //初始化DC_Token_Stat
                                                        tokenStat = CreateTokenStat(info, isDisable, tempPassword, assignTO);
                                                        tokenStatBll.Insert(tokenStat, conn);
                                                        if (iBranchID > 0)
                                                        {
                                                            //初始化Token_Distribute
                                                            tokenDist = CreateToken_Distribute(info, iBranchID);
                                                            tokenDistBll.Insert(tokenDist, conn);
                                                        }
                                                        curWriteSum = curWriteSum + 1;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // For any other isDisable value, the record is stored exactly
                                    // as read from the file.
                                    int result = Insert(info, conn);
                                    if (result == (int)ErrorCode.E_SUCCESS)
                                    {
                                        //初始化DC_Token_Stat
                                        tokenStat = CreateTokenStat(info, isDisable, tempPassword, assignTO);
                                        tokenStatBll.Insert(tokenStat, conn);
                                        if (iBranchID > 0)
                                        {
                                            //初始化Token_Distribute
                                            tokenDist = CreateToken_Distribute(info, iBranchID);
                                            tokenDistBll.Insert(tokenDist, conn);
                                        }
                                        curWriteSum = curWriteSum + 1;
                                    }

                                }
                                
                                // Set only when the read succeeded, so curSum ends as one more
                                // than the index of the last record read successfully. For
                                // example, with 5 records where only index 3 fails, curSum ends at
                                // 5.
                                curSum = i + 1;
                            }
                        }
                        conn.Close();
                    }
                    
                }
                catch (Exception e)
                {
                    // A database exception stops the loop and is logged rather than thrown, and
                    // E_DB becomes the returned status.
                    iret = (int)ErrorCode.E_DB;
                    MyLog.Log("Insert data to dc_token error:" + e.Message);
                }
                //结束取seed文件
                DCSH_SAE_Api.DCSHSAExitBINRead(hBinFile);
            }
            // Returns the last status assigned, which is the final native or read call result, or
            // E_DB after an exception. Per-record outcomes show only through the ref counters.
            return iret;
        }

        /// <summary>
        /// 初始化Token_Ditribute
        /// </summary>
        /// <param name="token"></param>
        /// <param name="iBranchID"></param>
        /// <returns></returns>
        public Token_Distribute CreateToken_Distribute(DCSHPDATA token, int iBranchID)
        {
            // Engine ID is fixed at 1 and the bind flag at 0, and the distribute time is the local
            // clock formatted as yyyy-MM-dd HH:mm:ss.
            Token_Distribute model = new Token_Distribute();
            model.IEngineID = 1;
            model.IBranchID = iBranchID;
            model.ChTokenSN = token.iSerialNumber.ToString();
            model.IBindFlag = 0;
            model.ChDistributeTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // CharToString turns a raw 7 into "7", so ITokenType is 1 only when cHardwareToken
            // holds 7, and 0 for every other value.
            if (CharToString(token.cHardwareToken) == "7")
            {
                model.ITokenType = 1;
            }
            else
            {
                model.ITokenType = 0;
            }
            model.ChStateFlag = "";
            model.ChReserved = "";
            return model;
        }

        /// <summary>
        /// 初始化DC_Token_Stat
        /// </summary>
        /// <param name="token"></param>
        /// <param name="isDisable"></param>
        /// <param name="temppassword"></param>
        /// <param name="assigneTo"></param>
        /// <returns></returns>
        public Token_Stat CreateTokenStat(DCSHPDATA token, string isDisable, string temppassword, string assigneTo)
        {
            Token_Stat model = new Token_Stat();
            string CurTime;//当前时间
            string key;
            string CryptText;
            byte[] unlockCode;

            DateTime time = DateTime.Now;
            // This single timestamp is written into every state-change time and the import time,
            // so for a freshly imported token they all match.
            CurTime = time.ToString("yyyy-MM-dd HH:mm:ss");//西方历法

            model.IEngineID = 1;
            model.ChTokenSN = token.iSerialNumber.ToString();
            // Same hardware-token test as in CreateToken_Distribute.
            if (CharToString(token.cHardwareToken) == "7")
            {
                model.ITokenType = 1;
            }
            else
            {
                model.ITokenType = 0;
            }
            model.CDestroyed = "0";
            model.ChDestroyedTime = CurTime;
            // The mapping is inverted: isDisable "1" gives CDisabled "0", and any other value
            // gives "1".
            if (isDisable == "1")
            {
                model.CDisabled = "0";
            }
            else
            {
                model.CDisabled = "1";//禁用：禁用（可预分发） 
            }
            model.ChDisabledTime = CurTime;
            model.CLost = "0";
            model.ChLostTime = CurTime;
            model.CLock = "0";
            model.ChLockTime = CurTime;
            // This suffix is appended before hashing the static password, the temporary password
            // and the service code, so all three stored hashes depend on it.
            key = "032848";

            CryptText = "000000" + key;
            //静态密码加密
            model.ChStaticPwd = MD5Code(CryptText);
            CryptText = temppassword + key;
            // Only the MD5 of the caller's temporary password plus the suffix is stored, never the
            // plain text.
            model.ChTempPwd = MD5Code(CryptText);//临时密码加密
            model.CTempEnabled = "0";
            model.IErrorCounts = 0;
            //静态口令解锁密码加密
            unlockCode = new byte[16];  //查询解锁号
            // The native call fills the 16-byte buffer from the token record.
            DCSH_SAE_Api.DCSHSAGetUrgencyPassWord(token, unlockCode);
            // All 16 bytes are decoded, so any trailing zero bytes become NUL characters in the
            // hashed text and change the resulting hash.
            CryptText = System.Text.Encoding.ASCII.GetString(unlockCode);
            CryptText = CryptText + key;
            model.ChServiceCode = MD5Code(CryptText);

            // Birth and death are held in the token as numbers and are converted through
            // Common.DCSHGetSystemTime before formatting.
            model.ChBirthTime = Common.DCSHGetSystemTime(token.iBirth).ToString("yyyy-MM-dd HH:mm:ss");
            model.ChDeathTime = Common.DCSHGetSystemTime(token.iDeath).ToString("yyyy-MM-dd HH:mm:ss");
            model.ChImportTime = CurTime;
            // ChReserved is "1" whenever a branch name was given, whether or not the branch lookup
            // succeeded, and "0" otherwise.
            if (assigneTo != "")
            {
                model.ChReserved = "1";
            }
            else
            {
                model.ChReserved = "0";   //reserved表示令牌是否已经被分发，因为导入种子时不分发，此时设置为未分发
            }

            return model;
        }
        /// <summary>
        /// MD5加密函数
        /// </summary>
        /// <param name="CryptText"></param>
        /// <returns></returns>
        public static string MD5Code(string CryptText)
        {
            System.Security.Cryptography.MD5 m = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // Encoding.Default follows the machine's ANSI code page, so text with non-ASCII
            // characters can hash differently on machines with other settings.
            byte[] data = System.Text.Encoding.Default.GetBytes(CryptText);
            data = m.ComputeHash(data);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Each of the 16 hash bytes becomes two lowercase hex digits, giving 32 characters,
            // which are then upper-cased.
            foreach (byte d in data)
                sb.AppendFormat("{0:x2}", d);
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// 插入一条令牌卡种子数据到数据库中
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public int Insert(DCSHPDATA info)
        {
            // A null connection makes the worker run the insert on its own connection built from
            // the connection string.
            return Insert(info, null);
        }
        /// <summary>
        /// 插入一条令牌卡种子数据到数据库中
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        protected int Insert(DCSHPDATA info, DB2Connection cn)
        {
            int result = (int)ErrorCode.E_SUCCESS;
            DB2Parameter[] paras = new DB2Parameter[29];
            paras[0] = new DB2Parameter("@iSerialNumber", DB2Type.BigInt);
            // The unsigned serial number is sent as text to a BigInt parameter, and the same text
            // also fills the 12-character chSerialNumber.
            paras[0].Value = info.iSerialNumber.ToString();
            paras[1] = new DB2Parameter("@chSerialNumber", DB2Type.Char, 12);
            paras[1].Value = info.iSerialNumber.ToString(); 
            paras[2] = new DB2Parameter("@iPrnLen", DB2Type.BigInt);
            paras[2].Value = info.iPrnLen;
            paras[3] = new DB2Parameter("@iInterval", DB2Type.BigInt);
            paras[3].Value = info.iInterval;
            paras[4] = new DB2Parameter("@iBirth", DB2Type.BigInt);
            paras[4].Value = info.iBirth;
            paras[5] = new DB2Parameter("@iDeath", DB2Type.BigInt);
            paras[5].Value = info.iDeath;
            paras[6] = new DB2Parameter("@cTokenType", DB2Type.Char, 1);
            // The one-character flag columns store digits: CharToString adds 48, so a raw 1
            // becomes "1".
            paras[6].Value = CharToString(info.cTokenType);
            paras[7] = new DB2Parameter("@cHardwareToken", DB2Type.Char, 1);
            paras[7].Value = CharToString(info.cHardwareToken);
            paras[8] = new DB2Parameter("@cAlgorithmSData", DB2Type.Char, 1);
            paras[8].Value = CharToString(info.cAlgorithmSData);
            paras[9] = new DB2Parameter("@cAlgorithmToken", DB2Type.Char, 1);
            paras[9].Value = CharToString(info.cAlgorithmToken);
            paras[10] = new DB2Parameter("@iState", DB2Type.BigInt);
            paras[10].Value = info.iState;
            paras[11] = new DB2Parameter("@cEnabled", DB2Type.Char, 1);
            paras[11].Value = CharToString(info.cEnabled);
            paras[12] = new DB2Parameter("@cAssigned", DB2Type.Char, 1);
            paras[12].Value = CharToString(info.cAssigned);
            paras[13] = new DB2Parameter("@cNextPrnMode", DB2Type.Char, 1);
            paras[13].Value = CharToString(info.cNextPrnMode);
            paras[14] = new DB2Parameter("@cPinDisabled", DB2Type.Char, 1);
            paras[14].Value = CharToString(info.cPinDisabled);
            paras[15] = new DB2Parameter("@iLastLogin", DB2Type.BigInt);
            paras[15].Value = info.iLastLogin;
            paras[16] = new DB2Parameter("@chUserLoginID", DB2Type.Char, 48);
            // Fixed-size byte fields are decoded as ASCII in full, so unused trailing zero bytes
            // are passed on as NUL characters.
            paras[16].Value = System.Text.Encoding.ASCII.GetString(info.chUserLoginID);
            paras[17] = new DB2Parameter("@chUserFirstName", DB2Type.Char, 24);
            paras[17].Value = System.Text.Encoding.ASCII.GetString(info.chUserFirstName);
            paras[18] = new DB2Parameter("@chUserLastName", DB2Type.Char, 24);
            paras[18].Value = System.Text.Encoding.ASCII.GetString(info.chUserLastName);
            paras[19] = new DB2Parameter("@iMaxBadPins", DB2Type.BigInt);
            paras[19].Value = info.iMaxBadPins;
            paras[20] = new DB2Parameter("@iNextTokencodeModeThreshold", DB2Type.BigInt);
            paras[20].Value = info.iNextTokencodeModeThreshold;
            paras[21] = new DB2Parameter("@iMaxRepeateds", DB2Type.BigInt);
            paras[21].Value = info.iMaxRepeateds;
            paras[22] = new DB2Parameter("@iMaxBadNextTokencodes", DB2Type.BigInt);
            paras[22].Value = info.iMaxBadNextTokencodes;
            paras[23] = new DB2Parameter("@iPrecision", DB2Type.BigInt);
            paras[23].Value = info.iPrecision;
            paras[24] = new DB2Parameter("@iLargeWindowSeconds", DB2Type.BigInt);
            paras[24].Value = info.iLargeWindowSeconds;
            paras[25] = new DB2Parameter("@iMediumWindowSeconds", DB2Type.BigInt);
            paras[25].Value = info.iMediumWindowSeconds;
            paras[26] = new DB2Parameter("@iSmallWindowSeconds", DB2Type.BigInt);
            paras[26].Value = info.iSmallWindowSeconds;
            paras[27] = new DB2Parameter("@chReserved", DB2Type.Char, 16);
            paras[27].Value = System.Text.Encoding.ASCII.GetString(info.chReserved);
            paras[28] = new DB2Parameter("@chPrivateData", DB2Type.Char, 512);
            string str = "";
            // chPrivateData is stored as Base64 text in a 512-character column, and CommonGet does
            // not decode it back.
            Base64.Base64Enc(info.chPrivateData, info.chPrivateData.Length, ref str);
            paras[28].Value = str;

            try
            {
                int iRecords = 0;
                if (cn == null)
                {
                    iRecords = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_DC_TOKEN_INSERT, paras);
                }
                else
                {
                    iRecords = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_DC_TOKEN_INSERT, paras);
                }
                
                // Zero affected rows is reported as E_UPDATE_FAILED rather than as success.
                if (iRecords <= 0)
                {
                    result = (int)ErrorCode.E_UPDATE_FAILED;
                }
                return result;
            }
            catch (Exception e)
            {
                // Database exceptions are logged and turned into E_DB instead of propagating,
                // which lets the batch loops carry on to the next record.
                CommLib.MyLog.Log("Insert data to dc_token error:" + e.Message);
                return (int)ErrorCode.E_DB;
            }

        }

        /// <summary>
        /// 方法功能：将字符转换为十进制数字并转换为字符串
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static string CharToString(char c)
        {
            // Adds the code of '0', so 0 to 9 become the digits "0" to "9" (7 becomes '7', code
            // 55). Larger values give non-digit characters, for example 10 gives ':'.
            c = (char)(c + 48);
            return c.ToString();
        }

        /// <summary>
        /// 根据iSerialNumber获取dc_token
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DC_Token Get(uint id)
        {
            DB2Parameter[] paras = new DB2Parameter[1];
            paras[0] = new DB2Parameter("@iSerialNumber", DB2Type.BigInt);
            paras[0].Value = id;
            DC_Token model = null;
            try
            {
                // The using block disposes the reader. Only the first matching row is mapped, and
                // null is returned when no row matches.
                using (DB2DataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_DC_TOKEN_GET_BY_ID, paras))
                {
                    if (dr.Read())
                    {
                        model = new DC_Token();
                        CommonGet(model, dr);
                    }
                    dr.Close();
                }
            }
            catch (Exception e)
            {
                // Unlike Insert, errors here are logged and then rethrown, so callers must handle
                // database failures themselves.
                MyLog.Log("Get dc_token by serialNumber error:" + e.Message);
                throw e;
            }
            return model;
        }

        /// <summary>
        /// Copies the reader's current row into info, column by column; the reader must already sit
        /// on a row after Read returned true.
        /// </summary>
        public static void CommonGet(DC_Token info, DB2DataReader reader)
        {

            if (info == null)
            {
                info = new DC_Token();
            }
            // With a null reader, info is returned unchanged.
            if (reader == null)
            {
                return;
            }
            
            try
            {
                // Numeric columns go through ToString and Convert, so a NULL value becomes an
                // empty string and Convert throws a FormatException, which the catch rethrows.
                info.ISerialNumber = Convert.ToUInt32((reader["iSerialNumber"].ToString()));
                info.ChSerialNumber = reader["chSerialNumber"].ToString();
                info.IPrnLen = Convert.ToInt32((reader["iPrnLen"].ToString()));
                info.IInterval = Convert.ToInt32((reader["iInterval"].ToString()));
                info.IBirth = Convert.ToInt32((reader["iBirth"].ToString()));
                info.IDeath = Convert.ToInt32((reader["iDeath"].ToString()));
                info.CTokenType = reader["cTokenType"].ToString();
                info.CHardwareToken = reader["cHardwareToken"].ToString();
                info.CAlgorithmSData = reader["cAlgorithmSData"].ToString();
                info.CALgorithmToken = reader["cAlgorithmToken"].ToString();
                info.IState = Convert.ToInt32((reader["iState"].ToString()));
                info.CEnabled = reader["cEnabled"].ToString();
                info.CAssigned = reader["cAssigned"].ToString();
                info.CNextPrnMode = reader["cNextPrnMode"].ToString();
                info.CPinDisabled = reader["cPinDisabled"].ToString();
                info.ILastLogin = Convert.ToInt32((reader["iLastLogin"].ToString()));
                info.ChUserLoginID = reader["chUserLoginID"].ToString();
                info.ChUserFirstName = reader["chUserFirstName"].ToString();
                info.ChUserLastName = reader["chUserLastName"].ToString();
                info.IMaxBadPins = Convert.ToInt32((reader["iMaxBadPins"].ToString()));
                info.INextTokencodeModeThreshold = Convert.ToInt32((reader["iNextTokencodeModeThreshold"].ToString()));
                info.IMaxRepeateds = Convert.ToInt32((reader["iMaxRepeateds"].ToString()));
                info.IMaxBadNextTokencodes = Convert.ToInt32((reader["iMaxBadNextTokencodes"].ToString()));
                info.IPrecision = Convert.ToInt32((reader["iPrecision"].ToString()));
                info.ILargeWindowSeconds = Convert.ToInt32((reader["iLargeWindowSeconds"].ToString()));
                info.IMediumWindowSeconds = Convert.ToInt32((reader["iMediumWindowSeconds"].ToString()));
                info.ISmallWindowSeconds = Convert.ToInt32((reader["iSmallWindowSeconds"].ToString()));
                info.ChReserved = reader["chReserved"].ToString();
                // The stored Base64 text is converted to bytes with Encoding.Default, so
                // ChPrivateData holds the bytes of the encoded text, not the original private
                // data.
                info.ChPrivateData = System.Text.Encoding.Default.GetBytes(reader["chPrivateData"].ToString());
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
} 
