/*
 * Reads and writes rows of the token_stat table through SqlHelper with parameterised or
 * integer-built SQL, and reads one setting from server_config. Insert first calls Get to look the
 * row up by its composite key of iEngineID and chTokenSN, and it returns E_ELEMENT_EXISTED for a
 * duplicate. BatchInsert runs Insert for each item over one shared open connection and counts the
 * successes. Get fills a Token_Stat from the first reader row through CommonGet, which maps every
 * column by name. The two search methods build a WHERE clause from optional filters and return a
 * DataTable. Four methods show a message box and call Application.Exit on a database error instead
 * of returning an error code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using RALNEZO.DBInterface;
using RALNEZO.Model;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.CommLib;
using System.Windows.Forms;

namespace RALNEZO.DBSqlServer
{
    /// <summary>
    /// Implements IToken_Stats and holds no instance state. Every call opens its connections from
    /// SqlHelper.ConnectionString, except the Insert overload that is handed a connection.
    /// </summary>
    public class Token_Stats : RALNEZO.DBInterface.IToken_Stats
    {
        /// <summary>
        /// The column list and the value list must keep the same order and count as the 21
        /// parameters built in Insert. A column added here needs a matching entry there.
        /// </summary>
        protected const string SQL_TOKEN_STAT_INSERT = "insert into token_stat(iEngineID,chTokenSN,iTokenType,iBindCount,cDestroyed,chDestroyedTime,cDisabled,chDisabledTime,cLost,chLostTime,cLock,chLockTime,chStaticPwd,cTempEnabled,chTempPwd,iErrorCounts,chServiceCode,chBirthTime,chDeathTime,chImportTime,chReserved) values(@iEngineID,@chTokenSN,@iTokenType,@iBindCount,@cDestroyed,@chDestroyedTime,@cDisabled,@chDisabledTime,@cLost,@chLostTime,@cLock,@chLockTime,@chStaticPwd,@cTempEnabled,@chTempPwd,@iErrorCounts,@chServiceCode,@chBirthTime,@chDeathTime,@chImportTime,@chReserved)";
        /// <summary>
        /// The key columns appear both in SET and in WHERE with the same parameter, so an update
        /// writes them back unchanged and cannot move a row to another key.
        /// </summary>
        protected const string SQL_TOKEN_STAT_UPDATE = "update token_stat set iEngineID=@iEngineID,chTokenSN=@chTokenSN,iTokenType=@iTokenType,iBindCount=@iBindCount,cDestroyed=@cDestroyed,chDestroyedTime=@chDestroyedTime,cDisabled=@cDisabled,chDisabledTime=@chDisabledTime,cLost=@cLost,chLostTime=@chLostTime,cLock=@cLock,chLockTime=@chLockTime,chStaticPwd=@chStaticPwd,cTempEnabled=@cTempEnabled,chTempPwd=@chTempPwd,iErrorCounts=@iErrorCounts,chServiceCode=@chServiceCode,chBirthTime=@chBirthTime,chDeathTime=@chDeathTime,chImportTime=@chImportTime,chReserved=@chReserved where iEngineID=@iEngineID and chTokenSN=@chTokenSN";
        /// <summary>
        /// Selects by the full composite key, so at most one row is expected, and Get reads only
        /// the first.
        /// </summary>
        protected const string SQL_TOKEN_STAT_GET_BY_PK = "select * from token_stat where iEngineID=@iEngineID and chTokenSN=@chTokenSN ";
        /// <summary>
        /// Reads the whole table, but Get_INextTokenModel takes the iNextTokencodeMode column of
        /// the first row only.
        /// </summary>
        protected const string SQL_SERVERCONFIG_GET_INEXTTOKENMODEL = "select * from server_config";
        /// <summary>
        /// The countNum alias is the column name that Get_TokenCount reads back.
        /// </summary>
        protected const string SQL_TOKEN_STAT_COUNT = "select count(*) as countNum from token_stat";


        #region IToken_Stats 成员
        /// <summary>
        /// curWriteSum counts the records Insert wrote; ones that came back 103, 102 or 101 are not
        /// counted. A null list leaves it at 0.
        /// </summary>
        public void BatchInsert(ArrayList token_Stats, ref int curWriteSum)
        {
            // Set before anything else so the ref value never carries over from the caller's
            // previous batch.
            curWriteSum = 0;
            if (token_Stats == null)
            {
                return;
            }

            try
            {
                using (SqlConnection cn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    // One connection is opened for the whole batch and passed to each Insert, so
                    // the inserts share it; the duplicate lookups inside Insert do not.
                    cn.Open();
                    // foreach casts each ArrayList element to Token_Stat. An element of another
                    // type throws InvalidCastException, which lands in the catch below and stops
                    // the batch. A null element passes the cast and makes Insert return E_DB, so
                    // it is simply not counted.
                    foreach (Token_Stat token_Stat in token_Stats)
                    {
                        // Only E_SUCCESS is counted. An E_ELEMENT_EXISTED, E_UPDATE_FAILED or E_DB
                        // result is skipped and the loop moves on to the next record.
                        if (this.Insert(token_Stat, cn) == (int)ErrorCode.E_SUCCESS)
                            curWriteSum++;
                    }
                    cn.Close();
                }
            }
            catch (Exception exp)
            {
                // On any failure the message is shown and the application is told to close.
                // curWriteSum still holds the records written up to that point.
                MessageBox.Show("操作数据库错误：" + exp.ToString());
                // Application.Exit asks the message loops to close and then returns, so
                // BatchInsert itself returns normally to its caller.
                Application.Exit();
            }
        }

        /// <summary>
        /// Runs Insert without a shared connection, so the insert itself opens a connection from
        /// the connection string.
        /// </summary>
        public int Insert(Token_Stat info)
        {
            return this.Insert(info, null);
        }

        /// <summary>
        /// Returns E_SUCCESS; E_DB when the lookup or the insert throws; E_ELEMENT_EXISTED when a
        /// row with the same iEngineID and chTokenSN exists; or E_UPDATE_FAILED when the insert
        /// reports no rows. A null info is first read inside the try, so it yields E_DB rather than
        /// an exception.
        /// </summary>
        public int Insert(Token_Stat info, SqlConnection cn)
        {
            int rtnValue = (int)ErrorCode.E_SUCCESS;
            // The duplicate check always opens its own connection from the connection string, even
            // when cn is given. An exception from this lookup is returned as 101.
            Token_Stat token_Stat = null;
            try
            {
                token_Stat = Get(info.IEngineID, info.ChTokenSN);
            }
            catch
            {
                return (int)ErrorCode.E_DB;
            }
            // Get returns null only when the reader had no row, so a non-null result here means
            // the key is already taken.
            if (token_Stat != null)
            {
                return (int)ErrorCode.E_ELEMENT_EXISTED; //主键重复
            }

            // Each entry's name, type and size mirror a placeholder in SQL_TOKEN_STAT_INSERT.
            // Index order does not matter to SqlClient, but the count must cover all 21
            // placeholders.
            SqlParameter[] sp = new SqlParameter[21];
            sp[0] = new SqlParameter("@iEngineID", SqlDbType.Int);
            sp[0].Value = info.IEngineID;
            sp[1] = new SqlParameter("@chTokenSN", SqlDbType.NVarChar, 12);
            sp[1].Value = info.ChTokenSN;
            sp[2] = new SqlParameter("@iTokenType", SqlDbType.Int);
            sp[2].Value = info.ITokenType;
            sp[3] = new SqlParameter("@iBindCount", SqlDbType.Int);
            sp[3].Value = info.IBindCount;
            sp[4] = new SqlParameter("@cDestroyed", SqlDbType.NVarChar, 1);
            sp[4].Value = info.CDestroyed;
            sp[5] = new SqlParameter("@chDestroyedTime", SqlDbType.NVarChar, 20);
            sp[5].Value = info.ChDestroyedTime;
            sp[6] = new SqlParameter("@cDisabled", SqlDbType.NVarChar, 1);
            sp[6].Value = info.CDisabled;
            sp[7] = new SqlParameter("@chDisabledTime", SqlDbType.NVarChar, 20);
            sp[7].Value = info.ChDisabledTime;
            sp[8] = new SqlParameter("@cLost", SqlDbType.NVarChar, 1);
            sp[8].Value = info.CLost;
            sp[9] = new SqlParameter("@chLostTime", SqlDbType.NVarChar, 20);
            sp[9].Value = info.ChLostTime;
            sp[10] = new SqlParameter("@cLock", SqlDbType.NVarChar, 1);
            sp[10].Value = info.CLock;
            sp[11] = new SqlParameter("@chLockTime", SqlDbType.NVarChar, 20);
            sp[11].Value = info.ChLockTime;
            sp[12] = new SqlParameter("@chStaticPwd", SqlDbType.NVarChar, 100);
            sp[12].Value = info.ChStaticPwd;
            sp[13] = new SqlParameter("@cTempEnabled", SqlDbType.NVarChar, 1);
            sp[13].Value = info.CTempEnabled;
            sp[14] = new SqlParameter("@chTempPwd", SqlDbType.NVarChar, 100);
            sp[14].Value = info.ChTempPwd;
            sp[15] = new SqlParameter("@iErrorCounts", SqlDbType.Int);
            sp[15].Value = info.IErrorCounts;
            sp[16] = new SqlParameter("@chServiceCode", SqlDbType.NVarChar, 100);
            sp[16].Value = info.ChServiceCode;
            sp[17] = new SqlParameter("@chBirthTime", SqlDbType.NVarChar, 20);
            sp[17].Value = info.ChBirthTime;
            sp[18] = new SqlParameter("@chDeathTime", SqlDbType.NVarChar, 20);
            sp[18].Value = info.ChDeathTime;
            sp[19] = new SqlParameter("@chImportTime", SqlDbType.NVarChar, 20);
            sp[19].Value = info.ChImportTime;
            sp[20] = new SqlParameter("@chReserved", SqlDbType.NVarChar, 10);
            sp[20].Value = info.ChReserved;

            try
            {
                int iRet = 0;
                // With no connection handed in, SqlHelper uses the connection string. Otherwise
                // the caller's already opened connection is used.
                if (cn == null)
                {
                    iRet = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_INSERT, sp);
                }
                else
                {
                    iRet = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_STAT_INSERT, sp);
                }
                // ExecuteNonQuery returns the number of affected rows, and a single-row insert
                // that reports 0 or less is treated as not written.
                if (iRet <= 0)
                {
                    rtnValue = (int)ErrorCode.E_UPDATE_FAILED; //插入失败
                }
                return rtnValue;
            }
            catch
            {
                return (int)ErrorCode.E_DB; //访问数据库失败
            }
        }

        /// <summary>
        /// Overwrites every column of the row that matches the key with the values in info. A null
        /// info returns E_SUCCESS without touching the database.
        /// </summary>
        public int Update(Token_Stat info)
        {
            int rtnValue = (int)ErrorCode.E_SUCCESS;
            if (info == null)
            {
                return rtnValue;
            }

            SqlParameter[] sp = new SqlParameter[21];
            sp[0] = new SqlParameter("@iEngineID", SqlDbType.Int);
            sp[0].Value = info.IEngineID;
            sp[1] = new SqlParameter("@chTokenSN", SqlDbType.NVarChar, 12);
            sp[1].Value = info.ChTokenSN;
            sp[2] = new SqlParameter("@iTokenType", SqlDbType.Int);
            sp[2].Value = info.ITokenType;
            sp[3] = new SqlParameter("@iBindCount", SqlDbType.Int);
            sp[3].Value = info.IBindCount;
            sp[4] = new SqlParameter("@cDestroyed", SqlDbType.NVarChar, 1);
            sp[4].Value = info.CDestroyed;
            sp[5] = new SqlParameter("@chDestroyedTime", SqlDbType.NVarChar, 20);
            sp[5].Value = info.ChDestroyedTime;
            sp[6] = new SqlParameter("@cDisabled", SqlDbType.NVarChar, 1);
            sp[6].Value = info.CDisabled;
            sp[7] = new SqlParameter("@chDisabledTime", SqlDbType.NVarChar, 20);
            sp[7].Value = info.ChDisabledTime;
            sp[8] = new SqlParameter("@cLost", SqlDbType.NVarChar, 1);
            sp[8].Value = info.CLost;
            sp[9] = new SqlParameter("@chLostTime", SqlDbType.NVarChar, 20);
            sp[9].Value = info.ChLostTime;
            sp[10] = new SqlParameter("@cLock", SqlDbType.NVarChar, 1);
            sp[10].Value = info.CLock;
            sp[11] = new SqlParameter("@chLockTime", SqlDbType.NVarChar, 20);
            sp[11].Value = info.ChLockTime;
            sp[12] = new SqlParameter("@chStaticPwd", SqlDbType.NVarChar, 100);
            sp[12].Value = info.ChStaticPwd;
            sp[13] = new SqlParameter("@cTempEnabled", SqlDbType.NVarChar, 1);
            sp[13].Value = info.CTempEnabled;
            sp[14] = new SqlParameter("@chTempPwd", SqlDbType.NVarChar, 100);
            sp[14].Value = info.ChTempPwd;
            sp[15] = new SqlParameter("@iErrorCounts", SqlDbType.Int);
            sp[15].Value = info.IErrorCounts;
            sp[16] = new SqlParameter("@chServiceCode", SqlDbType.NVarChar, 100);
            sp[16].Value = info.ChServiceCode;
            sp[17] = new SqlParameter("@chBirthTime", SqlDbType.NVarChar, 20);
            sp[17].Value = info.ChBirthTime;
            sp[18] = new SqlParameter("@chDeathTime", SqlDbType.NVarChar, 20);
            sp[18].Value = info.ChDeathTime;
            sp[19] = new SqlParameter("@chImportTime", SqlDbType.NVarChar, 20);
            sp[19].Value = info.ChImportTime;
            sp[20] = new SqlParameter("@chReserved", SqlDbType.NVarChar, 10);
            sp[20].Value = info.ChReserved;
            try
            {
                int iRet = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_UPDATE, sp);

                // Zero rows affected means no row had that iEngineID and chTokenSN. Updating a
                // missing token therefore gives E_UPDATE_FAILED and does not insert it.
                if (iRet <= 0)
                {
                    rtnValue = (int)ErrorCode.E_UPDATE_FAILED; //更新失败
                }
                return rtnValue;
            }
            catch
            {
                return (int)ErrorCode.E_DB; //访问数据库失败
            }
        }

        /// <summary>
        /// Returns null when no row matches. Database exceptions are not handled here and reach the
        /// caller.
        /// </summary>
        public Token_Stat Get(int iEngineID, string chTokenSN)
        {
            SqlParameter[] sp = new SqlParameter[2];
            sp[0] = new SqlParameter("@iEngineID", SqlDbType.Int);
            sp[0].Value = iEngineID;
            sp[1] = new SqlParameter("@chTokenSN", SqlDbType.NVarChar, 12);
            sp[1].Value = chTokenSN;

            Token_Stat token_Stat = null;

            try
            {
                // The using block disposes the reader even if CommonGet throws partway through the
                // mapping.
                using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_GET_BY_PK, sp))
                {
                    if (reader.Read())
                    {
                        token_Stat = new Token_Stat();
                        CommonGet(token_Stat, reader);
                    }
                    reader.Close();
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return token_Stat;
        }

        /// <summary>
        /// Looks up by the key fields of an existing object. A null input returns null instead of
        /// throwing.
        /// </summary>
        public Token_Stat Get(Token_Stat token_Stat)
        {
            if (token_Stat == null)
            {
                return null;
            }
            return this.Get(token_Stat.IEngineID, token_Stat.ChTokenSN);
        }

        /// <summary>
        /// Returns iNextTokencodeMode from the first server_config row.
        /// </summary>
        public int Get_INextTokenModel()
        {
            // 10 is the fallback when no row is found or the query failed.
            int rtnValue = 10;
            System.Data.DataSet tds = new System.Data.DataSet();
            System.Data.DataTable tdt = new System.Data.DataTable();
            try
            {
                tds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_SERVERCONFIG_GET_INEXTTOKENMODEL);
            }
            catch (Exception exp)
            {
                MessageBox.Show("操作数据库错误：" + exp.ToString());
                // Exit returns, so execution continues here. tds is then still the empty DataSet
                // created above, which has no tables, so the method returns 10.
                Application.Exit();
            }

            if (tds != null)
            {
                if (tds.Tables.Count > 0)
                {
                    tdt = tds.Tables[0];
                    if (tdt != null)
                    {
                        if (tdt.Rows.Count > 0)
                        {
                            // The value goes through ToString, so a NULL column becomes an empty
                            // string. Convert.ToInt32 then throws FormatException, which is not
                            // caught here.
                            rtnValue = Convert.ToInt32(tdt.Rows[0]["iNextTokencodeMode"].ToString());
                        }
                    }
                }
            }

            return rtnValue;
        }

        /// <summary>
        /// Returns the row count of token_stat. Unlike Get_INextTokenModel it catches nothing, so a
        /// database error reaches the caller.
        /// </summary>
        public int Get_TokenCount()
        {
            // Same fallback of 10 as Get_INextTokenModel, used only if the result set carries no
            // row.
            int rtnValue = 10;
            System.Data.DataSet tds = new System.Data.DataSet();
            System.Data.DataTable tdt = new System.Data.DataTable();
            tds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_COUNT);
            if (tds != null)
            {
                if (tds.Tables.Count > 0)
                {
                    tdt = tds.Tables[0];
                    if (tdt != null)
                    {
                        if (tdt.Rows.Count > 0)
                        {
                            rtnValue = Convert.ToInt32(tdt.Rows[0]["countNum"].ToString());
                        }
                    }
                }
            }
            return rtnValue;
        }

        /// <summary>
        /// Each null or empty filter is left out, so three empty arguments return the whole table.
        /// engineID and tokenType go through Convert.ToInt32 before being joined into the SQL. A
        /// non-numeric value therefore throws FormatException before any query runs, outside the
        /// try.
        /// </summary>
        public System.Data.DataTable GetTokenBySearchCondition(string engineID, string tokenType, string tokenSN)
        {
            // 1=1 lets each optional filter be appended with a leading "and", whichever filters
            // are present.
            string sql = "select * from token_stat where 1=1 ";
            List<SqlParameter> sp = new List<SqlParameter>();
            if (engineID != null && engineID.Length > 0)
            {
                sql = sql + " and iEngineID=" + Convert.ToInt32(engineID);
            }

            if (tokenType != null && tokenType.Length > 0)
            {
                sql = sql + " and iTokenType=" + Convert.ToInt32(tokenType);
            }

            if (tokenSN != null && tokenSN.Length > 0)
            {
                sql = sql + " and chTokenSN like @chTokenSN";
                SqlParameter snParam = new SqlParameter("@chTokenSN", SqlDbType.NVarChar);
                // Substring match: tokenSN "123" becomes "%123%" and matches any serial that
                // contains 123 anywhere.
                snParam.Value = "%" + tokenSN + "%";
                sp.Add(snParam);
            }
            sql = sql + " order by iEngineID, iTokenType, chTokenSN";
            System.Data.DataSet tds = new System.Data.DataSet();
            // On a query error, the empty table created here is what gets returned after Exit has
            // been requested.
            System.Data.DataTable tdt = new System.Data.DataTable();
            try
            {
                tds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, sql, sp.ToArray());
            }
            catch (Exception exp)
            {
                MessageBox.Show("操作数据库错误：" + exp.ToString());
                Application.Exit();
            }
            if (tds != null)
            {
                if (tds.Tables.Count > 0)
                {
                    tdt = tds.Tables[0];
                }
            }
            return tdt;
        }

        /// <summary>
        /// Returns tokens whose chDeathTime falls in a window measured from now. dtime holds a
        /// number of days, not a time.
        /// </summary>
        public System.Data.DataTable GetTokenByTime(string engineID, string tokenType, string dtime)
        {
            string sql = "select * from token_stat where 1=1 ";
            // Times are compared as strings in yyyy-MM-dd HH:mm:ss form, which sorts in time
            // order. A match therefore depends on chDeathTime being stored in the same form.
            string stime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") ;
            if (engineID != null && engineID.Length > 0)
            {
                sql = sql + " and iEngineID=" + Convert.ToInt32(engineID);
            }

            if (tokenType != null && tokenType.Length > 0)
            {
                sql = sql + " and iTokenType=" + Convert.ToInt32(tokenType);
            }

            if (dtime != null && dtime.Length > 0)
            {
                dtime = DateTime.Now.AddDays(Convert.ToDouble(dtime)).ToString("yyyy-MM-dd HH:mm:ss");
                sql = sql + " and chDeathTime < '" + dtime + "' and chDeathTime > '" + stime + "'";
            }
            else
            {
                // With no day count, every token whose death time is already past is returned.
                dtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                sql = sql + " and chDeathTime < '" + dtime + "'";
            }
            sql = sql + " order by iEngineID, iTokenType, chTokenSN";
            System.Data.DataSet tds = new System.Data.DataSet();
            System.Data.DataTable tdt = new System.Data.DataTable();
            try
            {
                // No parameters are passed, because every value was written into the SQL text as
                // an integer or a formatted time.
                tds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, sql);
            }
            catch (Exception exp)
            {
                MessageBox.Show("操作数据库错误：" + exp.ToString());
                Application.Exit();
            }
            if (tds != null)
            {
                if (tds.Tables.Count > 0)
                {
                    tdt = tds.Tables[0];
                }
            }
            return tdt;
        }


        /// <summary>
        /// Copies every column of the reader's current row into info by column name, so the caller
        /// must already have called Read. Integer columns go through Convert.ToInt32, so a NULL in
        /// any of them throws, while text columns turn NULL into an empty string.
        /// </summary>
        public void CommonGet(Token_Stat info, SqlDataReader reader)
        {
            if (info == null)
            {
                info = new Token_Stat();
            }
            // A null reader leaves info untouched.
            if (reader == null)
            {
                return;
            }
            try
            {
                info.IEngineID = Convert.ToInt32(reader["iEngineID"]);
                info.ChTokenSN = reader["chTokenSN"].ToString();
                info.ITokenType = Convert.ToInt32(reader["iTokenType"]);
                info.IBindCount = Convert.ToInt32(reader["iBindCount"]);
                info.CDestroyed = reader["cDestroyed"].ToString();
                info.ChDestroyedTime = reader["chDestroyedTime"].ToString();
                info.CDisabled = reader["cDisabled"].ToString();
                info.ChDisabledTime = reader["chDisabledTime"].ToString();
                info.CLost = reader["cLost"].ToString();
                info.ChLostTime = reader["chLostTime"].ToString();
                info.CLock = reader["cLock"].ToString();
                info.ChLockTime = reader["chLockTime"].ToString();
                info.ChStaticPwd = reader["chStaticPwd"].ToString();
                info.CTempEnabled = reader["cTempEnabled"].ToString();
                info.ChTempPwd = reader["chTempPwd"].ToString();
                info.IErrorCounts = Convert.ToInt32(reader["iErrorCounts"]);
                info.ChServiceCode = reader["chServiceCode"].ToString();
                info.ChBirthTime = reader["chBirthTime"].ToString();
                info.ChDeathTime = reader["chDeathTime"].ToString();
                info.ChImportTime = reader["chImportTime"].ToString();
                info.ChReserved = reader["chReserved"].ToString();
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
        #endregion
    }
}
