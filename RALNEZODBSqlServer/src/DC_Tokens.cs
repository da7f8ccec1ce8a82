/*
 * Writes token records to the dc_token table and builds the stat and distribution records stored
 * alongside each one. ImportSeeds opens a seed file through DCSH_SAE_Api, reads each record and
 * may enable and configure it. BatchInsert does the same for records already in memory. Both
 * insert on one shared open connection, and only after a dc_token row is written do they add its
 * stat row and, when a branch is found by name, its distribution row. Progress is reported through
 * ref counters. Get and CommonGet read a stored row back into a DC_Token.
 */
using System;
using System.Text;
using System.Data;
using RALNEZO.DBInterface;
using RALNEZO.Model;
using Microsoft.ApplicationBlocks.Data;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Data.SqlClient;
using RALNEZO.CommLib;

namespace RALNEZO.DBSqlServer
{
    public class DC_Tokens : IDC_Tokens
    {
        /// <summary>
        /// The named parameters here match the 29 parameters built in Insert; they bind by name, so
        /// the array order does not matter, but every name must exist in both.
        /// </summary>
        protected const string SQL_DC_TOKEN_INSERT = "insert into dc_token(iSerialNumber,chSerialNumber,iPrnLen,iInterval,iBirth,iDeath,cTokenType,cHardwareToken,cAlgorithmSData,cAlgorithmToken,iState,cEnabled,cAssigned,cNextPrnMode,cPinDisabled,iLastLogin,chUserLoginID,chUserFirstName,chUserLastName,iMaxBadPins,iNextTokencodeModeThreshold,iMaxRepeateds,iMaxBadNextTokencodes,iPrecision,iLargeWindowSeconds,iMediumWindowSeconds,iSmallWindowSeconds,chReserved,chPrivateData) values(@iSerialNumber,@chSerialNumber,@iPrnLen,@iInterval,@iBirth,@iDeath,@cTokenType,@cHardwareToken,@cAlgorithmSData,@cAlgorithmToken,@iState,@cEnabled,@cAssigned,@cNextPrnMode,@cPinDisabled,@iLastLogin,@chUserLoginID,@chUserFirstName,@chUserLastName,@iMaxBadPins,@iNextTokencodeModeThreshold,@iMaxRepeateds,@iMaxBadNextTokencodes,@iPrecision,@iLargeWindowSeconds,@iMediumWindowSeconds,@iSmallWindowSeconds,@chReserved,@chPrivateData)";
        protected const string SQL_DC_TOKEN_UPDATE = "update dc_token set iPrnLen=@iPrnLen, iInterval=@iInterval, iBirth=@iBirth, iDeath=@iDeath, cTokenType=@cTokenType, cHardwareToken=@cHardwareToken, cAlgorithmSData=@cAlgorithmSData, cAlgorithmToken=@cAlgorithmToken, iState=@iState, cEnabled=@cEnabled, cAssigned=@cAssigned, cNextPrnMode=@cNextPrnMode, cPinDisabled=@cPinDisabled, iLastLogin=@iLastLogin, chUserLoginID=@chUserLoginID, chUserFirstName=@chUserFirstName, chUserLastName=@chUserLastName, iMaxBadPins=@iMaxBadPins, iNextTokencodeModeThreshold=@iNextTokencodeModeThreshold, iMaxRepeateds=@iMaxRepeateds, iMaxBadNextTokencodes=@iMaxBadNextTokencodes, iPrecision=@iPrecision, iLargeWindowSeconds=@iLargeWindowSeconds, iMediumWindowSeconds=@iMediumWindowSeconds, iSmallWindowSeconds=@iSmallWindowSeconds, chReserved=@chReserved, chPrivateData=@chPrivateData where iSerialNumber=@iSerialNumber";
        /// <summary>
        /// Used by Get, which reads only the first row returned.
        /// </summary>
        protected const string SQL_DC_TOKEN_GET_BY_ID = "select * from DC_token where iSerialNumber=@iSerialNumber";

        #region IDC_Tokens 成员

        /// <summary>
        /// Inserts each record on one connection opened for the whole batch. A record counts toward
        /// curWriteSum only when its dc_token insert reports E_SUCCESS; its stat row and, if
        /// branch_ID is above zero, its distribution row follow on the same connection. A failed
        /// dc_token insert is skipped silently, since Insert returns a code rather than throwing,
        /// but an exception from the stat or distribution insert is logged and rethrown, leaving
        /// curWriteSum at the count already written. A null list returns before curWriteSum is
        /// reset.
        /// </summary>
        public void BatchInsert(DCSHPDATA[] pdataList, string tempPassword, string isDisable, string assignTO, ref int curWriteSum)
        {
            if (pdataList == null)
                return;
            curWriteSum = 0;
           
            Token_Stats stats = new Token_Stats();
            Token_Stat tokenStat = new Token_Stat();
            Branch_Infos branch_Infos = new Branch_Infos();
            Token_Distributes token_Distributes = new Token_Distributes();
            Token_Distribute token_Distribute = new Token_Distribute();

            int branch_ID = 0;
            // Looked up once before the loop; Branch_Infos.Get returns -1 for an unknown name, so
            // with an empty or unknown name no distribution rows are written.
            if (assignTO != "")
            {
                branch_ID = branch_Infos.Get(assignTO);
            }

            curWriteSum = 0;
            try
            {
                // Every insert receives this connection, so the batch reuses it instead of each
                // call opening its own through the connection string.
                using (SqlConnection cnn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    cnn.Open();
                    foreach (DCSHPDATA token in pdataList)
                    {
                        //insert into db
                        int res;
                        res = Insert(token, cnn);
                        if (res == (int)ErrorCode.E_SUCCESS)
                        {
                            //T_Token_Stats
                            tokenStat = CreateTokenStat(token, isDisable, tempPassword, assignTO);
                            stats.Insert(tokenStat, cnn);


                            if (branch_ID > 0)
                            {
                                //T_Token_Distrubute
                                token_Distribute = CreateToken_Distribute(token, branch_ID);
                                token_Distributes.Insert(token_Distribute, cnn);
                            }
                           
                            curWriteSum++;
                        }
                    }
                    cnn.Close();
                    //清空块
                    pdataList = null;
                }
            }
            catch (Exception e)
            {
                MyLog.Log("Insert data to dc_token error:" + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Imports tokens from a seed file. totalSum gets the record count reported by
        /// DCSHSAInitBINRead; curSum becomes i + 1 after each record that reads successfully;
        /// curWriteSum counts records whose dc_token row was written. The return value is whatever
        /// res last held: the non-zero init code if the file could not be opened, otherwise the
        /// result of the last DCSH_SAE_Api call made in the loop, or E_DB if a database exception
        /// stopped the loop. Results of the dc_token inserts go to resInsert and never reach res.
        /// </summary>
        public int ImportSeeds(string seedsFilePath, string secretKeyFilePath, string isDisable, string initPin, string tempPassword, string assignTO
            ,ref int totalSum, ref int curSum, ref int curWriteSum)
        {
            totalSum = 0;
            curSum = 0;
            curWriteSum = 0;

            int iTotalNumDataRecs = 0;  //种子文件中记录总数,该参数为输出参数
            IntPtr ImportFileHandle;    //句柄,该参数为输出参数
            int way;                    //种子文件的读取方式，该参数为输出参数

            int res;
            res = DCSH_SAE_Api.DCSHSAInitBINRead(seedsFilePath,      
                                                 out ImportFileHandle,
                                                 out iTotalNumDataRecs,
                                                 out way);
            // When init fails nothing else runs: no handle is closed and the counters stay zero.
            if (res == 0)
            {
                //导入令牌
                totalSum = iTotalNumDataRecs;

                Token_Stats stats = new Token_Stats();
                Token_Stat tokenStat = new Token_Stat();
                Branch_Infos branch_Infos = new Branch_Infos();
                Token_Distributes token_Distributes = new Token_Distributes();
                Token_Distribute token_Distribute = new Token_Distribute();

                int tempNextTokenModel;
                // Read once per import and applied to every token that is set up in the "1" branch
                // below.
                tempNextTokenModel = stats.Get_INextTokenModel();

                int branch_ID = 0;
                if (assignTO != "")
                {
                    branch_ID = branch_Infos.Get(assignTO);
                }

                curWriteSum = 0;
                try
                {
                    // The catch below logs without rethrowing, so control always reaches
                    // DCSHSAExitBINRead once the file has been opened, even if a database error
                    // ends the loop early.
                    using (SqlConnection cnn = new SqlConnection(SqlHelper.ConnectionString))
                    {
                        cnn.Open();

                        // Example: with 3 records where the record at index 1 fails to read,
                        // curSum goes to 1, stays 1, then becomes 3, and curWriteSum is at most 2.
                        for (int i = 0; i < iTotalNumDataRecs; i++)
                        {
                            //get token from file
                            DCSHPDATA token = new DCSHPDATA();
                            res = DCSH_SAE_Api.DCSHSAReadBINRec(secretKeyFilePath,
                                                                 ImportFileHandle,
                                                                 token,
                                                                 i,
                                                                 way);
                            if (res == 0)
                            {
                                // With "1", each token goes through four setup calls in order (a
                                // fixed login name, enabling with initPin, the threshold, and the
                                // PIN-disabled flag). It is stored only if all four return 0; the
                                // first non-zero result skips the record without logging.
                                if (isDisable == "1") //创建令牌指定令牌在创建时是否停用
                                {
                                    res = DCSH_SAE_Api.DCSHSASetUserLogin(token, "RALNEZO");
                                    if (res == 0)
                                    {
                                        res = DCSH_SAE_Api.DCSHSAEnableToken(token, initPin);
                                        if (res == 0)
                                        {
                                            //在令牌上设置增强时间偏移量
                                            res = DCSH_SAE_Api.DCSHSASetNextTokencodeModeThreshold(token, tempNextTokenModel);
                                            if (res == 0)
                                            {
                                                res = DCSH_SAE_Api.DCSHSASetPinDisabledFlag(token, 1);
                                                if (res == 0)
                                                {
                                                    //insert into db
                                                    int resInsert;
                                                    resInsert = Insert(token, cnn);
                                                    if (resInsert == (int)ErrorCode.E_SUCCESS)
                                                    {
                                                        //T_Token_Stats
                                                        tokenStat = CreateTokenStat(token, isDisable, tempPassword, assignTO);
                                                        stats.Insert(tokenStat, cnn);


                                                        if (branch_ID > 0)
                                                        {
                                                            //T_Token_Distrubute
                                                            token_Distribute = CreateToken_Distribute(token, branch_ID);
                                                            token_Distributes.Insert(token_Distribute, cnn);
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
                                    // For any other isDisable value the token is stored exactly as
                                    // read from the file.
                                    int resInsert;
                                    resInsert = Insert(token, cnn);
                                    if (resInsert == (int)ErrorCode.E_SUCCESS)
                                    {
                                        //T_Token_Stats
                                        tokenStat = CreateTokenStat(token, isDisable, tempPassword,assignTO);
                                        stats.Insert(tokenStat, cnn);


                                        if (branch_ID > 0)
                                        {
                                            //T_Token_Distrubute
                                            token_Distribute = CreateToken_Distribute(token, branch_ID);
                                            token_Distributes.Insert(token_Distribute, cnn);
                                        }
                                  
                                        curWriteSum++;
                                    }
                                }

                                curSum = i + 1;
                            }
                        }
                        cnn.Close();
                    }
                }
                catch (Exception e)
                {
                    res = (int)ErrorCode.E_DB;
                    MyLog.Log("Insert data to dc_token error:" + e.Message);
                }

                //读取完毕，关闭文件，然后退出
                DCSH_SAE_Api.DCSHSAExitBINRead(ImportFileHandle);
            }
            return res;
        }

        /// <summary>
        /// Builds the distribution record for a token assigned to a branch; the serial number is
        /// stored as decimal text and the time as local time in yyyy-MM-dd HH:mm:ss form.
        /// </summary>
        public Token_Distribute CreateToken_Distribute(DCSHPDATA token, int iBranchID)
        {
            Token_Distribute token_Distribute = new Token_Distribute();    
            token_Distribute.IEngineID = 1;
            token_Distribute.IBranchID = iBranchID;
            token_Distribute.ChTokenSN = token.iSerialNumber.ToString();
            token_Distribute.IBindFlag = 0;
            token_Distribute.ChDistributeTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // CharToString shifts by 48, so this matches a raw field value of 7 and maps it to
            // ITokenType 1; every other value gives 0.
            if (CharToString(token.cHardwareToken) == "7")
            {
                token_Distribute.ITokenType = 1;
            }
            else
            {
                token_Distribute.ITokenType = 0;
            }
            token_Distribute.ChStateFlag = "";  
            token_Distribute.ChReserved = "";

            return token_Distribute;
        }

        /// <summary>
        /// Builds the stat record written next to each dc_token row. Every state time field gets
        /// the same import timestamp, and the three stored secrets are MD5Code hashes of their
        /// plain text followed by the same salt string.
        /// </summary>
        public Token_Stat CreateTokenStat(DCSHPDATA token,string isDisable, string temppassword, string assigneTo)
        {
            //put szServiceCode into T_Token_Stats
            Token_Stat tokenStat = new Token_Stat();

            string thisTime;
            string salt;
            string temp;
            byte[] szServiceCode = new byte[16];

            DateTime nowTime = System.DateTime.Now;
            thisTime = nowTime.ToString("yyyy-MM-dd HH:mm:ss");            //入库当前系统时间

            tokenStat.IEngineID = 1;
            tokenStat.ChTokenSN = token.iSerialNumber.ToString();
            if (CharToString(token.cHardwareToken) == "7")
            {
                tokenStat.ITokenType = 1;
            }
            else
            {
                tokenStat.ITokenType = 0;
            }

            tokenStat.CDestroyed = "0";                                     //销毁
            tokenStat.ChDestroyedTime = thisTime;

            // The mapping is inverted relative to the flag: isDisable "1" gives CDisabled "0", and
            // any other value, including empty, gives "1".
            if (isDisable == "1")
            {
                tokenStat.CDisabled = "0";
            }
            else
            {
                tokenStat.CDisabled = "1";                                  //停用
            }
            tokenStat.ChDisabledTime = thisTime;

            tokenStat.CLost = "0";                                          //挂失
            tokenStat.ChLostTime = thisTime;

            tokenStat.CLock = "0";                                          //锁定
            tokenStat.ChLockTime = thisTime;

            salt = "032848";
            // The static password hash is always of six zeros plus the salt, whatever the token.
            temp = "000000" + salt;
            tokenStat.ChStaticPwd = MD5Code(temp);                          //静态口令

            temp = temppassword + salt;
            tokenStat.ChTempPwd = MD5Code(temp);                            //临时口令

            tokenStat.CTempEnabled = "0";
            tokenStat.IErrorCounts = 0;

            // The call fills the 16-byte buffer; the ASCII decoding keeps all 16 bytes, so any
            // zero bytes left in the buffer become NUL characters inside the hashed text.
            DCSH_SAE_Api.DCSHSAGetUrgencyPassWord(token, szServiceCode);
            string serviceCode = System.Text.Encoding.ASCII.GetString(szServiceCode) + salt;
            tokenStat.ChServiceCode = MD5Code(serviceCode);                                    //服务代码

            // iBirth and iDeath are converted by Common.DCSHGetSystemTime before formatting, so
            // the stored text is a date rather than the raw number.
            tokenStat.ChBirthTime = Common.DCSHGetSystemTime(token.iBirth).ToString("yyyy-MM-dd HH:mm:ss");        //生成时间
            tokenStat.ChDeathTime = Common.DCSHGetSystemTime(token.iDeath).ToString("yyyy-MM-dd HH:mm:ss");        //失效时间
            tokenStat.ChImportTime = thisTime;     //入库时间

            // ChReserved records only whether a branch name was given ("1" for non-empty),
            // regardless of whether that name matched a branch.
            if (assigneTo != "")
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
        /// Hashes the text's bytes in the system default encoding and writes each of the 16 hash
        /// bytes as two hex digits, giving 32 characters. For example, a byte 0x0a becomes "0a" and
        /// then "0A" after the final upper-casing. The same input always yields the same string.
        /// </summary>
        public static string MD5Code(string CryptText)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] value = System.Text.Encoding.Default.GetBytes(CryptText);
            value = md5.ComputeHash(value);

            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                builder.AppendFormat("{0:x2}", value[i]);
            }

            return builder.ToString().ToUpper();
        }


        /// <summary>
        /// Passes no connection, so the insert opens its own through SqlHelper's connection string.
        /// </summary>
        public int Insert(DCSHPDATA info)
        {
            return Insert(info, null);
        }

        /// <summary>
        /// Returns E_SUCCESS, E_UPDATE_FAILED when no row was affected, or E_DB after logging any
        /// exception from the database call, which is never rethrown, so callers must check the
        /// code. A non-null cn is left for the caller to close.
        /// </summary>
        protected int Insert(DCSHPDATA info,SqlConnection cn)
        {
            int res = (int)ErrorCode.E_SUCCESS;
            SqlParameter[] param = new SqlParameter[29];

            param[0] = new SqlParameter("@iSerialNumber", System.Data.SqlDbType.BigInt);
            param[0].Value = info.iSerialNumber;

            // The text form is the decimal serial number; for example, 12345 becomes "12345".
            param[1] = new SqlParameter("@chSerialNumber", System.Data.SqlDbType.NVarChar, 12);
            param[1].Value = info.iSerialNumber.ToString();

            param[2] = new SqlParameter("@iPrnLen", System.Data.SqlDbType.Int);
            param[2].Value = info.iPrnLen;

            param[3] = new SqlParameter("@iInterval", System.Data.SqlDbType.Int);
            param[3].Value = info.iInterval;

            param[4] = new SqlParameter("@iBirth", System.Data.SqlDbType.BigInt);
            param[4].Value = info.iBirth;

            param[5] = new SqlParameter("@iDeath", System.Data.SqlDbType.BigInt);
            param[5].Value = info.iDeath;

            // Each single-character field is stored as one digit via CharToString, so a raw value
            // of 0 is stored as "0".
            param[6] = new SqlParameter("@cTokenType", System.Data.SqlDbType.NVarChar, 1);
            param[6].Value = CharToString(info.cTokenType);

            param[7] = new SqlParameter("@cHardwareToken", System.Data.SqlDbType.NVarChar, 1);
            param[7].Value = CharToString(info.cHardwareToken);

            param[8] = new SqlParameter("@cAlgorithmSData", System.Data.SqlDbType.NVarChar, 1);
            param[8].Value = CharToString(info.cAlgorithmSData);

            param[9] = new SqlParameter("@cAlgorithmToken", System.Data.SqlDbType.NVarChar, 1);
            param[9].Value = CharToString(info.cAlgorithmToken);

            param[10] = new SqlParameter("@iState", System.Data.SqlDbType.Int);
            param[10].Value = info.iState;

            param[11] = new SqlParameter("@cEnabled", System.Data.SqlDbType.NVarChar, 1);
            param[11].Value = CharToString(info.cEnabled);

            param[12] = new SqlParameter("@cAssigned", System.Data.SqlDbType.NVarChar, 1);
            param[12].Value = CharToString(info.cAssigned);

            param[13] = new SqlParameter("@cNextPrnMode", System.Data.SqlDbType.NVarChar, 1);
            param[13].Value = CharToString(info.cNextPrnMode);

            param[14] = new SqlParameter("@cPinDisabled", System.Data.SqlDbType.NVarChar, 1);
            param[14].Value = CharToString(info.cPinDisabled);

            param[15] = new SqlParameter("@iLastLogin", System.Data.SqlDbType.Int);
            param[15].Value = info.iLastLogin;

            param[16] = new SqlParameter("@chUserLoginID", System.Data.SqlDbType.NVarChar, 48);
            // The fixed-size byte fields are decoded as ASCII in full, so any zero padding is kept
            // as NUL characters in the stored text.
            param[16].Value = System.Text.Encoding.ASCII.GetString(info.chUserLoginID);

            param[17] = new SqlParameter("@chUserFirstName", System.Data.SqlDbType.NVarChar, 24);
            param[17].Value = System.Text.Encoding.ASCII.GetString(info.chUserFirstName);

            param[18] = new SqlParameter("@chUserLastName", System.Data.SqlDbType.NVarChar, 24);
            param[18].Value = System.Text.Encoding.ASCII.GetString(info.chUserLastName);

            param[19] = new SqlParameter("@iMaxBadPins", System.Data.SqlDbType.Int);
            param[19].Value = info.iMaxBadPins;

            param[20] = new SqlParameter("@iNextTokencodeModeThreshold", System.Data.SqlDbType.Int);
            param[20].Value = info.iNextTokencodeModeThreshold;

            param[21] = new SqlParameter("@iMaxRepeateds", System.Data.SqlDbType.Int);
            param[21].Value = info.iMaxRepeateds;

            param[22] = new SqlParameter("@iMaxBadNextTokencodes", System.Data.SqlDbType.Int);
            param[22].Value = info.iMaxBadNextTokencodes;

            param[23] = new SqlParameter("@iPrecision", System.Data.SqlDbType.Int);
            param[23].Value = info.iPrecision;

            param[24] = new SqlParameter("@iLargeWindowSeconds", System.Data.SqlDbType.Int);
            param[24].Value = info.iLargeWindowSeconds;

            param[25] = new SqlParameter("@iMediumWindowSeconds", System.Data.SqlDbType.Int);
            param[25].Value = info.iMediumWindowSeconds;

            param[26] = new SqlParameter("@iSmallWindowSeconds", System.Data.SqlDbType.Int);
            param[26].Value = info.iSmallWindowSeconds;

            param[27] = new SqlParameter("@chReserved", System.Data.SqlDbType.NVarChar, 16);
            param[27].Value = System.Text.Encoding.ASCII.GetString(info.chReserved);

            param[28] = new SqlParameter("@chPrivateData", System.Data.SqlDbType.NVarChar, 512);
            // The private data bytes are stored as Base64 text produced by Base64.Base64Enc over
            // the whole array.
            string enc = "";
            Base64.Base64Enc(info.chPrivateData, info.chPrivateData.Length, ref enc);
            param[28].Value = enc;
          
            try
            {
                int rows = 0;
                if (cn == null)
                {
                     rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_DC_TOKEN_INSERT, param);
                }
                else
                {
                     rows = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_DC_TOKEN_INSERT, param);
                }

                // rows <= 0 covers an insert that affects nothing; a SQL error such as a
                // constraint violation throws instead and ends in the catch.
                if (rows <= 0)
                {
                    res = (int)ErrorCode.E_UPDATE_FAILED;
                }
                return res;
            }
            catch (Exception e)
            {
                MyLog.Log("Insert data to dc_token error:" + e.Message);
                return (int)ErrorCode.E_DB;
            }   
        }

        /// <summary>
        /// Adds 48, the code of '0', so raw values 0 through 9 become the digits "0" through "9";
        /// for example, 7 gives "7". Values outside that range give other characters.
        /// </summary>
        public static string CharToString(char c)
        {
            c = (char)(c + 48);
            return c.ToString();
        }

        /// <summary>
        /// Returns null when no row has this serial number; database errors are logged and
        /// rethrown. The uint is sent as a BigInt parameter, so its full unsigned range fits.
        /// </summary>
        public DC_Token Get(uint id)
        {
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@iSerialNumber", SqlDbType.BigInt);
            param[0].Value = id;
            DC_Token dcToken = null;
            try
            {
                using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_DC_TOKEN_GET_BY_ID, param))
                {
                    if (reader.Read())
                    {

                        dcToken = new DC_Token();
                        CommonGet(dcToken, reader);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                MyLog.Log("Get dc_token by serialNumber error:" + e.Message);
                throw e;
            }
            return dcToken;
        }

        /// <summary>
        /// Copies one reader row into info by column name, converting numbers through their text
        /// form. A conversion failure, such as a DBNull numeric column whose text is empty, throws
        /// to the caller. A null reader returns without touching info.
        /// </summary>
        public static void CommonGet(DC_Token info, SqlDataReader reader)
        {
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
                info.CAssigned = reader["cAssigned"].ToString(); ;
                info.CNextPrnMode = reader["cNextPrnMode"].ToString();
                info.CPinDisabled = reader["cPinDisabled"].ToString();
                info.ILastLogin = Convert.ToInt32(reader["iLastLogin"].ToString());
                info.ChUserLoginID = reader["chUserLoginID"].ToString();
                info.ChUserFirstName = reader["chUserFirstName"].ToString();
                info.ChUserLastName = reader["chUserLastName"].ToString(); ;
                info.IMaxBadPins = Convert.ToInt32(reader["iMaxBadPins"].ToString());
                info.INextTokencodeModeThreshold = Convert.ToInt32(reader["iNextTokencodeModeThreshold"].ToString());
                info.IMaxRepeateds = Convert.ToInt32(reader["iMaxRepeateds"].ToString());
                info.IMaxBadNextTokencodes = Convert.ToInt32(reader["iMaxBadNextTokencodes"].ToString()); ;
                info.IPrecision = Convert.ToInt32(reader["iPrecision"].ToString());
                info.ILargeWindowSeconds = Convert.ToInt32(reader["iLargeWindowSeconds"].ToString());
                info.IMediumWindowSeconds = Convert.ToInt32(reader["iMediumWindowSeconds"].ToString());
                info.ISmallWindowSeconds = Convert.ToInt32(reader["iSmallWindowSeconds"].ToString()); ;
                info.ChReserved = reader["chReserved"].ToString();
                // The stored column holds the Base64 text written by Insert, and this takes the
                // default-encoding bytes of that text without decoding it.
                info.ChPrivateData = Encoding.Default.GetBytes(reader["chPrivateData"].ToString());
            }
            catch(Exception e)
            {
                throw e;
            }   
        }

        #endregion
    }
}
