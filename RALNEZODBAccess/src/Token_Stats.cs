/*
 * Reads and writes rows of the token_stat table through OleDb and SqlHelper, mapping each row to a
 * Token_Stat entity keyed by engine ID and token serial number. Writes go through Insert, which
 * first looks the key up with Get and refuses duplicates; BatchInsert runs Insert for every list
 * item over one open connection. Reads either fill a single entity through CommonGet or return a
 * DataTable filtered by optional criteria or by death time. Insert and Update report integer
 * ErrorCode values instead of throwing. Several read and batch paths show a message box and call
 * Application.Exit on a database error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.CommLib;
using RALNEZO.Model;
using RALNEZO.DBInterface;

namespace RALNEZO.DBAccess
{
    /// <summary>
    /// Implements IToken_Stats. Every query goes through SqlHelper, using either
    /// SqlHelper.ConnectionString or a connection supplied by the caller.
    /// </summary>
    public class Token_Stats : IToken_Stats
    {
        /// <summary>
        /// Columns and placeholders are listed in the same order. OleDb binds parameters by
        /// position, so the parms array built in Insert must keep exactly this order.
        /// </summary>
        protected const string SQL_TOKEN_STAT_INSERT = "insert into token_stat(" +
                                                       "iEngineID,chTokenSN,iTokenType,iBindCount,cDestroyed,chDestroyedTime,cDisabled,chDisabledTime,cLost," +
                                                       "chLostTime,cLock,chLockTime,chStaticPwd,cTempEnabled,chTempPwd,iErrorCounts,chServiceCode,chBirthTime,chDeathTime,chImportTime,chReserved)" +
                                                       " values(" +
                                                       "@iEngineID,@chTokenSN,@iTokenType,@iBindCount,@cDestroyed,@chDestroyedTime,@cDisabled,@chDisabledTime,@cLost,@chLostTime,@cLock,@chLockTime,@chStaticPwd,@cTempEnabled,@chTempPwd,@iErrorCounts,@chServiceCode,@chBirthTime,@chDeathTime,@chImportTime,@chReserved)";

        /// <summary>
        /// Targets one row through the composite key of engine ID and token serial number. The key
        /// columns are also written back with the same values.
        /// </summary>
        protected const string SQL_TOKEN_STAT_UPDATE = "update token_stat set iEngineID=@iEngineID,chTokenSN=@chTokenSN,iTokenType=@iTokenType,iBindCount=@iBindCount,cDestroyed=@cDestroyed,chDestroyedTime=@chDestroyedTime,cDisabled=@cDisabled,chDisabledTime=@chDisabledTime,cLost=@cLost" +
                                                       ",chLostTime=@chLostTime,cLock=@cLock,chLockTime=@chLockTime,chStaticPwd=@chStaticPwd,cTempEnabled=@cTempEnabled,chTempPwd=@chTempPwd,iErrorCounts=@iErrorCounts,chServiceCode=@chServiceCode,chBirthTime=@chBirthTime,chDeathTime=@chDeathTime,chImportTime=@chImportTime,chReserved=@chReserved" +
                                                       " where iEngineID=@iEngineID and chTokenSN=@chTokenSN";

        /// <summary>
        /// Selects every column, and CommonGet then reads each one back by name.
        /// </summary>
        protected const string SQL_TOKEN_STAT_GET_BY_PK = "select * from token_stat where iEngineID=@iEngineID and chTokenSN=@chTokenSN ";

        /// <summary>
        /// Get_INextTokenModel reads only the first row of this result.
        /// </summary>
        protected const string SQL_SERVERCONFIG_GET_INEXTTOKENMODEL = "select * from server_config";

        /// <summary>
        /// Get_TokenCount reads the count back through the countNum alias.
        /// </summary>
        protected const string SQL_TOKEN_STAT_COUNT = "select count(*) as countNum from token_stat";

        /// <summary>
        /// 批量插入令牌
        /// </summary>
        public void BatchInsert(System.Collections.ArrayList token_Stats, ref int curWriteSum)
        {
            // Reset first, so the caller sees 0 for a null list and for a failure before any row
            // is written.
            curWriteSum = 0;
            if (token_Stats == null)
            {
                return;
            }

            try
            {
                // One connection is shared by every Insert in the loop. The duplicate check inside
                // Insert still calls Get, which opens its own connection from the connection
                // string.
                using (OleDbConnection conn = new OleDbConnection(SqlHelper.ConnectionString))
                {
                    //打开链接
                    conn.Open();

                    // Records that fail or already exist (101, 102, 103) are not counted: curWriteSum
                    // counts rows written.
                    foreach (Token_Stat info in token_Stats)
                    {
                        // foreach casts each element to Token_Stat. An element of another type
                        // throws InvalidCastException, which the catch below handles, ending the
                        // batch early.
                        if (Insert(info, conn) == (int)ErrorCode.E_SUCCESS)
                            curWriteSum += 1;
                    }

                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Rows inserted before the error stay in the table, and curWriteSum keeps the
                // count reached so far.
                MessageBox.Show("操作数据库错误：" + ex.ToString());
                System.Windows.Forms.Application.Exit();
            }
        }

        /// <summary>
        /// 插入令牌
        /// </summary>
        /// <param name="info">令牌实体</param>
        /// <returns>0=成功，101=异常，102=失败，103=存在相同记录</returns>
        public int Insert(Token_Stat info)
        {
            // Passing a null connection selects the connection-string branch below, so each call
            // opens its own connection.
            return Insert(info, null);
        }

        /// <summary>
        /// 插入令牌
        /// <param name="info">令牌实体</param>
        /// <param name="cn">数据链接</param>
        /// <returns>0=成功，101=异常，102=失败，103=存在相同记录 </returns>
        /// </summary>
        public int Insert(Token_Stat info, OleDbConnection cn)
        {
            int iRet = (int)ErrorCode.E_SUCCESS;
            Token_Stat token_Stat = null;
            try
            {
                // The duplicate check runs before any write. A null info throws here inside the
                // try, so it yields E_DB (101) rather than an exception.
                token_Stat = Get(info.IEngineID, info.ChTokenSN);
            }
            catch
            {
                return (int)ErrorCode.E_DB;
            }
            if (token_Stat != null)
            {
                // For example, if (1, "000000000001") is already stored, a second Insert with that
                // key returns 103 and writes nothing.
                return (int)ErrorCode.E_ELEMENT_EXISTED;
            }

            // Sizes cap each value, for example 12 characters for the serial number and 1 for the
            // flag columns. The array order must match the placeholder order in
            // SQL_TOKEN_STAT_INSERT.
            OleDbParameter[] parms = new OleDbParameter[]{
                                new OleDbParameter("@iEngineID",  OleDbType.Integer),
			                    new OleDbParameter("@chTokenSN",  OleDbType.VarChar, 12),
                                new OleDbParameter("@iTokenType",  OleDbType.Integer),
                                new OleDbParameter("@iBindCount",  OleDbType.Integer),
                                new OleDbParameter("@cDestroyed",  OleDbType.VarChar,1),
                                new OleDbParameter("@chDestroyedTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@cDisabled",  OleDbType.VarChar,1),
                                new OleDbParameter("@chDisabledTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@cLost",  OleDbType.VarChar,1),
                                new OleDbParameter("@chLostTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@cLock",  OleDbType.VarChar,1),
                                new OleDbParameter("@chLockTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@chStaticPwd",  OleDbType.VarChar,100),
                                new OleDbParameter("@cTempEnabled",  OleDbType.VarChar,1),
                                new OleDbParameter("@chTempPwd",  OleDbType.VarChar,100),
                                new OleDbParameter("@iErrorCounts",  OleDbType.Integer),
                                new OleDbParameter("@chServiceCode",  OleDbType.VarChar,100),
                                new OleDbParameter("@chBirthTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@chDeathTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@chImportTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@chReserved",  OleDbType.VarChar,10),
                };

            parms[0].Value = info.IEngineID;
            parms[1].Value = info.ChTokenSN;
            parms[2].Value = info.ITokenType;
            parms[3].Value = info.IBindCount;
            parms[4].Value = info.CDestroyed;
            parms[5].Value = info.ChDestroyedTime;
            parms[6].Value = info.CDisabled;
            parms[7].Value = info.ChDisabledTime;
            parms[8].Value = info.CLost;
            parms[9].Value = info.ChLostTime;
            parms[10].Value = info.CLock;
            parms[11].Value = info.ChLockTime;
            parms[12].Value = info.ChStaticPwd;
            parms[13].Value = info.CTempEnabled;
            parms[14].Value = info.ChTempPwd;
            parms[15].Value = info.IErrorCounts;
            parms[16].Value = info.ChServiceCode;
            parms[17].Value = info.ChBirthTime;
            parms[18].Value = info.ChDeathTime;
            parms[19].Value = info.ChImportTime;
            parms[20].Value = info.ChReserved;

            try
            {
                int iValue = 0;
                // A null cn uses a connection from the connection string. Otherwise the caller's
                // open connection is used, which is how BatchInsert shares one.
                if (cn == null)
                {
                    iValue = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_INSERT, parms);
                }
                else
                {
                    iValue = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_STAT_INSERT, parms);
                }

                // If no row is reported as affected, the result is E_UPDATE_FAILED (102) even
                // though no exception was thrown.
                if (iValue <= 0)
                {
                    iRet = (int)ErrorCode.E_UPDATE_FAILED;
                }

                return iRet;
            }
            catch
            {
                // Any exception during execution is reported as E_DB (101) and never propagates.
                return (int)ErrorCode.E_DB;
            }

        }

       /// <summary>
       /// 更新令牌
       /// </summary>
       /// <param name="info">令牌实体</param>
       /// <returns>0=成功，101=异常，102=失败</returns>
        public int Update(Token_Stat info)
        {
            int iRet = (int)ErrorCode.E_SUCCESS;
            // A null entity is treated as nothing to update and returns E_SUCCESS without touching
            // the database.
            if (info == null)
            {
                return iRet;
            }

            // Same layout and order as in Insert, so one entity maps to the same column values in
            // both statements.
            OleDbParameter[] parms = new OleDbParameter[]{
                                new OleDbParameter("@iEngineID",  OleDbType.Integer),
			                    new OleDbParameter("@chTokenSN",  OleDbType.VarChar, 12),
                                new OleDbParameter("@iTokenType",  OleDbType.Integer),
                                new OleDbParameter("@iBindCount",  OleDbType.Integer),
                                new OleDbParameter("@cDestroyed",  OleDbType.VarChar,1),
                                new OleDbParameter("@chDestroyedTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@cDisabled",  OleDbType.VarChar,1),
                                new OleDbParameter("@chDisabledTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@cLost",  OleDbType.VarChar,1),
                                new OleDbParameter("@chLostTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@cLock",  OleDbType.VarChar,1),
                                new OleDbParameter("@chLockTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@chStaticPwd",  OleDbType.VarChar,100),
                                new OleDbParameter("@cTempEnabled",  OleDbType.VarChar,1),
                                new OleDbParameter("@chTempPwd",  OleDbType.VarChar,100),
                                new OleDbParameter("@iErrorCounts",  OleDbType.Integer),
                                new OleDbParameter("@chServiceCode",  OleDbType.VarChar,100),
                                new OleDbParameter("@chBirthTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@chDeathTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@chImportTime",  OleDbType.VarChar,20),
                                new OleDbParameter("@chReserved",  OleDbType.VarChar,10),
                };

            parms[0].Value = info.IEngineID;
            parms[1].Value = info.ChTokenSN;
            parms[2].Value = info.ITokenType;
            parms[3].Value = info.IBindCount;
            parms[4].Value = info.CDestroyed;
            parms[5].Value = info.ChDestroyedTime;
            parms[6].Value = info.CDisabled;
            parms[7].Value = info.ChDisabledTime;
            parms[8].Value = info.CLost;
            parms[9].Value = info.ChLostTime;
            parms[10].Value = info.CLock;
            parms[11].Value = info.ChLockTime;
            parms[12].Value = info.ChStaticPwd;
            parms[13].Value = info.CTempEnabled;
            parms[14].Value = info.ChTempPwd;
            parms[15].Value = info.IErrorCounts;
            parms[16].Value = info.ChServiceCode;
            parms[17].Value = info.ChBirthTime;
            parms[18].Value = info.ChDeathTime;
            parms[19].Value = info.ChImportTime;
            parms[20].Value = info.ChReserved;

            try
            {
                int iValue = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_UPDATE, parms);
                // No row matched the key, for example when updating a token that was never
                // inserted, so the result is 102.
                if (iValue <= 0)
                {
                    iRet = (int)ErrorCode.E_UPDATE_FAILED;
                }

                return iRet;
            }
            catch
            {
                return (int)ErrorCode.E_DB;
            }

        }
       
        /// <summary>
        /// 按主键取得令牌
        /// </summary>
        /// <param name="iEngineID">引擎编号</param>
        /// <param name="chTokenSN">令牌编号</param>
        /// <returns>令牌实体</returns>
        public Token_Stat Get(int iEngineID, string chTokenSN)
        {

            // The two key parameters match the two placeholders of SQL_TOKEN_STAT_GET_BY_PK in
            // order.
            OleDbParameter[] parms = new OleDbParameter[]{
                                new OleDbParameter("@iEngineID",  OleDbType.Integer),
			                    new OleDbParameter("@chTokenSN", OleDbType.VarChar, 12),
             };

            parms[0].Value = iEngineID;
            parms[1].Value = chTokenSN;

            Token_Stat info = null;

            try
            {
                using (OleDbDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_GET_BY_PK, parms))
                {
                    // Only the first matching row is read. When no row matches, info stays null
                    // and null is returned.
                    if (reader.Read())
                    {
                        info = new Token_Stat();
                        CommonGet(info, reader);
                    }
                    reader.Close();

                }
            }
            catch (Exception err)
            {
                // Lookup errors reach the caller, and the stack trace restarts here. Insert turns
                // such an error into 101.
                throw err;
            }

            return info;
        }


        /// <summary>
        /// 按主键取得令牌
        /// </summary>
        /// <param name="token_Stat">令牌实体（含主键）</param>
        /// <returns>令牌实体</returns>
        public Token_Stat Get(Token_Stat token_Stat)
        {
            // A null entity returns null without querying. Otherwise the key is taken from the
            // entity and the lookup matches Get(int, string).
            if (token_Stat == null)
            {
                return null;
            }

            OleDbParameter[] parms = new OleDbParameter[]{
                                new OleDbParameter("@iEngineID",  OleDbType.Integer),
			                    new OleDbParameter("@chTokenSN",  OleDbType.VarChar,12),
             };

            parms[0].Value = token_Stat.IEngineID;
            parms[1].Value = token_Stat.ChTokenSN; 

            Token_Stat info = null;

            try
            {
                using (OleDbDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_GET_BY_PK, parms))
                {
                    if (reader.Read())
                    {
                        info = new Token_Stat();
                        CommonGet(info, reader);
                    }
                    reader.Close();

                }
            }
            catch (Exception err)
            {
                throw err;
            }

            return info;
        }

        /// <summary>
        /// Reads iNextTokencodeMode from the first server_config row, falling back to 10.
        /// </summary>
        public int Get_INextTokenModel()
        {
            // The fallback of 10 is kept when the query returns no table or no rows.
            int ModelValue = 10;
            DataSet data = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                data = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_SERVERCONFIG_GET_INEXTTOKENMODEL);
            }
            catch (Exception err)
            {
            // Execution continues after the message. data is still the empty DataSet created
            // above, so the method returns 10.
            MessageBox.Show("操作数据库错误：" + err.ToString());
            System.Windows.Forms.Application.Exit();
            }
            if (data != null && data.Tables.Count > 0)
                {
                    dt = data.Tables[0];
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The value is converted through its string form. A DBNull becomes an
                        // empty string, and Convert.ToInt32 then throws FormatException, which is
                        // not caught here.
                        ModelValue = Convert.ToInt32(dt.Rows[0]["iNextTokencodeMode"].ToString());
                    }
                }
             return ModelValue;
            }

        /// <summary>
        /// 取得总数
        /// </summary>
        /// <returns>总数</returns>
        public int Get_TokenCount()
        {
                // 10 is returned only if no table or row comes back.
                int  iCount=10;
                DataSet data = new DataSet();
                DataTable dt = new DataTable();
 
                // This method has no try block, so database errors reach the caller.
                data = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_COUNT);

                if (data != null && data.Tables.Count > 0)
                {
                    dt = data.Tables[0];
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        iCount = Convert.ToInt32(dt.Rows[0]["countNum"].ToString());
                    }
                }
                return iCount;                
        }

        /// <summary>
        /// Filters token_stat by any non-empty mix of engine ID, token type and serial-number
        /// substring, and returns the rows sorted.
        /// </summary>
        public DataTable GetTokenBySearchCondition(string engineID, string tokenType, string tokenSN)
        {
            // The always-true condition lets each optional filter be appended with a leading "
            // and". If every argument is null or empty, all rows are returned.
            string strSQL = "select * from token_stat where 1=1 ";
            List<OleDbParameter> parms = new List<OleDbParameter>();
            if (engineID != null && engineID.Length > 0)
            {
                // Clauses and parameters are appended in the same order, so the positional
                // parameters line up with the placeholders for any subset of filters.
                strSQL += " and iEngineID=@iEngineID";
                OleDbParameter parm = new OleDbParameter("@iEngineID", OleDbType.Integer);
                parm.Value = engineID;
                parms.Add(parm);
            }
            if (tokenType != null && tokenType.Length > 0)
            {
                strSQL += " and iTokenType=@iTokenType";
                OleDbParameter parm = new OleDbParameter("@iTokenType", OleDbType.Integer);
                parm.Value = tokenType;
                parms.Add(parm);
            }
            if (tokenSN != null && tokenSN.Length > 0)
            {
                strSQL += " and chTokenSN like @chTokenSN";
                OleDbParameter parm = new OleDbParameter("@chTokenSN", OleDbType.VarChar);
                // The value is wrapped in wildcards for a substring match. For example, "123"
                // becomes "%123%", which matches both "00123045" and "123".
                parm.Value = "%" + tokenSN + "%";
                parms.Add(parm);
            }

            strSQL += " order by iEngineID, iTokenType, chTokenSN";
            DataSet data = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                data = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, strSQL, parms.ToArray());
            }
            catch (Exception err)
            {
                // After a failure, data remains the empty DataSet above, so the caller gets the
                // empty DataTable created above.
                MessageBox.Show("操作数据库错误：" + err.ToString());
                System.Windows.Forms.Application.Exit();
            }
            if (data != null && data.Tables.Count > 0)
            {
                dt = data.Tables[0];
            }

            return dt;
        }

        /// <summary>
        /// Returns tokens whose death time falls within dtime days from now. With no dtime, it
        /// returns tokens whose death time has already passed.
        /// </summary>
        public DataTable GetTokenByTime(string engineID, string tokenType, string dtime)
        {
            string strSQL = "select * from token_stat where 1=1 ";
            string nowtime;
            nowtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            if (engineID != null && engineID.Length > 0)
            {
                // Convert.ToInt32 turns non-numeric text into a FormatException here, outside the
                // try. Only an integer is placed into the SQL text.
                strSQL += " and iEngineID=" + Convert.ToInt32(engineID);
            }
            if (tokenType != null && tokenType.Length > 0)
            {
                strSQL += " and iTokenType=" + Convert.ToInt32(tokenType);
            }
            if (dtime != null && dtime.Length > 0)
            {
                
                // dtime is a number of days. For example, "7" gives now plus 7 days, and the query
                // keeps death times strictly between now and then. A fraction such as "0.5" adds
                // 12 hours. These are string comparisons. They follow time order because the
                // fixed-width format runs from year down to second, as long as chDeathTime is
                // stored in the same format.
                dtime = DateTime.Now.AddDays(Convert.ToDouble(dtime)).ToString("yyyy-MM-dd HH:mm:ss");
                strSQL += " and chDeathTime < '" + dtime + "' and chDeathTime > '" + nowtime + "'";
            }
            else
            {
                // With no window, the bound is the current time, so only tokens whose death time
                // is earlier than now are selected.
                dtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                strSQL += " and chDeathTime < '" + dtime + "'";
            }
             
            strSQL += " order by iEngineID, iTokenType, chTokenSN";
            DataSet data = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                data = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, strSQL);
            }
            catch (Exception err)
            {
                MessageBox.Show("操作数据库错误：" + err.ToString());
                System.Windows.Forms.Application.Exit();
            }
            if (data != null && data.Tables.Count > 0)
            {
                dt = data.Tables[0];
            }

            return dt;
        }

        /// <summary>
        /// Copies every column of the reader's current row onto info. Callers must call Read first
        /// so that a row is current.
        /// </summary>
        public void CommonGet(Token_Stat info, OleDbDataReader reader)
        {
            if (info == null)
            {
                info = new Token_Stat();
            }
            // With a null reader, info is left unchanged.
            if (reader == null)
            {
                return;
            }

            try
            {
                // Integer columns use Convert.ToInt32, which throws InvalidCastException on
                // DBNull. String columns use ToString, which turns DBNull into an empty string.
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
            catch (Exception er)
            {
                // Rethrowing this way restarts the stack trace here. Get then rethrows it again to
                // its own caller.
                throw er;
            }
        }

    }
}
