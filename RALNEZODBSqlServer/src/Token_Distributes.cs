/*
 * Writes and reads rows of the token_distribute table, mapping them to and from Token_Distribute
 * objects through SqlHelper. BatchInsert opens one connection and passes it to Insert for each
 * list element. Insert copies all eight fields from the object without checking for an existing
 * row and reports the outcome as an ErrorCode value; Vac_Tokens.BatchInsert also calls it with its
 * own open connection. Get looks up a row by engine ID, token serial and branch ID and fills it
 * through the static CommonGet. Failures are logged with MyLog; Insert turns them into codes,
 * while Get and CommonGet rethrow.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.Model;
using System.Data.SqlClient;
using RALNEZO.CommLib;


namespace RALNEZO.DBSqlServer
{
    /// <summary>
    /// No lookup precedes an insert here, so a repeated row is written again unless the database
    /// rejects it.
    /// </summary>
    public class Token_Distributes : RALNEZO.DBInterface.IToken_Distributes
    {
        /// <summary>
        /// SQL 新增token_distribute
        /// </summary>
        protected const string SQL_TOKEN_DISTRIBUTE_INSERT = "insert into token_distribute(iEngineID, chTokenSN, iBranchID, iBindFlag, chDistributeTime, iTokenType, chStateFlag, chReserved)"
                                  + " values(@iEngineID, @chTokenSN, @iBranchID, @iBindFlag, @chDistributeTime, @iTokenType, @chStateFlag, @chReserved)";

        /// <summary>
        /// SQL 按主键（iEngineID, chTokenSN, iBranchID）获取
        /// </summary>
        protected const string SQL_TOKEN_DISTRIBUTE_GET_BY_PK = "select * from token_distribute where iEngineID=@iEngineID and chTokenSN=@chTokenSN and iBranchID=@iBranchID";

        public void BatchInsert(ArrayList token_Distributes, ref int curWriteSum)
        {
            // The count is reset before the null check, so a null list reports zero.
            curWriteSum = 0;
            if (token_Distributes == null)
            {
                return;
            }

            try
            {
                // A single connection is shared by every insert in the batch, and the using block
                // disposes it even if the loop throws.
                using (SqlConnection cn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();
                    int iResult;
                    // Each element is cast to Token_Distribute. An element of another type throws
                    // InvalidCastException, which stops the batch and is logged below.
                    foreach (RALNEZO.Model.Token_Distribute token_Distribute in token_Distributes)
                    {
                        iResult = Insert(token_Distribute, cn);
                        // Only E_SUCCESS is counted. Failed rows are skipped and the loop moves
                        // on, so curWriteSum can be smaller than the list length.
                        if (iResult == (int)ErrorCode.E_SUCCESS)
                        {
                            curWriteSum++;
                        }
                    }
                    cn.Close();
                }
            }
            catch (Exception exp)
            {
                // Exceptions are logged and swallowed, so the caller sees them only as a lower
                // curWriteSum.
                MyLog.Log("Insert data to token_distribute error:" + exp.Message);
            }
        }

        /// <summary>
        /// 添加一个token_distribute
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public int Insert(Token_Distribute info)
        {
            return Insert(info, null);
        }

        /// <summary>
        /// 添加一个token_distribute
        /// 数据库操作，用于提供带有连接参数的操作
        /// </summary>
        /// <param name="info">令牌分配信息</param>
        /// <param name="cn">数据库链接</param>
        /// <returns></returns>
        public int Insert(Token_Distribute info, SqlConnection cn)
        {
            int result = (int)ErrorCode.E_SUCCESS;

            // All eight parameters are taken from info in the column order of
            // SQL_TOKEN_DISTRIBUTE_INSERT, and string fields are sent as NVarChar.
            SqlParameter[] parameters = new SqlParameter[8];

            parameters[0] = new SqlParameter("@iEngineID", SqlDbType.Int);
            parameters[0].Value = info.IEngineID;
            parameters[1] = new SqlParameter("@chTokenSN", SqlDbType.NVarChar, 20);
            parameters[1].Value = info.ChTokenSN;
            parameters[2] = new SqlParameter("@iBranchID", SqlDbType.Int);
            parameters[2].Value = info.IBranchID;

            parameters[3] = new SqlParameter("@iBindFlag", SqlDbType.Int);
            parameters[3].Value = info.IBindFlag;
            parameters[4] = new SqlParameter("@chDistributeTime", SqlDbType.NVarChar, 20);
            parameters[4].Value = info.ChDistributeTime;
            parameters[5] = new SqlParameter("@iTokenType", SqlDbType.Int);
            parameters[5].Value = info.ITokenType;
            parameters[6] = new SqlParameter("@chStateFlag", SqlDbType.NVarChar, 20);
            parameters[6].Value = info.ChStateFlag;
            parameters[7] = new SqlParameter("@chReserved", SqlDbType.NVarChar, 256);
            parameters[7].Value = info.ChReserved;

            try
            {
                int tmpCount = 0; //检查影响的行数是否正确。如果不是，说明数据插入失败。
                // A null cn runs the statement on a new connection from the connection string;
                // otherwise the caller's connection is used as it is.
                if (cn == null)
                {
                    tmpCount = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DISTRIBUTE_INSERT, parameters);
                }
                else
                {
                    tmpCount = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_DISTRIBUTE_INSERT, parameters);
                }
                // Fewer than one affected row is reported as E_UPDATE_FAILED.
                if (tmpCount <= 0)
                {
                    result = (int)ErrorCode.E_UPDATE_FAILED;
                }
                return result;
            }
            catch (Exception e)
            {
                // Database errors, such as a rejected duplicate, are logged and returned as E_DB,
                // so one bad row does not stop BatchInsert.
                MyLog.Log("Insert data to token_distribute error:" + e.Message);
                return (int)ErrorCode.E_DB;
            }
        }

        /// <summary>
        /// 按主键(iEngineID, chTokenSN, iBranchID) 获取
        /// </summary>
        /// <param name="iEngineID"></param>
        /// <param name="chTokenSN"></param>
        /// <param name="iBranchID"></param>
        /// <returns></returns>
        public Token_Distribute Get(int iEngineID, string chTokenSN, int iBranchID)
        {
            SqlParameter[] parameters = new SqlParameter[3];

            parameters[0] = new SqlParameter("@iEngineID", SqlDbType.Int);
            parameters[0].Value = iEngineID;
            parameters[1] = new SqlParameter("@chTokenSN", SqlDbType.NVarChar, 20);
            parameters[1].Value = chTokenSN;
            parameters[2] = new SqlParameter("@iBranchID", SqlDbType.Int);
            parameters[2].Value = iBranchID;

            Token_Distribute instance = null;
            try
            {
                // Only the first matching row is read, and no match returns null.
                using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DISTRIBUTE_GET_BY_PK, parameters))
                {
                    if (reader.Read())
                    {
                        instance = new Token_Distribute();
                        CommonGet(instance, reader);
                    }
                    reader.Close();
                }
            }
            catch (Exception exp)
            {
                MyLog.Log("Get dc_token by serialNumber error:" + exp.Message);
                // The error is logged here and then rethrown to the caller.
                throw exp;
            }
            return instance;
        }

        /// <summary>
        /// 读取数据库中的值
        /// </summary>
        /// <param name="info"></param>
        /// <param name="reader"></param>
        public static void CommonGet(Token_Distribute info, SqlDataReader reader)
        {
            // If either argument is null, the method does nothing and leaves info unchanged.
            if (info == null || reader == null)
            {
                return;
            }

            try
            {
                // Integer columns are converted from their ToString text. A NULL value yields an
                // empty string, which Convert.ToInt32 rejects with FormatException; that error is
                // logged and rethrown with its stack intact.
                info.IEngineID = Convert.ToInt32(reader["iEngineID"].ToString());
                info.ChTokenSN = reader["chTokenSN"].ToString();
                info.IBranchID = Convert.ToInt32(reader["iBranchID"].ToString());

                info.IBindFlag = Convert.ToInt32(reader["iBindFlag"].ToString());
                info.ChDistributeTime = reader["chDistributeTime"].ToString();
                info.ITokenType = Convert.ToInt32(reader["iTokenType"].ToString());
                info.ChStateFlag = reader["chStateFlag"].ToString();
                info.ChReserved = reader["chReserved"].ToString();
            }
            catch (Exception exp)
            {
                MyLog.Log("Token_Distribute CommonGet error:" + exp.Message);
                throw;
            }
        }
    }
}
