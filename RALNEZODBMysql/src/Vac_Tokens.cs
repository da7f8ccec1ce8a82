/*
 * Writes imported tokens into MySQL. BatchInsert opens one connection and, for each token, calls
 * Insert to add the vac_token row. When that succeeds, it adds a status row built by
 * CreateTokenStat and, if a branch was found, a distribution row built by CreateToken_Distribute,
 * all on the same connection. Insert reports failure as an ErrorCode value rather than throwing,
 * so a failed token row is skipped and the batch carries on. Exceptions from the status or
 * distribution inserts are logged and rethrown. MD5Code produces the uppercase hex hashes stored
 * in the status row.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Data;
using RALNEZO.Model;
using RALNEZO.DBInterface;
using RALNEZO.CommLib;
namespace RALNEZO.DBMysql
{
    /// <summary>
    /// 令牌库数据库操作类
    /// </summary>
    public class Vac_Tokens:IVac_Tokens
    {
        /// <summary>
        /// 插入令牌SQL语句
        /// </summary>
        public const string SQL_VAC_TOKEN_INSERT = "insert into vac_token"
                                        + "(chSerial, chAppName, chDPFlags, chBlob, chAuthMode, chReserved)"
                                        + " values(?chSerial, ?chAppName, ?chDPFlags, ?chBlob, ?chAuthMode, ?chReserved)";

        #region "----------- Batch Insert -----------------"
        /// <summary>
        ///  批量插入
        /// </summary>
        /// <param name="tokens"> 令牌信息列表</param>
        /// <param name="tempPassword">临时口令</param>
        ///  <param name="isDisable">是否禁用  0禁用 其它启用</param>
        /// <param name="assignTO">分配到部门</param>
        /// <param name="curWriteSum">导入令牌数</param>
        public void BatchInsert(ArrayList tokens, string  tempPassword, string  isDisable,string  assignTO, ref int curWriteSum)
        {
            // A null list returns before curWriteSum is reset, so the caller's variable keeps
            // whatever value it had.
            if (tokens == null)
            {
                return;
            }
          
            Token_Stats dbStats = new Token_Stats();
           
            Token_Stat stat = new Token_Stat();

            Branch_Infos branchInfo = new Branch_Infos();
           
            Token_Distributes distributes = new Token_Distributes();
           
            Token_Distribute token_Distribute = new Token_Distribute();
           
            // branchId stays 0 when assignTO is empty. Distribution rows are written only when
            // branchId is above 0, so a lookup returning 0 or less also suppresses them.
            int branchId = 0;
          
            if (assignTO != "")
            {
               branchId = branchInfo.Get(assignTO);
            }

            // curWriteSum is a ref parameter, so each increment is visible to the caller at once.
            // If an exception aborts the batch, the caller still holds the number of tokens
            // completed before it.
            curWriteSum = 0;

            try
            {
                using (MySqlConnection cn = new MySqlConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();
                    string sn = "";
                    int iRet = -1;
                    foreach (Vac_Token tk in tokens)
                    {
                        // The status and distribution rows use only the first 10 characters of the
                        // serial, while vac_token stores the full serial. For example,
                        // "ABCDEFGHIJK" becomes "ABCDEFGHIJ". A serial shorter than 10 characters
                        // makes Substring throw, and the catch below logs it and rethrows.
                        sn = tk.chSerial.Substring(0, 10);
                        // Passing the open connection makes Insert reuse it instead of taking its
                        // connection-string branch.
                        iRet = Insert(tk, cn);
                                      
                        // Results of E_UPDATE_FAILED or E_DB leave the token uncounted, with no
                        // status or distribution row, and the loop continues.
                        if (iRet == (int)ErrorCode.E_SUCCESS)
                        {
                            stat = CreateTokenStat(sn, isDisable, tempPassword, assignTO);
                            dbStats.Insert(stat, cn);
                                                       
                            if (branchId > 0)
                            {
                                token_Distribute = CreateToken_Distribute(sn, branchId);
                                distributes.Insert(token_Distribute, cn);
                            }
                            curWriteSum++;
                        }
                    }

                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log("操作数据库错误：" + ex.ToString());
                // A bare throw rethrows the exception with its original stack trace after logging.
                throw;
            }

        }
        #endregion

         #region "--------------------- Insert -------------"
            /// <summary>
            /// 插入
            /// </summary>
            /// <param name="info"></param>
            /// <param name="cn"></param>
            /// <returns></returns>
            public int Insert(Vac_Token info, MySqlConnection cn)
            {
                // This stays E_SUCCESS unless the statement reports no affected rows.
                int nResult = (int)ErrorCode.E_SUCCESS;

                // The parameter sizes 11, 13, 3, 255, 3 and 10 match the columns in
                // SQL_VAC_TOKEN_INSERT. These assignments sit outside the try below, so a null
                // field other than chReserved throws to the caller instead of returning E_DB.
                MySqlParameter[] param = new MySqlParameter[6];

                param[0] = new MySqlParameter("?chSerial", MySqlDbType.VarChar, 11);
                param[0].Value = info.chSerial.ToString();

                param[1] = new MySqlParameter("?chAppName", MySqlDbType.VarChar, 13);
                param[1].Value = info.chAppName.ToString();

                param[2] = new MySqlParameter("?chDPFlags", MySqlDbType.VarChar, 3);
                param[2].Value = info.chDPFlags.ToString();

                param[3] = new MySqlParameter("?chBlob", MySqlDbType.VarChar, 255);
                param[3].Value = info.chBlob.ToString();

                param[4] = new MySqlParameter("?chAuthMode", MySqlDbType.VarChar, 3);
                param[4].Value = info.chAuthMode.ToString();


                param[5] = new MySqlParameter("?chReserved", MySqlDbType.VarChar, 10);

                // A null chReserved is stored as an empty string rather than causing an exception.
                if (info.chReserved == null)
                {
                    param[5].Value = "";
                }
                else
                {
                    param[5].Value = info.chReserved.ToString();
                }

                

                try
                {
                    int nRowsAffected = 0;
                    // With no connection supplied, the statement runs through the
                    // connection-string overload of SqlHelper.ExecuteNonQuery.
                    if (cn == null)
                    {
                        nRowsAffected = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString,
                                                                 System.Data.CommandType.Text,
                                                                 SQL_VAC_TOKEN_INSERT,
                                                                 param);
                    }
                    else
                    {
                        nRowsAffected = SqlHelper.ExecuteNonQuery(cn,
                                                                  System.Data.CommandType.Text,
                                                                  SQL_VAC_TOKEN_INSERT,
                                                                  param);
                    }

                    // A zero row count from the insert is reported as E_UPDATE_FAILED.
                    if (nRowsAffected <= 0)
                    {
                        nResult = (int)ErrorCode.E_UPDATE_FAILED;//没有任何记录插入到数据库
                    }

                    return nResult;
                }
                catch (Exception ex)
                {
                    // Only ex.Message is logged here, while BatchInsert logs the full exception
                    // text. The error becomes a return code, so callers must check the result.
                    MyLog.Log("Insert data to vac_token error:" + ex.Message);
                    return (int)ErrorCode.E_DB; //插入数据库出错
                }
            }
            #endregion

            #region "------------ Create Token_Distribute---------"
            /// <summary>
            /// 创建分配令牌对象
            /// </summary>
            /// <param name="chSerial"></param>
            /// <param name="iBranchID"></param>
            /// <returns></returns>
            public Token_Distribute CreateToken_Distribute(string chSerial, int iBranchID)
            {
                Token_Distribute dbtoken_Distribute = new Token_Distribute();
                // The engine id 3 and token type 0 are the same values CreateTokenStat writes,
                // keeping the two rows for a serial consistent.
                dbtoken_Distribute.IEngineID = 3;
                dbtoken_Distribute.IBranchID = iBranchID;
                dbtoken_Distribute.ChTokenSN = chSerial;
                dbtoken_Distribute.IBindFlag = 0;
                // Local time in "yyyy-MM-dd HH:mm:ss" format, the same layout the status row uses.
                dbtoken_Distribute.ChDistributeTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                dbtoken_Distribute.ITokenType = 0;
                dbtoken_Distribute.ChStateFlag = "";
                dbtoken_Distribute.ChReserved = "";

                return dbtoken_Distribute;

            }
            #endregion

            #region "------------- Create Token_stat---------------"
            /// <summary>
            /// 创建Token_Stat对象
            /// </summary>
            /// <param name="chSerial"></param>
            /// <param name="isDisable"></param>
            /// <param name="temppassword"></param>
            /// <param name="assigneTo"></param>
            /// <returns></returns>
            public Token_Stat CreateTokenStat(string chSerial, string isDisable, string temppassword, string assigneTo)
            {
                Token_Stat dbStat = new Token_Stat();
                string sTime, sSalt, sStr;
                DateTime now = System.DateTime.Now;
                // One timestamp is shared by the destroyed, disabled, lost, lock and import times
                // so that they match exactly.
                sTime = now.ToString("yyyy-MM-dd HH:mm:ss");
                dbStat.IEngineID = 3;
                dbStat.ChTokenSN = chSerial;
                dbStat.ITokenType = 0;
                dbStat.CDestroyed = "0";
                dbStat.ChDestroyedTime = sTime;

                // When isDisable is "1", CDisabled becomes "0". Any other value, including "0",
                // empty or null, gives CDisabled "1".
                if (isDisable == "1")////是否禁用  0禁用 其它启用
                {
                    dbStat.CDisabled = "0";
                }
                else
                {
                    dbStat.CDisabled = "1";
                }

                dbStat.ChDisabledTime = sTime;
                dbStat.CLost = "0";
                dbStat.ChLostTime = sTime;
                dbStat.CLock = "0";
                dbStat.ChLockTime = sTime;
                // The same salt is appended after each value before hashing. The static password
                // hash therefore comes from "000000" followed by the salt.
                sSalt = "032848";
                sStr = "000000" + sSalt;
                dbStat.ChStaticPwd = MD5Code(sStr);
                // String concatenation treats a null temppassword as empty, so null and "" produce
                // the same hash.
                sStr = temppassword + sSalt;
                dbStat.ChTempPwd = MD5Code(sStr);
                // The temporary password hash is stored, but CTempEnabled starts as "0".
                dbStat.CTempEnabled = "0";
                dbStat.IErrorCounts = 0;
                sStr = "1234567890987654321" + sSalt;
                dbStat.ChServiceCode = MD5Code(sStr);
                // Birth and death times read the clock again, so they can differ slightly from
                // sTime. The death time is five calendar years later, and AddYears moves a Feb 29
                // start to Feb 28.
                dbStat.ChBirthTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                dbStat.ChDeathTime = System.DateTime.Now.AddYears(5).ToString("yyyy-MM-dd HH:mm:ss");
                dbStat.ChImportTime = sTime;
                // This is set to "1" for any non-empty assignTO, whether or not the branch lookup
                // in BatchInsert found a branch.
                if (assigneTo != "")
                {
                    dbStat.ChReserved = "1";
                }
                else
                {
                    dbStat.ChReserved = "0";
                }
                return dbStat;

            }
            #endregion

            #region "--------------- Static Function -------------"
            /// <summary>
            /// MD5算法-JAVA语言
            /// </summary>
            /// <param name="CryptText"></param>
            /// <returns></returns>
            public static string MD5Code(string CryptText)
            {
                // The text is hashed with MD5 using Encoding.Default bytes. That is the system
                // ANSI code page on .NET Framework and UTF-8 on .NET Core, so non-ASCII input can
                // hash differently across platforms.
                System.Security.Cryptography.MD5 md5Hash = new System.Security.Cryptography.MD5CryptoServiceProvider();

                //将输入字符串转换为字节数组并计算哈希数据。
                byte[] data = System.Text.Encoding.Default.GetBytes(CryptText);
                data = md5Hash.ComputeHash(data);

                //创建一个新的 Stringbuilder 来收集字节  并创建字符串
                StringBuilder sBuilder = new StringBuilder();

                //循环遍历哈希数据的每一个字节并格式化为十六进制字符串。
                for (int i = 0; i < data.Length; i++)
                {
                    // Each of the 16 hash bytes becomes two lowercase hex digits, giving 32
                    // characters that are uppercased on return.
                    sBuilder.Append(data[i].ToString("x2"));
                }
                //返回十六进制字符串。
                return sBuilder.ToString().ToUpper();

            }
            #endregion

    }
}
