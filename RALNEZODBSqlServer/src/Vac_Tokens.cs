/*
 * Imports token records into vac_token and, for each one, creates the matching token_stat row and,
 * when a branch is given, a token_distribute row. BatchInsert resolves the branch name once. For
 * each token it inserts the vac_token row through Insert and, only when that succeeds, builds a
 * Token_Stat with CreateTokenStat and a Token_Distribute with CreateToken_Distribute, writing them
 * on the same open connection. The stored password and service codes come from MD5Code applied to
 * text with a fixed salt appended. The work runs without a transaction, so rows written before a
 * failure stay in place.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.Model;
using System.Data.SqlClient;
using System.Security.Cryptography;
using RALNEZO.CommLib;



namespace RALNEZO.DBSqlServer
{
    /// <summary>
    /// Each batch creates its own Token_Stats, Branch_Infos and Token_Distributes instances to
    /// write the dependent rows.
    /// </summary>
    public class Vac_Tokens : RALNEZO.DBInterface.IVac_Tokens
    {
        /// <summary>
        /// SQL 新增vac_token
        /// </summary>
        public const string SQL_VAC_TOKEN_INSERT = "insert into vac_token(chSerial, chAppName, chDPFlags, chBlob, chAuthMode, chReserved)" +
        " values(@chSerial, @chAppName, @chDPFlags, @chBlob, @chAuthMode, @chReserved)";

        /// <summary>
        /// 批量导入
        /// </summary>
        /// <param name="tokens">要导入的vac_token列表</param>
        /// <param name="tempPassword">临时密码</param>
        /// <param name="isDisable">初始化是否禁用</param>
        /// <param name="assignTO">分配的专户，如果不分配，则为空</param>
        /// <param name="curWriteSum"></param>
        public void BatchInsert(ArrayList tokens, string tempPassword, string isDisable, string assignTO, ref int curWriteSum)
        {
            // A null list returns before curWriteSum is reset, so in that case the caller's value
            // is left as it was.
            if (tokens == null)
            {
                return;
            }

            Token_Stats tokenStats = new Token_Stats();
            Token_Stat tokenStat = new RALNEZO.Model.Token_Stat();
            Branch_Infos branchInfos = new Branch_Infos();
            Token_Distributes tokenDistributes = new Token_Distributes();
            RALNEZO.Model.Token_Distribute tokenDistribute = new RALNEZO.Model.Token_Distribute();

            // 进行分配操作时，查询出对应的branchId
            int branchId = 0;
            // The branch lookup runs only for a non-empty assignTO, and branchId stays 0
            // otherwise. Only a value above 0 causes distribution rows to be written below.
            if (assignTO != "")
            {
                branchId = branchInfos.Get(assignTO);
            }

            curWriteSum = 0;
            try
            {
                using (SqlConnection cn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();

                    string serial = "";
                    int iDBInsert = -1;
                    //将所有批入的元素加入数据库
                    foreach (Vac_Token vac_token in tokens)
                    {
                        // token_stat and token_distribute rows use the first 10 characters of
                        // chSerial, while vac_token stores the whole value. For example,
                        // ABCDEFGHIJK goes into vac_token as it is and into the other two tables
                        // as ABCDEFGHIJ. A serial shorter than 10 characters throws
                        // ArgumentOutOfRangeException, which ends the batch through the catch
                        // below.
                        serial = vac_token.chSerial.Substring(0, 10);
                        iDBInsert = Insert(vac_token, cn);

                        // Dependent rows are written only after the vac_token row succeeds. Their
                        // own result codes are not checked, so curWriteSum counts vac_token rows
                        // alone.
                        if (iDBInsert == (int)ErrorCode.E_SUCCESS)
                        {
                            //将token_state的值加入数据库
                            tokenStat = CreateTokenStat(serial, isDisable, tempPassword, assignTO);
                            tokenStats.Insert(tokenStat, cn);

                            //导入后分配token到私有私钥列表
                            if (branchId > 0)
                            {
                                tokenDistribute = CreateToken_Distribute(serial, branchId);
                                tokenDistributes.Insert(tokenDistribute, cn);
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
                // Unlike the other batch imports, this one rethrows after logging, so the caller
                // sees the failure, and rows inserted before it remain.
                throw;
            }
        }

        /// <summary>
        /// 添加一个vac_token
        /// </summary>
        /// <param name="info"></param>
        /// <param name="cn"></param>
        /// <returns></returns>
        public int Insert(Vac_Token info, SqlConnection cn)
        {
            int result = (int)ErrorCode.E_SUCCESS;
            SqlParameter[] parameters = new SqlParameter[6];
            parameters[0] = new SqlParameter("@chSerial", SqlDbType.VarChar, 11);
            parameters[0].Value = info.chSerial.ToString();
            parameters[1] = new SqlParameter("@chAppName", SqlDbType.VarChar, 13);
            parameters[1].Value = info.chAppName.ToString();
            parameters[2] = new SqlParameter("@chDPFlags", SqlDbType.VarChar, 3);
            parameters[2].Value = info.chDPFlags.ToString();
            parameters[3] = new SqlParameter("@chBlob", SqlDbType.VarChar, 255);
            parameters[3].Value = info.chBlob.ToString();
            parameters[4] = new SqlParameter("@chAuthMode", SqlDbType.VarChar, 3);
            parameters[4].Value = info.chAuthMode.ToString();
            parameters[5] = new SqlParameter("@chReserved", SqlDbType.VarChar, 10);
            // A null chReserved is stored as an empty string. The other fields are converted with
            // ToString and must be non-null.
            if (info.chReserved == null)
            {
                parameters[5].Value = "";
            }
            else
            {
                parameters[5].Value = info.chReserved.ToString();
            }
            try
            {
                int tmpCount = 0; //检查影响的行数是否正确。如果不是，说明数据插入失败。
                if (cn == null)
                {
                    tmpCount = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_VAC_TOKEN_INSERT, parameters);
                }
                else
                {
                    tmpCount = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_VAC_TOKEN_INSERT, parameters);
                }
                // A count of zero or less is reported as E_UPDATE_FAILED, and BatchInsert then
                // skips the dependent rows for that token.
                if (tmpCount <= 0)
                {
                    result = (int)ErrorCode.E_UPDATE_FAILED;
                }
                return result;
            }
            catch (Exception e)
            {
                // Database errors are logged and returned as E_DB, so BatchInsert moves on to the
                // next token.
                MyLog.Log("Insert data to vac_token error:" + e.Message);
                return (int)ErrorCode.E_DB;
            }
        }




        /// <summary>
        /// 创建一个令牌的分配信息
        /// </summary>
        /// <param name="chSerial">令牌证书</param>
        /// <param name="iBranchID">专户ID</param>
        /// <returns></returns>
        public Token_Distribute CreateToken_Distribute(string chSerial, int iBranchID)
        {
            Token_Distribute token_distribute = new Token_Distribute();

            // Engine ID 3 is the same value CreateTokenStat assigns, so a token's distribution and
            // state rows carry the same engine ID.
            token_distribute.IEngineID = 3;        //版本ID默认为3
            token_distribute.IBranchID = iBranchID;
            token_distribute.ChTokenSN = chSerial;
            token_distribute.IBindFlag = 0;
            // The distribution time is local time stored as text in yyyy-MM-dd HH:mm:ss form.
            token_distribute.ChDistributeTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            token_distribute.ITokenType = 0;
            token_distribute.ChStateFlag = "";
            token_distribute.ChReserved = "";

            return token_distribute;
        }


        /// <summary>
        /// 创建要插入到token_state中新令牌信息
        /// </summary>
        /// <param name="chSerial">令牌证书</param>
        /// <param name="isDisable">初始化是否禁用</param>
        /// <param name="temppassword">临时密码</param>
        /// <param name="assigneTo">分配好的专户，如果不分配，则为空</param>
        /// <returns></returns>
        public Token_Stat CreateTokenStat(string chSerial, string isDisable, string temppassword, string assigneTo)
        {
            Token_Stat token_Stat = new Token_Stat();
            string nowTime, salt, StaticPassword, TempPassword;

            System.DateTime currentTime = System.DateTime.Now;
            nowTime = currentTime.ToString("yyyy-MM-dd HH:mm:ss");

            token_Stat.IEngineID = 3;
            token_Stat.ChTokenSN = chSerial;
            token_Stat.ITokenType = 0;

            token_Stat.CDestroyed = "0";
            token_Stat.ChDestroyedTime = nowTime;

            // isDisable 为1，启用
            if (isDisable == "1")
            {
                // Only the exact string "1" enables the token with CDisabled "0". The values "0",
                // an empty string, null or anything else leave it disabled with CDisabled "1".
                token_Stat.CDisabled = "0";
            }
            else
            {
                // isDisable 为0，禁用
                token_Stat.CDisabled = "1";
            }
            // Every state time field is set to the import time, even though the matching flags are
            // "0".
            token_Stat.ChDisabledTime = nowTime;

            token_Stat.CLost = "0";
            token_Stat.ChLostTime = nowTime;
            token_Stat.CLock = "0";
            token_Stat.ChLockTime = nowTime;

            // The same salt is appended before every hash below, so each stored code is
            // MD5Code(plain text + salt).
            salt = "032848";

            // The static password and the service code start from fixed text, so they hash to the
            // same value for every imported token; only the temporary code depends on
            // tempPassword.
            StaticPassword = "000000" + salt;
            token_Stat.ChStaticPwd = MD5Code(StaticPassword);
            TempPassword = temppassword + salt;
            token_Stat.ChTempPwd = MD5Code(TempPassword);

            // The temporary password starts inactive and the error counter starts at zero.
            token_Stat.CTempEnabled = "0";
            token_Stat.IErrorCounts = 0;

            string stServicePass = "1234567890987654321";
            string ServicePass = stServicePass + salt;
            token_Stat.ChServiceCode = MD5Code(ServicePass);

            // Birth and death times come from separate DateTime.Now calls rather than from
            // currentTime. The death time is five years after the birth time, at the same clock
            // time.
            token_Stat.ChBirthTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            token_Stat.ChDeathTime = System.DateTime.Now.AddYears(5).ToString("yyyy-MM-dd HH:mm:ss");
            token_Stat.ChImportTime = nowTime;

            // 如果分配名称为空，说明没有进行分配操作
            if (assigneTo != "")
            {
                // The marker depends only on whether a branch name was given, not on whether
                // BatchInsert found a branch. A name whose lookup gives 0 still produces "1" but
                // writes no distribution row.
                token_Stat.ChReserved = "1";        //设置第1个预留位为1
            }
            else
            {
                token_Stat.ChReserved = "0";        //设置第1个预留位为0
            }

            return token_Stat;
        }

        /// <summary>
        /// MD5处理
        /// </summary>
        /// <param name="CryptText"></param>
        /// <returns></returns>
        public static string MD5Code(string CryptText)   //MD5函数，用来生成哈希密码
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            // Encoding.Default is the system's default encoding, so text outside ASCII can produce
            // different bytes, and therefore different hashes, under different system settings.
            byte[] hash = System.Text.Encoding.Default.GetBytes(CryptText);
            hash = md5.ComputeHash(hash);

            System.Text.StringBuilder reStr = new System.Text.StringBuilder(); //可变长字符串类
            // Each of the 16 hash bytes becomes two lowercase hex digits, and the result is then
            // upper-cased. For example, byte 0x0A gives "0a" and then "0A", and the whole result
            // is a 32-character string.
            foreach (byte b in hash) reStr.AppendFormat("{0:x2}", b);
            return reStr.ToString().ToUpper();
        }

    }
}
