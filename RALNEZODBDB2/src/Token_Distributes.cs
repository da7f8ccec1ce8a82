/*
 * Writes and reads rows of the token_distribute table. Each row pairs an engine ID, token serial
 * and branch ID with a bind flag, distribution time, token type and state. BatchInsert opens one
 * DB2 connection and passes each list item to Insert, counting successes in curWriteSum. Insert
 * can also run alone on its own connection when given null. Get fetches a row by the three key
 * columns and hands the reader to the static CommonGet, which converts the columns into a
 * Token_Distribute.
 */
using System;
using IBM.Data.DB2;
using RALNEZO.Model;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using System.Collections;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;

namespace RALNEZO.DBDB2
{
    public class Token_Distributes : IToken_Distributes
    {
        #region const

        protected const string SQL_TOKEN_DISTRIBUTE_INSERT = @"insert into token_distribute(iEngineID, chTokenSN, iBranchID, iBindFlag, chDistributeTime, iTokenType, chStateFlag, chReserved) values(@iEngineID, @chTokenSN, @iBranchID, @iBindFlag, @chDistributeTime, @iTokenType, @chStateFlag, @chReserved)";
        /// <summary>
        /// All three key columns are matched, and Get uses only the first row this returns.
        /// </summary>
        protected const string SQL_TOKEN_DISTRIBUTE_GET_BY_PK = @"select * from token_distribute where iEngineID=@iEngineID and chTokenSN=@chTokenSN and iBranchID=@iBranchID";

        #endregion

        #region public

        /// <summary>
        /// 在数据库中建立对应关系
        /// </summary>
        public void BatchInsert(ArrayList token_Distributes, ref int curWriteSum)
        {
            // Reset first, so a null list reports zero. If the connection fails partway, the value
            // keeps the count of rows written before the failure.
            curWriteSum = 0;
            if (null == token_Distributes)
            {
                return;
            }
            try
            {
                using (DB2Connection cn = new DB2Connection(SqlHelper.ConnectionString))
                {
                    cn.Open();
                    // Every item must be a Token_Distribute. Any other type makes the foreach cast
                    // throw InvalidCastException, which ends the batch in the catch below.
                    foreach (Token_Distribute info in token_Distributes)
                    {
                        // Insert catches its own database errors and returns a code, so one failed
                        // row does not stop the loop and only successful rows are counted.
                        int iFlag = Insert(info, cn);
                        if (iFlag == (int)ErrorCode.E_SUCCESS)
                        {
                            curWriteSum = curWriteSum + 1;
                        }
                    }
                    cn.Close();
                }
            }
            catch (Exception e)
            {
                MyLog.Log("Insert data to token_distribute error:" + e.Message);
            }
        }

        /// <summary>
        /// Passing null makes Insert execute against SqlHelper.ConnectionString instead of a
        /// caller-owned connection.
        /// </summary>
        public int Insert(Token_Distribute info)
        {
            return Insert(info, null);
        }

        /// <summary>
        /// 向token_distribute里插入数据
        /// </summary>
        /// <param name="info">待插入的令牌信息</param>
        /// <param name="cn">事务connection，若为null，后执行单语句insert操作</param>
        /// <returns>0：无错误，101：未知错误，102：insert后结果为0</returns>
        public int Insert(Token_Distribute info, DB2Connection cn)
        {
            int iError = (int)ErrorCode.E_SUCCESS;
            // info is dereferenced here, outside the try, so a null info throws
            // NullReferenceException to the caller instead of returning a code.
            DB2Parameter[] sqlParams = new DB2Parameter[8];
            sqlParams[0] = new DB2Parameter("@iEngineID", DB2Type.BigInt);
            sqlParams[0].Value = info.IEngineID;

            sqlParams[1] = new DB2Parameter("@chTokenSN", DB2Type.VarChar, 20);
            sqlParams[1].Value = info.ChTokenSN;

            sqlParams[2] = new DB2Parameter("@iBranchID", DB2Type.BigInt);
            sqlParams[2].Value = info.IBranchID;

            sqlParams[3] = new DB2Parameter("@iBindFlag", DB2Type.BigInt);
            sqlParams[3].Value = info.IBindFlag;

            sqlParams[4] = new DB2Parameter("@chDistributeTime", DB2Type.VarChar, 20);
            sqlParams[4].Value =info.ChDistributeTime;

            sqlParams[5] = new DB2Parameter("@iTokenType", DB2Type.Integer);
            sqlParams[5].Value = info.ITokenType;

            sqlParams[6] = new DB2Parameter("@chStateFlag", DB2Type.VarChar, 20);
            sqlParams[6].Value = info.ChStateFlag;

            sqlParams[7] = new DB2Parameter("@chReserved", DB2Type.VarChar, 256);
            sqlParams[7].Value = info.ChReserved;
            
            try
            {
                int iResult = 0;
                // With a shared connection the caller owns it and must open and close it;
                // BatchInsert and Vac_Tokens.BatchInsert both do this around their loops.
                if (null == cn)
                {
                    iResult = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DISTRIBUTE_INSERT, sqlParams);

                }
                else
                {
                    iResult = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_DISTRIBUTE_INSERT, sqlParams);
                }
                // A single-row insert that reports zero affected rows is treated as
                // E_UPDATE_FAILED; an exception instead gives E_DB after logging.
                if (iResult <= 0)
                {
                    iError = (int)ErrorCode.E_UPDATE_FAILED;
                }
                return iError;
            }
            catch (Exception e)
            {
                MyLog.Log("Insert data to token_distribute error:" + e.Message);
                return (int)ErrorCode.E_DB;
            }
        }

        public Token_Distribute Get(int iEngineID, string chTokenSN, int iBranchID)
        {
            DB2Parameter[] sqlParams = new DB2Parameter[3];
            sqlParams[0] = new DB2Parameter("@iEngineID", DB2Type.BigInt);
            sqlParams[0].Value = iEngineID;

            sqlParams[1] = new DB2Parameter("@chTokenSN", DB2Type.VarChar, 20);
            sqlParams[1].Value = chTokenSN;

            sqlParams[2] = new DB2Parameter("@iBranchID", DB2Type.BigInt);
            sqlParams[2].Value = iBranchID;

            Token_Distribute tokenDistributeInfo = null;

            try
            {
                // The using block disposes the reader even when CommonGet throws.
                using (DB2DataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DISTRIBUTE_GET_BY_PK, sqlParams))
                {
                    // Only the first row is read; if no row matches, tokenDistributeInfo stays
                    // null and null is returned.
                    if (reader.Read())
                    {
                        tokenDistributeInfo = new Token_Distribute();
                        CommonGet(tokenDistributeInfo, reader);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                MyLog.Log("Get dc_token by serialNumber error:" + e.Message);
                throw e;
            }
            return tokenDistributeInfo;
        }

        /// <summary>
        /// Fills info from the reader's current row, and does nothing if info or reader is null.
        /// Numeric columns go through ToString before Convert.ToInt32. A DBNull value therefore
        /// becomes an empty string and raises FormatException, which is logged and rethrown.
        /// </summary>
        public static void CommonGet(Token_Distribute info, DB2DataReader reader)
        {
            if (null == info || null == reader)
            {
                return;
            }
            try
            {
                info.IEngineID = Convert.ToInt32(reader["iEngineID"].ToString());
                info.ChTokenSN = reader["chTokenSN"].ToString();
                info.IBranchID = Convert.ToInt32(reader["iBranchID"].ToString());
                info.IBindFlag = Convert.ToInt32(reader["iBindFlag"].ToString());
                info.ChDistributeTime = reader["chDistributeTime"].ToString();
                info.ITokenType = Convert.ToInt32(reader["iTokenType"].ToString());
                info.ChStateFlag = reader["chStateFlag"].ToString();
                info.ChReserved = reader["chReserved"].ToString();
            }
            catch (Exception e)
            {
                MyLog.Log("Token_Distribute CommonGet error:" + e.Message);
                throw;
            }
        }
        #endregion
    }
}
