/*
 * Imports tokens into the vac_token table. For each token stored, it creates a default state row
 * through Token_Stats and, when a branch is given, a distribution row through Token_Distributes.
 * BatchInsert runs this on a single open DB2 connection that it passes to every insert, and builds
 * the dependent records with CreateTokenStat and CreateToken_Distribute. CreateTokenStat stores
 * passwords and the service code as uppercase MD5 hex strings from MD5Code, each computed over the
 * text joined with a fixed salt.
 */
using System;
using System.Text;
using IBM.Data.DB2;
using RALNEZO.Model;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using System.Collections;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;
using System.Security.Cryptography;

namespace RALNEZO.DBDB2
{
    public class Vac_Tokens:IVac_Tokens
    {
        #region CONST

        public const string SQL_VAC_TOKEN_INSERT = @"insert into vac_token(chSerial, chAppName, chDPFlags, chBlob, chAuthMode, chReserved) values(@chSerial, @chAppName, @chDPFlags, @chBlob, @chAuthMode, @chReserved)";

        #endregion CONST

        #region public

        public void BatchInsert(ArrayList tokens, string tempPassword,string isDisable,string assignTO,ref int curWriteSum)
        {
            // A null list returns before curWriteSum is reset, so the caller's value stays as
            // passed in.
            if (null == tokens)
            {
                return;
            }
            Token_Stats objToken_Stats = new Token_Stats();
            Token_Stat tokenStatsInfo = new Token_Stat();

            Branch_Infos branchInfos = new Branch_Infos();
            Token_Distributes objToken_Distributes = new Token_Distributes();

            Token_Distribute tokenDistributeInfo = new Token_Distribute();

            int iBranchId = 0;
            // An empty assignTO leaves iBranchId at 0, so no distribution rows are written. Any
            // other value, null included, is looked up through Branch_Infos.Get.
            if (assignTO != "")
            {
                iBranchId = branchInfos.Get(assignTO);
            }
            curWriteSum = 0;
            try
            {
                using (DB2Connection cn = new DB2Connection(SqlHelper.ConnectionString))
                {
                    cn.Open();
                    string strTokenSn = "";
                    int iErrorflag = -1;

                    foreach (Vac_Token info in tokens)
                    {
                        // The dependent rows use only the first 10 characters of the serial, while
                        // vac_token stores the full value. A serial shorter than 10 characters
                        // throws ArgumentOutOfRangeException, which is logged and rethrown below
                        // and ends the batch.
                        strTokenSn = info.chSerial.Substring(0, 10);
                        iErrorflag = Insert(info, cn);
                        if (iErrorflag == (int)ErrorCode.E_SUCCESS)
                        {
                            // The state and distribution rows are written only after the vac_token
                            // row succeeds. Their own return codes are not checked, so curWriteSum
                            // counts vac_token rows alone.
                            tokenStatsInfo = CreateTokenStat(strTokenSn, isDisable, tempPassword, assignTO);

                            objToken_Stats.Insert(tokenStatsInfo, cn);

                            if (iBranchId > 0)
                            {
                                tokenDistributeInfo = CreateToken_Distribute(strTokenSn, iBranchId);
                                objToken_Distributes.Insert(tokenDistributeInfo, cn);
                            }
                            curWriteSum++;
                        }
                    }
                    cn.Close();
                }
            }
            catch (Exception e)
            {
                MyLog.Log("操作数据库错误：" + e.ToString());                
                // Unlike the per-row catch in Insert, this rethrows, so the caller sees the
                // exception and curWriteSum holds the count reached so far.
                throw;
            }
        }

        /// <summary>
        /// 向vac_token里插入数据
        /// </summary>
        /// <param name="info">待插入的令牌信息</param>
        /// <param name="cn">事务connection，若为null，后执行单语句insert操作</param>
        /// <returns>0：无错误，101：未知错误，102：insert后结果为0</returns>
        public int Insert(Vac_Token info, DB2Connection cn)
        {
            int iError = (int)ErrorCode.E_SUCCESS;
            // Every field except chReserved is read with ToString, so a null in any of them throws
            // NullReferenceException before the try. A null chReserved is stored as an empty
            // string.
            DB2Parameter[] sqlParams = new DB2Parameter[6];
            sqlParams[0] = new DB2Parameter("@chSerial", DB2Type.VarChar, 11);
            sqlParams[0].Value = info.chSerial.ToString();
            sqlParams[1] = new DB2Parameter("@chAppName", DB2Type.VarChar, 13);
            sqlParams[1].Value = info.chAppName.ToString();
            sqlParams[2] = new DB2Parameter("@chDPFlags", DB2Type.VarChar, 3);
            sqlParams[2].Value = info.chDPFlags.ToString();
            sqlParams[3] = new DB2Parameter("@chBlob", DB2Type.VarChar, 255);
            sqlParams[3].Value = info.chBlob.ToString();
            sqlParams[4] = new DB2Parameter("@chAuthMode", DB2Type.VarChar, 3);
            sqlParams[4].Value = info.chAuthMode.ToString();
            sqlParams[5] = new DB2Parameter("@chReserved", DB2Type.VarChar, 10);
            if (null == info.chReserved)
            {
                sqlParams[5].Value = "";
            }
            else
            {
                sqlParams[5].Value = info.chReserved.ToString();
            }

            try
            {
                int iResult = 0;
                if (null == cn)
                {
                    iResult = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_VAC_TOKEN_INSERT, sqlParams);
                }
                else
                {
                    iResult = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_VAC_TOKEN_INSERT, sqlParams);
                }
                // Zero affected rows maps to E_UPDATE_FAILED and an exception maps to E_DB after
                // logging, so BatchInsert skips the row and continues in both cases.
                if (iResult <= 0)
                {
                    iError = (int)ErrorCode.E_UPDATE_FAILED;
                }
                return iError;
            }
            catch (Exception e)
            {
                MyLog.Log("Insert data to vac_token error:" + e.Message);
                return (int)ErrorCode.E_DB;
            }
        }

        #endregion public

        #region private

        /// <summary>
        /// Builds an unbound distribution record for the given serial and branch, with engine ID 3,
        /// type 0, bind flag 0 and empty state and reserved fields.
        /// </summary>
        public Token_Distribute CreateToken_Distribute(string chSerial, int iBranchID)
        {
            Token_Distribute info = new Token_Distribute();
            info.IEngineID = 3;
            info.IBranchID = iBranchID;
            info.ChTokenSN = chSerial;
            info.IBindFlag = 0;
            // This format gives 19 characters, within the 20-character parameter that
            // Token_Distributes.Insert declares for the distribution time.
            info.ChDistributeTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            info.ITokenType = 0;
            info.ChStateFlag = "";
            info.ChReserved = "";

            return info;
        }

        /// <summary>
        /// 创建默认的令牌状态
        /// </summary>
        /// <param name="chSerial"></param>
        /// <returns></returns>
        public Token_Stat CreateTokenStat(string chSerial,string isDisable,string temppassword,string assigneTo)
        {
            // Returns a new state record for the serial, with the destroyed, lost and lock flags
            // cleared and the error count at zero. The disabled flag comes from isDisable, and the
            // password and service code are hashed.
            Token_Stat info = new Token_Stat();
            string strText;
            string strSalt;
            DateTime currentTime = DateTime.Now;
            // strText first holds the current time, shared by the destroyed, disabled, lost and
            // lock timestamps. It is then reused to build each hash input.
            strText = currentTime.ToString("yyyy-MM-dd HH:mm:ss");
            info.IEngineID = 3;
            info.ChTokenSN = chSerial;
            info.ITokenType = 0;
            info.CDestroyed = "0";
            info.ChDestroyedTime = strText;
            if (isDisable == "1")
            {
                info.CDisabled = "0";
            }
            else
            {
                info.CDisabled = "1";
            }
            info.ChDisabledTime = strText;
            info.CLost = "0";
            info.ChLostTime = strText;
            info.CLock = "0";
            info.ChLockTime = strText;
            // The same salt is appended to each of the three hashed values: the static password,
            // the temporary password and the service code.
            strSalt = "032848";
            strText = "000000" + strSalt;
            info.ChStaticPwd =  MD5Code(strText);
            // A null temppassword concatenates as an empty string, so the temporary password hash
            // is then taken over the salt alone.
            strText = temppassword + strSalt;
            info.ChTempPwd =  MD5Code(strText);
            info.CTempEnabled = "0";
            info.IErrorCounts = 0;
             strText = "1234567890987654321" + strSalt;
            info.ChServiceCode =  MD5Code(strText);
            // Birth and death times call DateTime.Now again, so they can differ slightly from
            // currentTime. The death time is five years after the moment of its own call.
            info.ChBirthTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            info.ChDeathTime = DateTime.Now.AddYears(5).ToString("yyyy-MM-dd HH:mm:ss");
            info.ChImportTime = currentTime.ToString("yyyy-MM-dd HH:mm:ss");
            // Any assigneTo other than the empty string, null included, sets ChReserved to "1".
            if ("" != assigneTo)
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
        /// 对字符串进行MD5加密
        /// </summary>
        /// <param name="CryptText">要加密的字符串</param>
        /// <returns></returns>
        public static string MD5Code(string CryptText)
        {
            // Hashes the text's bytes with MD5 and writes each of the 16 hash bytes as two hex
            // digits, giving 32 characters. For example, a byte 0x0A becomes "0a", then "0A" after
            // ToUpper.
            MD5 md5 = new MD5CryptoServiceProvider();
            // Encoding.Default depends on the runtime and machine settings, so text with non-ASCII
            // characters can hash differently where the default encoding differs.
            byte[] a = System.Text.Encoding.Default.GetBytes(CryptText);
            a = md5.ComputeHash(a);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (byte b in a)
            {
                sb.AppendFormat("{0:x2}", b);
            }
            return sb.ToString().ToUpper();
        }

        #endregion

    }
}
