/*
 * Stores and reads rows of the token_distribute MySQL table through the SqlHelper helpers, mapping
 * each row to and from a Token_Distribute object. BatchInsert opens one connection and passes it
 * to Insert for every item, counting the rows that succeed. Insert reports results as ErrorCode
 * values and logs exceptions instead of throwing them. Get looks up a single row by its three key
 * columns and relies on CommonGet to copy the columns into a new object, while read errors are
 * logged and thrown on to the caller.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using RALNEZO.Database.DBData;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.DBInterface;
using RALNEZO.Model;
using MySql.Data.MySqlClient;
using RALNEZO.CommLib;

namespace RALNEZO.DBMysql
{
    /// <summary>
    /// Token_Distributes 数据存储操作类。
    /// </summary>
    public class Token_Distributes : IToken_Distributes
    {
        /// <summary>
        /// The ?-prefixed placeholders are MySQL Connector named parameters, and Insert binds eight
        /// parameters under exactly these names.
        /// </summary>
        protected const string SQL_TOKEN_DISTRIBUTE_INSERT = "insert into token_distribute(iEngineID, chTokenSN, iBranchID, iBindFlag, chDistributeTime, iTokenType, chStateFlag, chReserved) values(?iEngineID, ?chTokenSN, ?iBranchID, ?iBindFlag, ?chDistributeTime, ?iTokenType, ?chStateFlag, ?chReserved)";
        /// <summary>
        /// The three columns form the lookup key, and Get uses only the first row returned.
        /// </summary>
        protected const string SQL_TOKEN_DISTRIBUTE_GET_BY_PK = "select * from token_distribute where iEngineID=?iEngineID and chTokenSN=?chTokenSN and iBranchID=?iBranchID";

        /// <summary>
        /// 批量插入Token_Distribute
        /// </summary>
        public void BatchInsert(ArrayList token_Distributes, ref int curWriteSum)
        {
            // The count is reset first, so a null list or a connection that fails to open leaves
            // the caller with 0.
            curWriteSum = 0;
            if (token_Distributes == null)
            {
                return;
            }

            try
            {
                // One connection serves every row of the batch, so the connection is opened once
                // rather than once per insert.
                using (MySqlConnection connection = new MySqlConnection(SqlHelper.ConnectionString))
                {
                    connection.Open();
                    int iRet = 0;
                    foreach (Token_Distribute token_Distribute in token_Distributes)
                    {
                        // Insert catches its own database errors and returns a code, so one
                        // failing row does not stop the loop; only E_SUCCESS adds to the count.
                        // For example, if two of five rows fail, curWriteSum ends at 3.
                        iRet = this.Insert(token_Distribute, connection);
                        if (iRet == (int)ErrorCode.E_SUCCESS)
                        {
                            curWriteSum++;
                        }
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                // An exception that reaches here, such as a failed open or a list item that is not
                // a Token_Distribute, stops the remaining rows, and curWriteSum keeps the rows
                // written so far.
                MyLog.Log("Insert data to token_distribute error:" + ex.Message);
            }
        }

        /// <summary>
        /// 插入令牌分发信息
        /// </summary>
        public int Insert(Token_Distribute info)
        {
            // Passing null makes the other overload run the statement through the connection
            // string rather than a shared connection.
            return Insert(info, null);
        }

        /// <summary>
        /// 插入令牌分发信息
        /// </summary>
        public int Insert(Token_Distribute info, MySqlConnection cn)
        {
            int iReturn = (int)ErrorCode.E_SUCCESS;

            // The sizes 20 and 256 given for the VarChar parameters are the declared parameter
            // lengths.
            MySqlParameter[] para = new MySqlParameter[8];

            para[0] = new MySqlParameter("?iEngineID", MySqlDbType.Int32);
            para[0].Value = info.IEngineID;

            para[1] = new MySqlParameter("?chTokenSN", MySqlDbType.VarChar, 20);
            para[1].Value = info.ChTokenSN;

            para[2] = new MySqlParameter("?iBranchID", MySqlDbType.Int32);
            para[2].Value = info.IBranchID;

            para[3] = new MySqlParameter("?iBindFlag", MySqlDbType.Int32);
            para[3].Value = info.IBindFlag;

            para[4] = new MySqlParameter("?chDistributeTime", MySqlDbType.VarChar, 20);
            para[4].Value = info.ChDistributeTime;

            para[5] = new MySqlParameter("?iTokenType", MySqlDbType.Int32);
            para[5].Value = info.ITokenType;

            para[6] = new MySqlParameter("?chStateFlag", MySqlDbType.VarChar, 20);
            para[6].Value = info.ChStateFlag;

            para[7] = new MySqlParameter("?chReserved", MySqlDbType.VarChar, 256);
            para[7].Value = info.ChReserved;

            try
            {

                int iRet = 0;
                // With no connection supplied, SqlHelper is given the connection string; otherwise
                // the caller's open connection is used and stays open.
                if (cn == null)
                {
                    iRet = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DISTRIBUTE_INSERT, para);
                }
                else
                {
                    iRet = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_DISTRIBUTE_INSERT, para);
                }
                // A statement that runs but affects no rows (iRet 0) is reported as
                // E_UPDATE_FAILED rather than success.
                if (iRet <= 0)
                {
                    iReturn = (int)ErrorCode.E_UPDATE_FAILED;
                }

                return iReturn;
            }
            catch (Exception ex)
            {
                // Exceptions become the E_DB code, so callers of Insert see a return value and
                // never the exception.
                MyLog.Log("Insert data to token_distribute error:" + ex.Message);
                return (int)ErrorCode.E_DB;
            }

        }

        public Token_Distribute Get(int iEngineID, string chTokenSN, int iBranchID)
        {
            MySqlParameter[] para = new MySqlParameter[3];

            para[0] = new MySqlParameter("?iEngineID", MySqlDbType.Int32);
            para[0].Value = iEngineID;

            para[1] = new MySqlParameter("?chTokenSN", MySqlDbType.VarChar, 20);
            para[1].Value = chTokenSN;

            para[2] = new MySqlParameter("?iBranchID", MySqlDbType.Int32);
            para[2].Value = iBranchID;

            // Stays null when no row matches the key, so callers must check for null.
            Token_Distribute token_Distribute = null;
            try
            {
                using (MySqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DISTRIBUTE_GET_BY_PK, para))
                {
                    if (reader.Read())
                    {
                        token_Distribute = new Token_Distribute();
                        CommonGet(token_Distribute, reader);
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log("Get dc_token by serialNumber error:" + ex.Message);
                // Unlike Insert, lookup errors are logged and then passed on to the caller.
                throw ex;
            }
            return token_Distribute;
        }

        public static void CommonGet(Token_Distribute info, MySqlDataReader reader)
        {
            // With a null object or reader the method returns without changing anything.
            if (info == null || reader == null)
            {
                return;
            }
            try
            {

                // If a column is missing or will not convert, the error is logged and thrown on to Get.
                info.IEngineID = Convert.ToInt32(reader["iEngineID"].ToString());

                info.ChTokenSN = reader["chTokenSN"].ToString();


                info.IBranchID = Convert.ToInt32(reader["iBranchID"].ToString());

                info.IBindFlag = Convert.ToInt32(reader["iBindFlag"].ToString());

                info.ChDistributeTime = reader["chDistributeTime"].ToString();

                info.ITokenType = Convert.ToInt32(reader["iTokenType"].ToString());

                info.ChStateFlag = reader["chStateFlag"].ToString();

                info.ChReserved = reader["chReserved"].ToString();
            }
            catch (Exception ex)
            {
                MyLog.Log("Token_Distribute CommonGet error:" + ex.Message);
                throw;
            }
        }
    }
}
