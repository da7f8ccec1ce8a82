/*
 * Loads token seed records into the Oracle dc_token table and reads them back. Records come either
 * as an array already in memory (BatchInsert) or from a seed file read one record at a time
 * through the DCSH_SAE_Api native calls (ImportSeeds). Each record that inserts goes through the
 * shared Insert method on one open connection. It then gets a status row built by CreateTokenStat
 * and, when a branch is named and resolves to an id above zero, a distribution row built by
 * CreateToken_Distribute. Get and CommonGet map a stored row back into a Model.DC_Token.
 */
using System;
using System.Text;
using System.Security.Cryptography; 
using Microsoft.ApplicationBlocks.Data.Oracle;
using System.Data.OracleClient;
using System.Data;

using RALNEZO.Model;
using RALNEZO.DBInterface;
using RALNEZO.CommLib;

namespace RALNEZO.DBOracle
{
    /// <summary>
    /// Oracle implementation of IDC_Tokens. It keeps no instance state, so every method works only
    /// from its arguments and the configured SqlHelper.ConnectionString.
    /// </summary>
    public class DC_Tokens : IDC_Tokens
    {
        /// <summary>
        /// Names 29 columns with 29 matching bind variables. Insert's parameter array has the same
        /// 29 entries in the same order, so adding a column means changing both places.
        /// </summary>
        protected const string SQL_DC_TOKEN_INSERT = "insert into dc_token(" +
                    "iSerialNumber," +
                    "chSerialNumber," +
                    "iPrnLen," +
                    "iInterval," +
                    "iBirth," +
                    "iDeath," +
                    "cTokenType," +
                    "cHardwareToken," +
                    "cAlgorithmSData," +
                    "cAlgorithmToken," +
                    "iState," +
                    "cEnabled," +
                    "cAssigned," +
                    "cNextPrnMode," +
                    "cPinDisabled," +
                    "iLastLogin," +
                    "chUserLoginID," +
                    "chUserFirstName," +
                    "chUserLastName," +
                    "iMaxBadPins," +
                    "iNextTokencodeModeThreshold," +
                    "iMaxRepeateds," +
                    "iMaxBadNextTokencodes," +
                    "iPrecision," +
                    "iLargeWindowSeconds," +
                    "iMediumWindowSeconds," +
                    "iSmallWindowSeconds," +
                    "chReserved," +
                    "chPrivateData" +
                ") values(" +
                    ":iSerialNumber," +
                    ":chSerialNumber," +
                    ":iPrnLen," +
                    ":iInterval," +
                    ":iBirth," +
                    ":iDeath," +
                    ":cTokenType," +
                    ":cHardwareToken," +
                    ":cAlgorithmSData," +
                    ":cAlgorithmToken," +
                    ":iState," +
                    ":cEnabled," +
                    ":cAssigned," +
                    ":cNextPrnMode," +
                    ":cPinDisabled," +
                    ":iLastLogin," +
                    ":chUserLoginID," +
                    ":chUserFirstName," +
                    ":chUserLastName," +
                    ":iMaxBadPins," +
                    ":iNextTokencodeModeThreshold," +
                    ":iMaxRepeateds," +
                    ":iMaxBadNextTokencodes," +
                    ":iPrecision," +
                    ":iLargeWindowSeconds," +
                    ":iMediumWindowSeconds," +
                    ":iSmallWindowSeconds," +
                    ":chReserved," +
                    ":chPrivateData" +
                ")";
        /// <summary>
        /// Rewrites every column except iSerialNumber and chSerialNumber, matching the row on
        /// iSerialNumber, so the serial number itself can't be changed through this statement.
        /// </summary>
        protected const string SQL_DC_TOKEN_UPDATE = "update dc_token set " +
                    "iPrnLen=:iPrnLen, " +
                    "iInterval=:iInterval, " +
                    "iBirth=:iBirth, " +
                    "iDeath=:iDeath, " +
                    "cTokenType=:cTokenType, " +
                    "cHardwareToken=:cHardwareToken, " +
                    "cAlgorithmSData=:cAlgorithmSData, " +
                    "cAlgorithmToken=:cAlgorithmToken, " +
                    "iState=:iState, " +
                    "cEnabled=:cEnabled, " +
                    "cAssigned=:cAssigned, " +
                    "cNextPrnMode=:cNextPrnMode, " +
                    "cPinDisabled=:cPinDisabled, " +
                    "iLastLogin=:iLastLogin, " +
                    "chUserLoginID=:chUserLoginID, " +
                    "chUserFirstName=:chUserFirstName, " +
                    "chUserLastName=:chUserLastName, " +
                    "iMaxBadPins=:iMaxBadPins, " +
                    "iNextTokencodeModeThreshold=:iNextTokencodeModeThreshold, " +
                    "iMaxRepeateds=:iMaxRepeateds, " +
                    "iMaxBadNextTokencodes=:iMaxBadNextTokencodes, " +
                    "iPrecision=:iPrecision, " +
                    "iLargeWindowSeconds=:iLargeWindowSeconds, " +
                    "iMediumWindowSeconds=:iMediumWindowSeconds, " +
                    "iSmallWindowSeconds=:iSmallWindowSeconds, " +
                    "chReserved=:chReserved, " +
                    "chPrivateData=:chPrivateData " +
                "where iSerialNumber=:iSerialNumber";
        /// <summary>
        /// Selects all columns. CommonGet reads them by column name, so column order in the table
        /// doesn't matter.
        /// </summary>
        protected const string SQL_DC_TOKEN_GET_BY_ID = "select * from DC_token where iSerialNumber=:iSerialNumber";

        /// <summary>
        /// 批量导入种子文件
        /// </summary>
        /// <param name="pdataList">种子数据</param>
        /// <param name="tempPassword">紧急口令，保留</param>
        /// <param name="isDisable">是否禁用</param>
        /// <param name="assignTO">口令所属分行</param>
        /// <param name="curWriteSum">当前已导入ok数量</param>
        public void BatchInsert(RALNEZO.CommLib.DCSHPDATA[] pdataList,string tempPassword,string isDisable,string assignTO,ref int curWriteSum)
        {
            // A null array returns at once without touching curWriteSum, so the caller's counter
            // keeps whatever value it had.
            if (pdataList == null)
            {
                return;
            }
            curWriteSum = 0;
            Token_Stats tokenStats = new Token_Stats();
            Model.Token_Stat tokenStat = new Token_Stat();
            Branch_Infos branchInfos = new Branch_Infos();
            Token_Distributes tokenDistributes = new Token_Distributes();
            Model.Token_Distribute tokenDistribute = new Token_Distribute();
            int iBranchID = 0;
            // The branch lookup runs once, before the loop. An empty assignTO leaves iBranchID at
            // 0, which later skips every distribution insert.
            if (assignTO != "")
            {
                iBranchID = branchInfos.Get(assignTO);
            }
            curWriteSum = 0;
            try
            {
                // One connection is opened and shared by every Insert and by the stat and
                // distribution inserts, instead of one connection per record.
                using (OracleConnection cn = new OracleConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();
                    int iRet;
                    foreach (RALNEZO.CommLib.DCSHPDATA info in pdataList)
                    {
                        // Insert catches its own database errors and returns a code. A record that
                        // fails here is skipped and the loop moves on to the next one.
                        iRet = Insert(info, cn);
                        if (iRet == (int)ErrorCode.E_SUCCESS)
                        {
                            // The status row is written only after the dc_token row succeeds. Its
                            // flags come from isDisable and assignTO, so all records in one batch
                            // get the same flags.
                            tokenStat = CreateTokenStat(info, isDisable,tempPassword,assignTO);
                            tokenStats.Insert(tokenStat,cn);
                            // The distribution row needs a resolved branch id above zero. A branch
                            // name that resolves to 0 or below gets no distribution rows.
                            if (iBranchID > 0)
                            {
                                tokenDistribute = CreateToken_Distribute(info, iBranchID);
                                tokenDistributes.Insert(tokenDistribute, cn);
                            }
                            // Counts records whose dc_token insert succeeded. Because curWriteSum
                            // is a ref argument, the caller sees the running total even if a later
                            // record throws.
                            curWriteSum++;
                        }
                    }
                    cn.Close();

                    pdataList = null;
                }
            }
            catch (System.Exception err)
            {
                // Errors not handled inside Insert, such as opening the connection or a failing
                // stat insert, are logged and rethrown. Rows already written stay in place,
                // because no transaction wraps the loop.
                RALNEZO.CommLib.MyLog.Log("Insert data to dc_token error:"+err.Message);
                throw;
            }
        }
        /// <summary>
        /// 导入种子文件
        /// </summary>
        /// <returns></returns>
        public int ImportSeeds(string seedsFilePath, string secretKeyFilePath, string isDisable, string initPin,
            string tempPassword,string assignTO,
            ref int totalSum,ref int curSum,ref int curWriteSum)
        {
            // All three counters are reset even if opening the seed file fails. The caller then
            // sees zeros along with the nonzero code returned at the end.
            totalSum = 0;
            curSum = 0;
            curWriteSum = 0;
            int iNumberRec = 0;
            IntPtr hBinFile;
            int way = 0;
            // Opens the seed file and returns a handle, the record count and a value in way. way
            // is passed unchanged to every record read. A nonzero result skips the whole import
            // and is returned as is.
            int ret = RALNEZO.CommLib.DCSH_SAE_Api.DCSHSAInitBINRead(seedsFilePath, out hBinFile, out iNumberRec, out way);
            if (ret == 0)
            {
                totalSum = iNumberRec;//导入信息成功，种子id数量总数
                Token_Stats tokenStats = new Token_Stats();
                Model.Token_Stat tokenStat = new Token_Stat();
                Branch_Infos branchInfos = new Branch_Infos();
                Token_Distributes tokenDistributes = new Token_Distributes();
                Model.Token_Distribute tokenDistribute = new Token_Distribute();
                // Read once per import and applied to every record in the isDisable == "1" branch.
                int iNextTokenModel = tokenStats.Get_INextTokenModel();
                int iBranchID = 0;
                if (assignTO != "")
                {
                    iBranchID = branchInfos.Get(assignTO);
                }
                curWriteSum = 0;
                try
                {
                    using (OracleConnection cn = new OracleConnection(SqlHelper.ConnectionString))
                    {
                        cn.Open();
                        // Records are read by index 0 to iNumberRec-1 with the same handle. Each
                        // read also takes secretKeyFilePath.
                        for (int i = 0; i < iNumberRec; i++)
                        {
                            // A fresh DCSHPDATA is made for every index, so values from one record
                            // can't leak into the next.
                            DCSHPDATA item = new DCSHPDATA();
                            ret = RALNEZO.CommLib.DCSH_SAE_Api.DCSHSAReadBINRec(secretKeyFilePath, hBinFile, item, i, way);
                            // A record that fails to read is skipped and does not advance curSum.
                            if (ret == 0)
                            {
                                // When isDisable is "1", each native call must return 0 before the
                                // next one runs, and the record is inserted only if all four
                                // succeed. A failure anywhere leaves the record unsaved, and the
                                // loop continues.
                                if (isDisable == "1")
                                {
                                    // Sets the user login on the record to "RALNEZO" before
                                    // enabling the token with initPin.
                                    ret = RALNEZO.CommLib.DCSH_SAE_Api.DCSHSASetUserLogin(item, "RALNEZO");
                                    if (ret == 0)
                                    {
                                        ret = RALNEZO.CommLib.DCSH_SAE_Api.DCSHSAEnableToken(item, initPin);
                                        if (ret == 0)
                                        {
                                            ret = RALNEZO.CommLib.DCSH_SAE_Api.DCSHSASetNextTokencodeModeThreshold(item, iNextTokenModel);

                                            if (ret == 0)
                                            {
                                                // Sets the PIN-disabled flag to 1. Insert then
                                                // stores this flag as the character '1', through
                                                // CharToString.
                                                ret = RALNEZO.CommLib.DCSH_SAE_Api.DCSHSASetPinDisabledFlag(item, 1);
                                                if (ret == 0)
                                                {
                                                    int iRet = Insert(item,cn);
                                                    if (iRet == (int)ErrorCode.E_SUCCESS)
                                                    {
                                                        tokenStat = CreateTokenStat(item, isDisable,tempPassword,assignTO);
                                                        tokenStats.Insert(tokenStat,cn);
                                                        if (iBranchID > 0)
                                                        {
                                                            tokenDistribute = CreateToken_Distribute(item, iBranchID);
                                                            tokenDistributes.Insert(tokenDistribute,cn);
                                                        }
                                                        curWriteSum++;//写入数据库数量
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    // When isDisable is anything other than "1", the record read
                                    // from the file is stored unchanged, with no native calls made
                                    // first.
                                    int iRet = Insert(item,cn);
                                    if (iRet == (int)ErrorCode.E_SUCCESS)
                                    {
                                        tokenStat = CreateTokenStat(item, isDisable, tempPassword, assignTO);
                                        tokenStats.Insert(tokenStat, cn);
                                        if (iBranchID > 0)
                                        {
                                            tokenDistribute = CreateToken_Distribute(item, iBranchID);
                                            tokenDistributes.Insert(tokenDistribute, cn);
                                        }
                                        curWriteSum++;//写入数据库数量
                                    }
                                }

                                // Set only after a successful read, so it reports the last index
                                // read plus one. For example, if reads succeed up to index 9 and
                                // the rest fail, curSum stays 10.
                                curSum = i + 1;//处理数量
                            }
                        }

                        cn.Close();
                    }
                }
                catch(System.Exception err)
                {
                    // Only exceptions escape to here, since Insert returns codes instead of
                    // throwing. The records written before the exception remain in the table.
                    ret = (int)RALNEZO.CommLib.ErrorCode.E_DB;
                    RALNEZO.CommLib.MyLog.Log("Insert data to dc_token error:" + err.Message);
                }
                
                // Runs on both the success path and the exception path, because the exception is
                // caught above. The handle is closed only when the init call succeeded.
                RALNEZO.CommLib.DCSH_SAE_Api.DCSHSAExitBINRead(hBinFile);
            }
            // On a normal finish, ret holds the result of the last native call or Insert step for
            // the last record processed. So a zero return does not by itself mean every record was
            // stored; compare curWriteSum with totalSum.
            return ret;
        }

        /// <summary>
        /// 创建token分配信息对象
        /// </summary>
        /// <param name="token"></param>
        /// <param name="iBranchID"></param>
        /// <returns></returns>
        public Model.Token_Distribute CreateToken_Distribute(DCSHPDATA token,int iBranchID)
        {
            // Builds the distribution row without touching the database. The caller inserts it on
            // its shared connection.
            Model.Token_Distribute info = new Token_Distribute();
            info.IEngineID = 1;
            info.IBranchID = iBranchID;
            // The serial number is stored as decimal text. For example, serial 123456 becomes
            // "123456".
            info.ChTokenSN = token.iSerialNumber.ToString();
            info.IBindFlag = 0; //默认未绑定

            // Uses the local machine time, formatted like "2000-01-31 08:05:09" with a 24-hour
            // clock.
            info.ChDistributeTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); 

            // cHardwareToken holds a raw small value. CharToString shifts it into a digit
            // character, so a raw 7 becomes "7" and yields type 1, and any other value yields type
            // 0.
            if (CharToString(token.cHardwareToken) == "7")
            {
                info.ITokenType = 1;//HardToken
            }
            else
            {
                info.ITokenType = 0;//SoftToken
            }
            // Both fields are set to empty strings, not left null.
            info.ChStateFlag = "";//保留
            info.ChReserved = "";//保留
            return info;
        }

        /// <summary>
        /// 创建Tokenstat对象
        /// </summary>
        /// <param name="stat"></param>
        /// <param name="token"></param>
        public Model.Token_Stat  CreateTokenStat(DCSHPDATA token,string isDisable,string temppassword,string assigneTo)
        {
            // Builds the status row entirely in memory and does not write it. The caller inserts
            // it after the dc_token row succeeds.
            Model.Token_Stat stat = new Token_Stat();
            string strDateTime;
            string salt,cryptText;
            byte[] password;

            // Read once, so every time field set from strDateTime below holds the same value.
            DateTime beijingNow = System.DateTime.Now;
            strDateTime = beijingNow.ToString("yyyy-MM-dd HH:mm:ss");

            // Now gather up all the parts to save to the database
            stat.IEngineID = 1;
            // Same decimal text form of the serial number as in the distribution row, so the two
            // rows share the token key.
            stat.ChTokenSN = token.iSerialNumber.ToString();

            //检验硬件还是软件token
            if (CharToString(token.cHardwareToken) == "7")
            {
                stat.ITokenType = 1;//HardToken
            }
            else
            {
                stat.ITokenType = 0;//SoftToken
            }


            // The destroyed, lost and lock flags all start at "0". Their time fields are all
            // stamped with the import time, not left empty.
            stat.CDestroyed = "0";               // Unit status
            stat.ChDestroyedTime = strDateTime;
            // The mapping is inverted relative to the argument: isDisable "1" stores CDisabled
            // "0", and any other value, including null, stores "1".
            if (isDisable == "1")
            {
                stat.CDisabled = "0";                // Unit status
            }
            else
            {
                stat.CDisabled = "1";                // Unit status
            }
            stat.ChDisabledTime = strDateTime;
            stat.CLost = "0";                    // Unit status
            stat.ChLostTime = strDateTime;

            stat.CLock = "0";                    // Unit status
            stat.ChLockTime = strDateTime;

            // The same fixed salt is appended to each of the three inputs hashed below.
            salt = "032848";
            cryptText = "000000" + salt;

            // The static password field is the same for every token: the MD5 of "000000" followed
            // by the salt.
            stat.ChStaticPwd = MD5Code(cryptText);

            // A null temppassword concatenates as empty text, so the hash is then the MD5 of the
            // salt alone.
            cryptText = temppassword + salt;
            stat.ChTempPwd = MD5Code(cryptText);
            stat.CTempEnabled = "0";

            stat.IErrorCounts = 0;
            
            // The native call fills this 16-byte buffer from the token record.
            password = new byte[16];
            RALNEZO.CommLib.DCSH_SAE_Api.DCSHSAGetUrgencyPassWord(token, password);//按照动态口令卡种子的专属算法获得密码
            // All 16 bytes are decoded, so any trailing zero bytes the call leaves become NUL
            // characters and are included in the hashed text.
            cryptText = System.Text.Encoding.ASCII.GetString(password) + salt;//两个字符串把它们连接在一起
            stat.ChServiceCode = MD5Code(cryptText);//进行MD5编码 -- 动态口令卡终端PIN码

            // iBirth and iDeath are converted to DateTime values by Common.DCSHGetSystemTime and
            // formatted in the same pattern as the import time.
            stat.ChBirthTime = RALNEZO.CommLib.Common.DCSHGetSystemTime(token.iBirth).ToString("yyyy-MM-dd HH:mm:ss");
            stat.ChDeathTime = RALNEZO.CommLib.Common.DCSHGetSystemTime(token.iDeath).ToString("yyyy-MM-dd HH:mm:ss");
            stat.ChImportTime = strDateTime;

            //有无所属分行
            if (assigneTo != "")
            {
                // Stores "1" when a branch name was given, even if that name resolves to no branch
                // id. An empty name stores "0".
                stat.ChReserved = "1";
            }
            else
            {
                stat.ChReserved = "0";
            }

            return stat;
        }
        /// <summary>
        /// 字符串HASH,算出PIN
        /// </summary>
        /// <returns></returns>
        public static string MD5Code(string CryptText)
        {
            // step 1, calculate MD5 hash from input
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // The text becomes bytes in the system default code page, so the same non-ASCII text
            // can hash differently on machines with different code pages.
            byte[] TempByte = System.Text.Encoding.Default.GetBytes(CryptText);
            // MD5 always returns 16 bytes, whatever the input length.
            TempByte = md5.ComputeHash(TempByte);

            System.Text.StringBuilder TempString = new System.Text.StringBuilder();
            foreach (byte b in TempByte)
            {
                // Each byte becomes two lowercase hex digits, zero-padded. For example, byte 10
                // becomes "0a", giving 32 characters in total.
                TempString.AppendFormat("{0:x2}", b);
            }

            // The 32-character hex string is uppercased, so "0a" comes out as "0A".
            return TempString.ToString().ToUpper();//缺省-大写
        }

        #region IDC_Tokens Members
        /// <summary>
        /// 插入一条token令牌数据
        /// </summary>
        /// <param name="info"></param>
        public int  Insert(DCSHPDATA info)
        {
            // A null connection makes the inner Insert use its own connection taken from
            // SqlHelper.ConnectionString.
            return Insert(info, null);
        }
        /// <summary>
        /// Fills the 29 parameters from the record and runs SQL_DC_TOKEN_INSERT. It returns
        /// E_SUCCESS, E_UPDATE_FAILED when no row is reported, or E_DB on any exception, and never
        /// throws to its caller.
        /// </summary>
        protected int Insert(DCSHPDATA info, OracleConnection cn)
        {
            int iRet = (int)ErrorCode.E_SUCCESS;
            OracleParameter[] parms = new OracleParameter[]{

                new OracleParameter("iSerialNumber",OracleType.UInt32),
				new OracleParameter("chSerialNumber",OracleType.VarChar,12),
				new OracleParameter("iPrnLen",OracleType.Int32),
				new OracleParameter("iInterval",OracleType.Int32),
				new OracleParameter("iBirth",OracleType.Int32),
				new OracleParameter("iDeath",OracleType.Int32),
				new OracleParameter("cTokenType",OracleType.VarChar,1),
				new OracleParameter("cHardwareToken",OracleType.VarChar,1),
				new OracleParameter("cAlgorithmSData",OracleType.VarChar,1),
				new OracleParameter("cAlgorithmToken",OracleType.VarChar,1),
				new OracleParameter("iState",OracleType.Int32),
				new OracleParameter("cEnabled",OracleType.VarChar,1),
				new OracleParameter("cAssigned",OracleType.VarChar,1),
				new OracleParameter("cNextPrnMode",OracleType.VarChar,1),
				new OracleParameter("cPinDisabled",OracleType.VarChar,1),
				new OracleParameter("iLastLogin",OracleType.Int32),
				new OracleParameter("chUserLoginID",OracleType.VarChar,48),
				new OracleParameter("chUserFirstName",OracleType.VarChar,24),
				new OracleParameter("chUserLastName",OracleType.VarChar,24),
				new OracleParameter("iMaxBadPins",OracleType.Int32),
				new OracleParameter("iNextTokencodeModeThreshold",OracleType.Int32),
				new OracleParameter("iMaxRepeateds",OracleType.Int32),
				new OracleParameter("iMaxBadNextTokencodes",OracleType.Int32),
				new OracleParameter("iPrecision",OracleType.Int32),
				new OracleParameter("iLargeWindowSeconds",OracleType.Int32),
				new OracleParameter("iMediumWindowSeconds",OracleType.Int32),
				new OracleParameter("iSmallWindowSeconds",OracleType.Int32),
				new OracleParameter("chReserved",OracleType.VarChar,16),
				new OracleParameter("chPrivateData",OracleType.VarChar,512)
                                         };

            // Both serial columns get the same decimal text. The first parameter is typed UInt32
            // and the second is a VarChar of length 12.
            parms[0].Value = info.iSerialNumber.ToString();
            parms[1].Value = info.iSerialNumber.ToString();
            parms[2].Value = info.iPrnLen;
            parms[3].Value = info.iInterval;
            parms[4].Value = info.iBirth;
            parms[5].Value = info.iDeath;
            // Every single-character column goes through CharToString, so a raw value 1 is stored
            // as "1".
            parms[6].Value = CharToString(info.cTokenType);
            parms[7].Value = CharToString(info.cHardwareToken);
            parms[8].Value = CharToString(info.cAlgorithmSData);
            parms[9].Value = CharToString(info.cAlgorithmToken);
            parms[10].Value = info.iState;
            parms[11].Value = CharToString(info.cEnabled);
            parms[12].Value = CharToString(info.cAssigned);
            parms[13].Value = CharToString(info.cNextPrnMode);
            parms[14].Value = CharToString(info.cPinDisabled);
            parms[15].Value = info.iLastLogin;
            // The byte arrays are decoded as ASCII text. Any zero padding in the arrays is carried
            // into the stored strings as NUL characters.
            parms[16].Value = System.Text.Encoding.ASCII.GetString(info.chUserLoginID);
            parms[17].Value = System.Text.Encoding.ASCII.GetString(info.chUserFirstName);
            parms[18].Value = System.Text.Encoding.ASCII.GetString(info.chUserLastName);
            parms[19].Value = info.iMaxBadPins;
            parms[20].Value = info.iNextTokencodeModeThreshold;
            parms[21].Value = info.iMaxRepeateds;
            parms[22].Value = info.iMaxBadNextTokencodes;
            parms[23].Value = info.iPrecision;
            parms[24].Value = info.iLargeWindowSeconds;
            parms[25].Value = info.iMediumWindowSeconds;
            parms[26].Value = info.iSmallWindowSeconds;
            parms[27].Value = System.Text.Encoding.ASCII.GetString(info.chReserved);
            //------privateData byte[] ==> base64 === string
            string temp = "";
            // chPrivateData is stored as Base64 text, encoded over the array's full Length. Every
            // 3 input bytes take 4 characters, so 384 bytes fill the 512-character parameter
            // exactly.
            RALNEZO.CommLib.Base64.Base64Enc(info.chPrivateData, info.chPrivateData.Length, ref temp);
            
            parms[28].Value = temp;

            try
            {
                    //如果没有连接对象,执行单条的插入
                    int iRowCount = 0;
                    // A null cn opens a separate connection for this single row. Otherwise the
                    // caller's open connection is reused and left open.
                    if (cn == null)
                    {
                        iRowCount = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString,
                        System.Data.CommandType.Text, SQL_DC_TOKEN_INSERT, parms);
                    }
                    else
                    {
                        //批量插入，使用一个连接对象
                        iRowCount = SqlHelper.ExecuteNonQuery(cn, System.Data.CommandType.Text, SQL_DC_TOKEN_INSERT, parms);
                    }
                    

                    // Zero or negative affected rows count as a failure, even though no exception
                    // was raised.
                    if (iRowCount <= 0)
                    {
                        iRet=(int)ErrorCode.E_UPDATE_FAILED;//插入行失败
                    }

                    return iRet;

            }
            catch (System.Exception err)
            {
                // Every exception, including a constraint violation on a duplicate serial number,
                // is logged and turned into E_DB, so callers such as BatchInsert just skip the
                // record.
                RALNEZO.CommLib.MyLog.Log("Insert data to dc_token error" + err.Message);
                return (int)ErrorCode.E_DB;
            }
        }
        /// <summary>
        /// Turns a raw small value into its digit character by adding '0' (48). Raw 0 gives "0" and
        /// raw 7 gives "7". Values from 10 up give non-digit characters; for example, 10 gives ":".
        /// </summary>
        public static string CharToString(char c)
        {
            c = (char)(c + '0');
            return c.ToString();
        }
        /// <summary>
        /// 根据令牌序曲号获得一条记录
        /// 如果没有记录，则返回null
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public RALNEZO.Model.DC_Token Get(uint id)
        {
            // The parameter name matches the :iSerialNumber bind variable in
            // SQL_DC_TOKEN_GET_BY_ID.
            OracleParameter[] parms = new OracleParameter[] {					
					new OracleParameter("iSerialNumber",OracleType.UInt32)
			};
            parms[0].Value = id;
            RALNEZO.Model.DC_Token info = null;
            try
            {
                using (OracleDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString,
                    System.Data.CommandType.Text, SQL_DC_TOKEN_GET_BY_ID, parms))
                {
                    // Only the first row is read. If no row matches, info stays null and null is
                    // returned.
                    if (reader.Read())
                    {
                        info = new Model.DC_Token();
                        DC_Tokens.CommonGet(info, reader);
                    }

                    // The using block also disposes the reader, so the reader is released even if
                    // CommonGet throws partway through.
                    reader.Close();
                }
            }
            catch (System.Exception err)
            {
                // A failed query or mapping is logged and then rethrown, not turned into a null
                // result.
                RALNEZO.CommLib.MyLog.Log("Get dc_token by serialNumber error"+err.Message);
                throw err;
            }
            return info;
        }
        public static void CommonGet(RALNEZO.Model.DC_Token info, OracleDataReader reader)
        {
            // The new object is assigned only to the parameter. A caller that passed null does not
            // receive it, so callers such as Get create the object first.
            if (info == null)
            {
                info = new RALNEZO.Model.DC_Token();
            }

            // With a null reader the method returns without changing any fields.
            if (reader == null)
            {
                return;
            }
            try
            {
                // Each numeric column is read as text and parsed, so a NULL column gives empty
                // text and Convert throws. The exception escapes through the rethrow below.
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
                // The column text becomes bytes in the system default code page. Insert wrote this
                // column as Base64 text, and no Base64 decoding happens here, so the result is the
                // bytes of that text.
                info.ChPrivateData = System.Text.Encoding.Default.GetBytes(reader["chPrivateData"].ToString());
            }
            catch (System.Exception err)
            {
                // Exceptions are not logged here. They pass to the caller, which in Get logs them.
                throw err;
            }
        }
        #endregion
    }
}
