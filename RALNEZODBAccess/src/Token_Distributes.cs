/*
 * Writes and reads rows of the token_distribute table over OleDb, each row tying a token serial
 * number to a branch. BatchInsert opens one connection and passes it to Insert for every row.
 * Called without a connection, Insert lets SqlHelper open one from the connection string. Get
 * looks a row up by engine ID, token serial and branch ID and maps it through CommonGet. Insert
 * logs database errors and returns them as codes, BatchInsert logs and swallows exceptions, and
 * Get and CommonGet log and rethrow.
 */
using System;
using System.Data;
using System.Data.OleDb;
using RALNEZO.DBInterface;
using RALNEZO.Model;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.CommLib;

namespace RALNEZO.DBAccess
{
    /// <summary>
    /// Summary description for Token_Distributes.
    /// </summary>
    public class Token_Distributes : IToken_Distributes
    {
        /// <summary>
        /// Holds no state; every method works only from its arguments and
        /// SqlHelper.ConnectionString.
        /// </summary>
        public Token_Distributes()
        {
            
        }

        #region public functions

        #region Batch Insert

        /// <summary>
        /// Inserts each element of the list and sets curWriteSum to the number of rows whose insert
        /// returned E_SUCCESS. curWriteSum is reset before the null check, so a null list yields 0.
        /// </summary>
        public void BatchInsert(System.Collections.ArrayList token_Distributes, ref int curWriteSum)
        {
            //初始化
            curWriteSum = 0;
            if (token_Distributes == null)
            {
                return;
            }
            try
            {
                // One connection serves every insert in the batch and is disposed by the using
                // block even when the loop ends early.
                using (OleDbConnection cn = new OleDbConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();
                    int nCode;
                    foreach (Token_Distribute _info in token_Distributes)
                    {
                        // Insert catches database errors itself, so a failed row only leaves
                        // curWriteSum lower and the loop goes on.
                        nCode = this.Insert(_info, cn);
                        if (nCode == (int)ErrorCode.E_SUCCESS)
                        {
                            curWriteSum += 1; //可用数
                        }
                    }

                    cn.Close();

                }

            }
            catch (Exception ex)
            {
                // Anything reaching here ends the batch, such as a failure to open the connection
                // or an element that is not a Token_Distribute. It is logged but not rethrown, so
                // the caller sees it only through a lower curWriteSum.
                MyLog.Log("Insert data to token_distribute error:" + ex.Message);
            }
        }

        #endregion

        #region Insert
        /// <summary>
        /// Columns and placeholders follow the order of the parameter array in Insert, which OleDb
        /// binds by position.
        /// </summary>
        protected const string SQL_TOKEN_DISTRIBUTE_INSERT = "insert into token_distribute("
            + "iEngineID, chTokenSN, iBranchID, iBindFlag, chDistributeTime, iTokenType, chStateFlag, chReserved"
            + ") values("
            + "@iEngineID, @chTokenSN, @iBranchID, @iBindFlag, @chDistributeTime, @iTokenType, @chStateFlag, @chReserved"
            + ")";

        /// <summary>
        /// A null connection lets SqlHelper open its own connection for this single row.
        /// </summary>
        public int Insert(Token_Distribute info)
        {
            return this.Insert(info, null);
        }

        //使用传入的connection来插入数据，作用是可以使用批量插入，降低对象连接数据库的开销
        public int Insert(Token_Distribute info, OleDbConnection cn)
        {
            // Returns E_SUCCESS when at least one row was affected, E_UPDATE_FAILED when none
            // were, and E_DB after logging an exception from the database call. A null info fails
            // while parameters are filled, before the try. chTokenSN, chDistributeTime and
            // chStateFlag are declared with length 20, and chReserved with 256.
            int nErrorCode = (int)ErrorCode.E_SUCCESS;
            
            OleDbParameter[] parameters = {
                                              new OleDbParameter("@iEngineID", OleDbType.Integer),
                                              new OleDbParameter("@chTokenSN", OleDbType.VarChar, 20),
                                              new OleDbParameter("@iBranchID", OleDbType.Integer),
                                              new OleDbParameter("@iBindFlag", OleDbType.Integer),
                                              new OleDbParameter("@chDistributeTime", OleDbType.VarChar, 20),
                                              new OleDbParameter("@iTokenType", OleDbType.Integer),
                                              new OleDbParameter("@chStateFlag", OleDbType.VarChar, 20),
                                              new OleDbParameter("@chReserved", OleDbType.VarChar, 256)
                                          };
            parameters[0].Value = info.IEngineID;
            parameters[1].Value = info.ChTokenSN;
            parameters[2].Value = info.IBranchID;
            parameters[3].Value = info.IBindFlag;
            parameters[4].Value = info.ChDistributeTime;
            parameters[5].Value = info.ITokenType;
            parameters[6].Value = info.ChStateFlag;
            parameters[7].Value = info.ChReserved;

            try
            {
                int nrowCount = 0;
                //使用这种功能进行数据库查询
                if (cn == null)
                {
                    nrowCount = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DISTRIBUTE_INSERT, parameters);
                }
                else
                {
                    //使用节点查询来实现查询
                    nrowCount = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_DISTRIBUTE_INSERT, parameters);
                }
                //数据库中实际插入的数据记录数
                if (nrowCount <= 0)
                {
                    //插入记录数应该是1条，如果是0条则插入失败 - 102
                    nErrorCode = (int)ErrorCode.E_UPDATE_FAILED;
                }
                return nErrorCode;

            }
            catch (Exception ex)
            {
                MyLog.Log("Insert data to token_distribute error:" + ex.Message);
                return (int)ErrorCode.E_DB;  //未知错误
            }
        }

        #endregion

        #region GET
        /// <summary>
        /// 根据主键查询数据
        /// </summary>
        protected const string SQL_TOKEN_DISTRIBUTE_GET_BY_PK = "select * from token_distribute" +
														" where iEngineID=@iEngineID and chTokenSN=@chTokenSN and iBranchID=@iBranchID";
		
        /// <summary>
        /// 根据token的序列号返回token_distribute基本数据库
        /// </summary>
        /// <param name="iEngineID">系统管理设置唯一标识ID</param>
        /// <param name="chTokenSN">token的唯一标识符</param>
        /// <param name="iBranchID">员工的唯一标识ID</param>
        /// <returns></returns>
        public Token_Distribute Get(int iEngineID, string chTokenSN, int iBranchID)
        {
            // Matches the full key of engine ID, token serial text and branch ID. It returns the
            // first matching row filled through CommonGet, or null when none matches; errors are
            // logged and rethrown.
            OleDbParameter[] parameters = {
                                              new OleDbParameter("@iEngineID", OleDbType.Integer),
                                              new OleDbParameter("@chTokenSN", OleDbType.VarChar, 20),
                                              new OleDbParameter("@iBranchID", OleDbType.Integer)
                                          };
            parameters[0].Value = iEngineID;
            parameters[1].Value = chTokenSN;
            parameters[2].Value = iBranchID;

            Token_Distribute info = null;

            try
            {
                using (OleDbDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DISTRIBUTE_GET_BY_PK, parameters))
                {
					//这里是点查询，一条记录
					if (reader.Read())
					{
						info = new Token_Distribute();
						//加入参数
						CommonGet(info, reader);
					}
					reader.Close();
				}
			}
			catch (System.Exception ex)
			{
                MyLog.Log("Get dc_token by serialNumber error:" + ex.Message);
				//使用抛出，对数据没有找到不引起报错的情况下，可以考虑将异常捕捉后设为null
				throw ex;
			}
			return info;
        }



        //此函数对token_distribute的基本数据结构填入详细数据
        public static void CommonGet(Token_Distribute info, OleDbDataReader reader)
        {
            // Returns without change when info or reader is null. Numeric columns are converted
            // through their text, so a NULL value gives an empty string that raises a
            // FormatException, which is logged and rethrown.
            if (info == null || reader == null)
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

            catch (Exception ex)
            {
                MyLog.Log("Token_Distribute CommonGet error:" + ex.Message);
                throw;
            }
        }
        #endregion

        #endregion
    }
}
