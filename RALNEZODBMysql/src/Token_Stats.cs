/*
 * Reads and writes the token_stat table with MySQL parameters prefixed by '?'. Insert and Update
 * map the 21 Token_Stat properties onto parameters in the same order as the SQL column lists, and
 * report the outcome as ErrorCode values. BatchInsert opens one connection and passes it to Insert
 * for every item, counting the successes. The key lookups fetch a row by (iEngineID, chTokenSN)
 * and copy it into a Token_Stat through CommonGet. The search methods build SQL text from optional
 * filters and return a DataTable, and on a database error they show a message box and exit the
 * application.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.CommLib;
using RALNEZO.Model;


namespace RALNEZO.DBMysql
{
	/// <summary>
	/// Token_Stat。用于数据库操作。
	/// </summary>
	public class Token_Stats : RALNEZO.DBInterface.IToken_Stats
	{
        //插入语句
        protected const string SQL_TOKEN_STAT_INSERT = "insert into token_stat(" +
            "iEngineID," +
            "chTokenSN," +
            "iTokenType," +
            "iBindCount," +
            "cDestroyed," +
            "chDestroyedTime," +
            "cDisabled," +
            "chDisabledTime," +
            "cLost," +
            "chLostTime," +
            "cLock," +
            "chLockTime," +
            "chStaticPwd," +
            "cTempEnabled," +
            "chTempPwd," +
            "iErrorCounts," +
            "chServiceCode," +
            "chBirthTime," +
            "chDeathTime," +
            "chImportTime," +
            "chReserved" +
            ")" +
            " values(" +
            "?iEngineID," +
            "?chTokenSN," +
            "?iTokenType," +
            "?iBindCount," +
            "?cDestroyed," +
            "?chDestroyedTime," +
            "?cDisabled," +
            "?chDisabledTime," +
            "?cLost," +
            "?chLostTime," +
            "?cLock," +
            "?chLockTime," +
            "?chStaticPwd," +
            "?cTempEnabled," +
            "?chTempPwd," +
            "?iErrorCounts," +
            "?chServiceCode," +
            "?chBirthTime," +
            "?chDeathTime," +
            "?chImportTime," +
            "?chReserved)";

        /// <summary>
        /// The key columns also appear in the SET list. They use the same parameters as the WHERE
        /// clause, so they are rewritten with their current values, and only the row with that key
        /// changes.
        /// </summary>
        protected const string SQL_TOKEN_STAT_UPDATE = "update token_stat set " +
            "iEngineID=?iEngineID," +
            "chTokenSN=?chTokenSN," +
            "iTokenType=?iTokenType," +
            "iBindCount=?iBindCount," +
            "cDestroyed=?cDestroyed," +
            "chDestroyedTime=?chDestroyedTime," +
            "cDisabled=?cDisabled," +
            "chDisabledTime=?chDisabledTime," +
            "cLost=?cLost," +
            "chLostTime=?chLostTime," +
            "cLock=?cLock," +
            "chLockTime=?chLockTime," +
            "chStaticPwd=?chStaticPwd," +
            "cTempEnabled=?cTempEnabled," +
            "chTempPwd=?chTempPwd," +
            "iErrorCounts=?iErrorCounts," +
            "chServiceCode=?chServiceCode," +
            "chBirthTime=?chBirthTime," +
            "chDeathTime=?chDeathTime," +
            "chImportTime=?chImportTime," +
            "chReserved=?chReserved where " +
            "iEngineID=?iEngineID and " +
            "chTokenSN=?chTokenSN";
        
        /// <summary>
        /// Looks up one row by the pair iEngineID and chTokenSN; the Get overloads and their
        /// parameter arrays use exactly these two names.
        /// </summary>
        protected const string SQL_TOKEN_STAT_GET_BY_PK = "select * from token_stat where " +
            "iEngineID=?iEngineID and " +
            "chTokenSN=?chTokenSN ";

        /// <summary>
        /// Only the first row of server_config is read, by Get_INextTokenModel.
        /// </summary>
        protected const string SQL_SERVERCONFIG_GET_INEXTTOKENMODEL = "select * from server_config";
        protected const string SQL_TOKEN_STAT_COUNT = "select count(*) as countNum from token_stat";
        /// <summary>
        /// 批量插入
        /// </summary>
        /// <param name="token_Stats"></param>
        /// <param name="curWriteSum"></param>
        public void BatchInsert(ArrayList token_Stats, ref int curWriteSum)
        {
            // Reset first, so the caller sees 0 when the list is null or the connection cannot be
            // opened.
            curWriteSum = 0;
            if (token_Stats == null) {
                return;
            }

            // Insert returns codes and only throws for non-MySQL errors; curWriteSum counts the rows
            // written.
            try
            {
                // One connection is opened and shared by every Insert call in the loop, instead of
                // one connection per row.
                using (MySqlConnection cn = new MySqlConnection(SqlHelper.ConnectionString))
                {
                    cn.Open();
                    // Each element is cast to Token_Stat; an element of another type throws
                    // InvalidCastException, which the outer catch reports.
                    foreach(Token_Stat info in token_Stats) {
                        // Only E_SUCCESS results are counted, and a failed row does not stop the
                        // loop. For example, with 5 items of which one Insert returns E_DB,
                        // curWriteSum ends at 4.
                        if (Insert(info, cn) == (int)ErrorCode.E_SUCCESS)
                            curWriteSum++;
                    }
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                // If an exception stops the loop partway, curWriteSum keeps the count reached so
                // far, because it is passed by ref.
                MessageBox.Show("操作数据库错误：" + ex.ToString());
            }
        }


        /// <summary>
        /// 用data Model类来进行插入,如果要插入的类中有null 则那个值不会被插入
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public int Insert(Token_Stat info)
        {
            // A null connection tells the overload to run on its own connection built from
            // SqlHelper.ConnectionString.
            return Insert(info, null);
        }
        /// <summary>
        /// 用data Model类来进行插入,如果要插入的类中有null 则那个值不会被插入
        /// </summary>
        /// <param name="info">信息类</param>
        /// <param name="cn">数据库连接</param>
        /// <returns></returns>
        public int Insert(Token_Stat info, MySqlConnection cn)
        {
            int rt = (int)ErrorCode.E_SUCCESS;

            // Array positions 0 to 20 must follow the same order as the assignments below; the
            // sizes cap the VarString lengths, for example 12 for chTokenSN.
            MySqlParameter[] parms = {
                                       new MySqlParameter("?iEngineID", MySqlDbType.Int32),
                                       new MySqlParameter("?chTokenSN", MySqlDbType.VarString,12),
                                       new MySqlParameter("?iTokenType", MySqlDbType.Int32),
                                       new MySqlParameter("?iBindCount", MySqlDbType.Int32),
                                       new MySqlParameter("?cDestroyed", MySqlDbType.VarString,1),
                                       new MySqlParameter("?chDestroyedTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?cDisabled", MySqlDbType.VarString,1),
                                       new MySqlParameter("?chDisabledTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?cLost", MySqlDbType.VarString,1),
                                       new MySqlParameter("?chLostTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?cLock", MySqlDbType.VarString,1),
                                       new MySqlParameter("?chLockTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?chStaticPwd", MySqlDbType.VarString,100),
                                       new MySqlParameter("?cTempEnabled", MySqlDbType.VarString,1),
                                       new MySqlParameter("?chTempPwd", MySqlDbType.VarString,100),
                                       new MySqlParameter("?iErrorCounts", MySqlDbType.Int32),
                                       new MySqlParameter("?chServiceCode", MySqlDbType.VarString,100),
                                       new MySqlParameter("?chBirthTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?chDeathTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?chImportTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?chReserved", MySqlDbType.VarString,10)
                                   };
            // info must not be null: a NullReferenceException here is outside the try and is not a
            // MySqlException, so it reaches the caller.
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
				int rows=0;
                // Chooses between a new connection from the connection string and the caller's
                // open connection, which BatchInsert keeps open across calls.
                if (null== cn) {                    
					rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString,CommandType.Text, SQL_TOKEN_STAT_INSERT, parms); 
                }else {
					rows = SqlHelper.ExecuteNonQuery(cn,CommandType.Text, SQL_TOKEN_STAT_INSERT, parms); 
                }
                // An insert that runs without error but affects no rows is reported as
                // E_UPDATE_FAILED, not as success.
                if( rows <= 0 ) {
                    rt = (int)ErrorCode.E_UPDATE_FAILED;	//数据没有插入
                }
                return rt;
            }
            catch (MySqlException ex)
            {
                // Only MySqlException is caught and logged here; any other exception propagates to
                // the caller, which in BatchInsert reaches its outer catch.
                MyLog.Log("Insert data to token_stat error:" + ex.Message);
                return (int)ErrorCode.E_DB;	//Token对象已经存在
            }
        }

        /// <summary>
        /// 用data Model类来进行更新
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public int Update(Token_Stat info)
        {
            int rt = (int)ErrorCode.E_SUCCESS;
            // A null argument returns E_SUCCESS without touching the database.
            if (null == info)
            {
                return rt;
            }

            // Same parameter layout as in Insert, because SQL_TOKEN_STAT_UPDATE binds the same 21
            // names.
            MySqlParameter[] parms = {
                                       new MySqlParameter("?iEngineID", MySqlDbType.Int32),
                                       new MySqlParameter("?chTokenSN", MySqlDbType.VarString,12),
                                       new MySqlParameter("?iTokenType", MySqlDbType.Int32),
                                       new MySqlParameter("?iBindCount", MySqlDbType.Int32),
                                       new MySqlParameter("?cDestroyed", MySqlDbType.VarString,1),
                                       new MySqlParameter("?chDestroyedTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?cDisabled", MySqlDbType.VarString,1),
                                       new MySqlParameter("?chDisabledTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?cLost", MySqlDbType.VarString,1),
                                       new MySqlParameter("?chLostTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?cLock", MySqlDbType.VarString,1),
                                       new MySqlParameter("?chLockTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?chStaticPwd", MySqlDbType.VarString,100),
                                       new MySqlParameter("?cTempEnabled", MySqlDbType.VarString,1),
                                       new MySqlParameter("?chTempPwd", MySqlDbType.VarString,100),
                                       new MySqlParameter("?iErrorCounts", MySqlDbType.Int32),
                                       new MySqlParameter("?chServiceCode", MySqlDbType.VarString,100),
                                       new MySqlParameter("?chBirthTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?chDeathTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?chImportTime", MySqlDbType.VarString,20),
                                       new MySqlParameter("?chReserved", MySqlDbType.VarString,10)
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

				// When no row has the given iEngineID and chTokenSN, rows is 0 and the result is
				// E_UPDATE_FAILED.
				int rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_UPDATE, parms);
                if( rows <= 0 ) {
                    rt = (int)ErrorCode.E_UPDATE_FAILED;	//数据没有更新
                }
                return rt;
            }
            catch
            {
                // Unlike Insert, this catches every exception type, not only MySqlException, and
                // maps it to E_DB without logging it.
                return (int)ErrorCode.E_DB;	//更新失败
            }
        }

        /// <summary>
        /// 根据主键获得token对象
        /// </summary>
        /// <param name="iEngineID"></param>
        /// <param name="chTokenSN"></param>
        /// <returns></returns>
        public Token_Stat Get(int iEngineID, string chTokenSN)
        {
            MySqlParameter[] parms = {
											new MySqlParameter("?iEngineID", MySqlDbType.Int32)
											,new MySqlParameter("?chTokenSN", MySqlDbType.VarString, 12)
                                         };
			parms[0].Value = iEngineID;
			parms[1].Value = chTokenSN;
            // Stays null when no row matches the key, so callers must check for null.
            Token_Stat info = null;
            try
            {
				using (MySqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_GET_BY_PK, parms))
                {
                    // Only the first row returned is mapped into the result.
                    if (reader.Read())
                    {
                        info = new Token_Stat();
                        // CommonGet copies every column of the current row into info, so Read must
                        // have returned true before this call.
                        CommonGet(info, reader);
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return info;
        }

        /// <summary>
        /// 根据主键获得token对象
        /// </summary>
        /// <param name="token_Stat"></param>
        /// <returns></returns>
        public Token_Stat Get(Token_Stat token_Stat)
        {
            // A null argument returns null without querying the database.
            if (null == token_Stat)
            {
                return null;
            }
            MySqlParameter[] parms = {
											new MySqlParameter("?iEngineID", MySqlDbType.Int32)
											,new MySqlParameter("?chTokenSN", MySqlDbType.VarString, 12)
                                         };
			// Only the two key properties of the argument are used; the result is a separate
			// Token_Stat filled from the database.
			parms[0].Value = token_Stat.IEngineID;
			parms[1].Value = token_Stat.ChTokenSN;
            Token_Stat info = null;
            try
            {
				using (MySqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_GET_BY_PK, parms))
                {
                    if (reader.Read())
                    {
                        info = new Token_Stat();
                        CommonGet(info, reader);
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return info;
        }

        /// <summary>
        /// 获取INextTokenModel
        /// </summary>
        /// <returns></returns>
        public int Get_INextTokenModel()
        {
            // Returned when server_config has no rows; otherwise the value comes from the column
            // iNextTokencodeMode.
            int iNextTokenModel = 10;
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            // This call has no try block, so database errors propagate to the caller.
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_SERVERCONFIG_GET_INEXTTOKENMODEL);
            if (ds != null && ds.Tables.Count > 0)
            {
                dt = ds.Tables[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    iNextTokenModel = Convert.ToInt32(dt.Rows[0]["iNextTokencodeMode"].ToString());
                }
            }
            return iNextTokenModel;
        }

        /// <summary>
        /// 获得令牌数量
        /// </summary>
        /// <returns></returns>
        public int Get_TokenCount()
        {
            // select count(*) always returns one row, so when the query succeeds this initial
            // value is replaced by the count.
            int iCountNum = 10;
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_STAT_COUNT);
            if (ds != null && ds.Tables.Count > 0)
            {
                dt = ds.Tables[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    iCountNum = Convert.ToInt32(dt.Rows[0]["countNum"].ToString());
                }
            }
            return iCountNum;
        }

        /// <summary>
        /// 返回数据集
        /// </summary>
        /// <returns></returns>
        public DataTable GetTokenBySearchCondition(string engineID, string tokenType, string tokenSN)
        {
            // The always-true 1=1 lets each optional filter below start with " and" whatever
            // filters came before it.
            string strSQL = "select * from token_stat where 1=1 ";

            if (engineID != null && engineID.Length > 0)
            {
                // A non-numeric engineID makes Convert.ToInt32 throw FormatException before the
                // query runs, outside the try block.
                strSQL += " and iEngineID=" + Convert.ToInt32(engineID);
            }

            if (tokenType != null && tokenType.Length > 0)
            {
                strSQL += " and iTokenType=" + Convert.ToInt32(tokenType);
            }

            if (tokenSN != null && tokenSN.Length > 0)
            {
                // The LIKE pattern wraps the serial number in % on both sides, so any substring
                // matches. For example, "123" becomes "%123%" and matches "A1234".
                strSQL += " and chTokenSN like ?tokenSN";
            }
            strSQL += " order by iEngineID, iTokenType, chTokenSN";

            // The parameter is always created, even when the SQL has no ?tokenSN placeholder; when
            // tokenSN is null its value is "%%".
            MySqlParameter[] parms = {
                                        new MySqlParameter("?tokenSN", MySqlDbType.VarString)
                                     };
            parms[0].Value = "%" + tokenSN + "%";

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, strSQL, parms);
            }
            catch (Exception ex)
            {
                // A query error shows the exception text and then requests application exit; the
                // method still goes on and returns the empty dt.
                MessageBox.Show("操作数据库错误：" + ex.ToString());
                Application.Exit();
            }
            if (ds != null && ds.Tables.Count > 0)
            {
                dt = ds.Tables[0];
            }
            return dt;
        }

        public DataTable GetTokenByTime(string engineID, string tokenType, string dtime)
        {
            string strSQL = "select * from token_stat where 1=1 ";
            // The current time is formatted as yyyy-MM-dd HH:mm:ss; in this format, string order
            // matches time order, which the text comparisons on chDeathTime below depend on.
            string now_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            if (engineID != null && engineID.Length > 0)
            {
                strSQL += " and iEngineID=" + Convert.ToInt32(engineID);
            }

            if (tokenType != null && tokenType.Length > 0)
            {
                strSQL += " and iTokenType=" + Convert.ToInt32(tokenType);
            }

            if (dtime != null && dtime.Length > 0)
            {
                DateTime old_time = DateTime.Now; 
                // dtime is a number of days added to now. For example, "7" selects tokens whose
                // chDeathTime lies between now and 7 days from now. A negative value puts the
                // upper bound before now, so no row can match both conditions.
                DateTime new_time = old_time.AddDays(Convert.ToDouble(dtime));
                dtime = new_time.ToString("yyyy-MM-dd HH:mm:ss");

				strSQL += " and chDeathTime < '" + dtime +"' and chDeathTime > '" + now_time +"'";
			}
			else
			{
				// Without dtime, the filter keeps tokens whose chDeathTime is already earlier than
				// now.
				dtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                strSQL += " and chDeathTime < '" + dtime + "'";
            }

            strSQL += " order by iEngineID, iTokenType, chTokenSN";

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionString, CommandType.Text, strSQL);
            }
            catch (Exception ex)
            {
                // Same error handling as GetTokenBySearchCondition: a message box, an exit
                // request, then an empty table.
                MessageBox.Show("操作数据库错误：" + ex.ToString());
                Application.Exit();
            }
            if (ds != null && ds.Tables.Count > 0)
            {
                dt = ds.Tables[0];
            }
            return dt;
        }

        /// <summary>
        /// Copies the current reader row into info column by column; both Get overloads call it
        /// right after a successful Read.
        /// </summary>
        public void CommonGet(Token_Stat info, MySqlDataReader reader)
        {
            if (null == info)
            {
                info = new Token_Stat();
            }
            // A null reader leaves info unchanged.
            if (null == reader)
            {
                return;
            }
            try
            {
                // Convert.ToInt32 throws on a DBNull integer column, while ToString turns a DBNull
                // string column into an empty string.
                info.IEngineID=Convert.ToInt32(reader["iEngineID"]);
                info.ChTokenSN=reader["chTokenSN"].ToString();
                info.ITokenType=Convert.ToInt32(reader["iTokenType"]);
                info.IBindCount=Convert.ToInt32(reader["iBindCount"]);
                info.CDestroyed=reader["cDestroyed"].ToString();
                info.ChDestroyedTime=reader["chDestroyedTime"].ToString();
                info.CDisabled=reader["cDisabled"].ToString();
                info.ChDisabledTime=reader["chDisabledTime"].ToString();
                info.CLost=reader["cLost"].ToString();
                info.ChLostTime=reader["chLostTime"].ToString();
                info.CLock=reader["cLock"].ToString();
                info.ChLockTime=reader["chLockTime"].ToString();
                info.ChStaticPwd=reader["chStaticPwd"].ToString();
                info.CTempEnabled=reader["cTempEnabled"].ToString();
                info.ChTempPwd=reader["chTempPwd"].ToString();
                info.IErrorCounts=Convert.ToInt32(reader["iErrorCounts"]);
                info.ChServiceCode=reader["chServiceCode"].ToString();
                info.ChBirthTime=reader["chBirthTime"].ToString();
                info.ChDeathTime=reader["chDeathTime"].ToString();
                info.ChImportTime=reader["chImportTime"].ToString();
                info.ChReserved=reader["chReserved"].ToString();
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
