/*
 * Stores and reads token records in the SQL Server rsa_token table through SqlHelper, converting
 * between SDToken objects and row columns. Each insert first looks the serial up with Get and
 * skips tokens that already exist. It then sends a fixed 25-parameter set in which most columns
 * are constants; only the serial, the birth and death times, the security block and the enable
 * flag come from input. Birth and death times are stored as whole seconds since 1986-01-01 after
 * subtracting 8 hours, and CommonGet adds the 8 hours back when reading. BatchInsert1 also writes
 * a Token_Stat row for each newly inserted token, plus a Token_Distribute row when a branch is
 * found, all on one shared open connection.
 */
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;
using RALNEZO.Database.DBData;
using RALNEZO.Model;
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace RALNEZO.DBSqlServer
{
  public class Rsa_Tokens : IRsa_Tokens
  {
    /// <summary>
    /// Parameter names match the 25-element arrays built in Insert and Update, so adding a column
    /// means extending the array size and both lists together.
    /// </summary>
    protected const string SQL_TOKEN_INSERT = "insert into rsa_token(iSerialNumber,iDsInt,iLastLogin,iLenPrn,iBirth,iDeath,chReserved,chLoginID,chUserName,cHexPrn,cPcard,cNewPin,cEnabled,cAssigned,cTokenType,cPrnMode,chPrivateData,cDbFormat,cPinDisabled,chSerialNumber,chFirstName,iUserIndexInt,chUserIndexString,chDeviceID,chNickName) values(@iSerialNumber,@iDsInt,@iLastLogin,@iLenPrn,@iBirth,@iDeath,@chReserved,@chLoginID,@chUserName,@cHexPrn,@cPcard,@cNewPin,@cEnabled,@cAssigned,@cTokenType,@cPrnMode,@chPrivateData,@cDbFormat,@cPinDisabled,@chSerialNumber,@chFirstName,@iUserIndexInt,@chUserIndexString,@chDeviceID,@chNickName)";
    /// <summary>
    /// Rows are matched on the integer iSerialNumber, not on iID, so Update changes the row whose
    /// iSerialNumber equals the parsed chSerialNum.
    /// </summary>
    protected const string SQL_TOKEN_UPDATE = "update rsa_token set iDsInt=@iDsInt,iLastLogin=@iLastLogin,iLenPrn=@iLenPrn,iBirth=@iBirth,iDeath=@iDeath,chReserved=@chReserved,chLoginID=@chLoginID,chUserName=@chUserName,cHexPrn=@cHexPrn,cPcard=@cPcard,cNewPin=@cNewPin,cEnabled=@cEnabled,cAssigned=@cAssigned,cTokenType=@cTokenType,cPrnMode=@cPrnMode,chPrivateData=@chPrivateData,cDbFormat=@cDbFormat,cPinDisabled=@cPinDisabled,chSerialNumber=@chSerialNumber,chFirstName=@chFirstName,iUserIndexInt=@iUserIndexInt,chUserIndexString=@chUserIndexString,chDeviceID=@chDeviceID,chNickName=@chNickName where iSerialNumber=@iSerialNumber";
    protected const string SQL_TOKEN_GET_BY_ID = "select * from rsa_token where iID=@ID";
    protected const string SQL_TOKEN_GET_BY_SERIAL = "select * from rsa_token where chSerialNumber=@SerialNum";
    /// <summary>
    /// Both bounds are inclusive and compared as strings, so ordering follows the column's
    /// collation rather than numeric value.
    /// </summary>
    protected const string SQL_TOKEN_FROM_TO = "select * from rsa_token where chSerialNumber>=@SerialNum1 and chSerialNumber<=@SerialNum2 order by chSerialNumber asc";
    protected const string SQL_TOKEN_DELETE = "delete from rsa_token where iID=@ID";
    protected const string SQL_TOKEN_GETS = "select * from rsa_token order by chSerialNumber asc";

    /// <summary>
    /// Inserts every token over one shared connection and counts only the rows whose insert
    /// returned E_SUCCESS; existing serials and per-row database failures are skipped, not counted.
    /// </summary>
    public void BatchInsert(ArrayList tokens, string isEnable, ref int curWriteSum)
    {
      // The counter is reset before the null check, so a null list leaves curWriteSum at 0.
      curWriteSum = 0;
      if (tokens == null)
        return;
      try
      {
        using (SqlConnection cn = new SqlConnection(SqlHelper.ConnectionString))
        {
          cn.Open();
          foreach (SDToken token in tokens)
          {
            if (this.Insert(token, isEnable, cn) == (int)ErrorCode.E_SUCCESS)
              ++curWriteSum;
          }
          cn.Close();
        }
      }
      catch (Exception ex)
      {
        // A failure here, such as the connection not opening or a serial that cannot be parsed as
        // an int inside Insert, stops the loop and is shown in a dialog instead of propagating.
        // curWriteSum still holds the count reached before the failure.
        MessageBox.Show("操作数据库错误：" + ex.ToString());
      }
    }

    /// <summary>
    /// Same loop as BatchInsert, but each successful token insert is followed by its Token_Stat row
    /// and, when assignTO named a known branch, a Token_Distribute row. Errors are logged and
    /// rethrown.
    /// </summary>
    public void BatchInsert1(ArrayList tokens, string tempPassword, string isDisable, string assignTO, ref int curWriteSum)
    {
      Token_Stats tokenStats = new Token_Stats();
      RALNEZO.Model.Token_Stat infoStat = new RALNEZO.Model.Token_Stat();
      Branch_Infos branchInfos = new Branch_Infos();
      Token_Distributes tokenDistributes = new Token_Distributes();
      RALNEZO.Model.Token_Distribute tokenDistribute = new RALNEZO.Model.Token_Distribute();
      int iBranchID = 0;
      // The branch is looked up once before the loop; an empty assignTO, or any Get result of 0 or
      // less, means no distribution rows are written.
      if (assignTO != "")
        iBranchID = branchInfos.Get(assignTO);
      curWriteSum = 0;
      if (tokens == null)
        return;
      try
      {
        using (SqlConnection cn = new SqlConnection(SqlHelper.ConnectionString))
        {
          cn.Open();
          foreach (SDToken token in tokens)
          {
            // The isDisable argument is passed in Insert's isEnable position, so "1" produces an
            // enabled rsa_token row, and CreateTokenStat maps the same "1" to CDisabled "0".
            if (this.Insert(token, isDisable, cn) == (int)ErrorCode.E_SUCCESS)
            {
              infoStat = this.CreateTokenStat(token, isDisable, tempPassword, assignTO);
              tokenStats.Insert(infoStat, cn);
              if (iBranchID > 0)
              {
                tokenDistribute = this.CreateToken_Distribute(token, iBranchID);
                tokenDistributes.Insert(tokenDistribute, cn);
              }
              // The count rises only after the stat and distribution inserts return, so an
              // exception from either leaves that token inserted in rsa_token but not counted.
              ++curWriteSum;
            }
          }
          cn.Close();
        }
      }
      catch (Exception ex)
      {
        MyLog.Log("Insert data to rsa_token error:" + ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Builds the distribution record for one token with engine 2, unbound, and stamped with the
    /// current local time. Only the first 12 characters of the serial are used, so a shorter serial
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public RALNEZO.Model.Token_Distribute CreateToken_Distribute(SDToken token, int iBranchID)
    {
      return new RALNEZO.Model.Token_Distribute()
      {
        IEngineID = 2,
        IBranchID = iBranchID,
        ChTokenSN = token.chSerialNum.Substring(0, 12),
        IBindFlag = 0,
        ChDistributeTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
        ITokenType = 0,
        ChStateFlag = "",
        ChReserved = ""
      };
    }

    /// <summary>
    /// Builds the initial status record for a newly imported token. All state timestamps share one
    /// captured current time, and each password-like field is the uppercase MD5 hex of its text
    /// followed by a fixed salt.
    /// </summary>
    public RALNEZO.Model.Token_Stat CreateTokenStat(SDToken token, string isDisable, string temppassword, string assignTo)
    {
      RALNEZO.Model.Token_Stat token_Stat = new RALNEZO.Model.Token_Stat();
      string currentTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
      token_Stat.IEngineID = 2;
      // The 12-character serial prefix matches what Insert stores in chSerialNumber, so both
      // tables can be joined on it.
      token_Stat.ChTokenSN = token.chSerialNum.Substring(0, 12);
      token_Stat.ITokenType = 0;
      token_Stat.CDestroyed = "0";
      token_Stat.ChDestroyedTime = currentTime;
      // Inverts the flag: "1" stores CDisabled "0", and any other value, including null, stores
      // "1".
      if (isDisable == "1")
        token_Stat.CDisabled = "0";
      else
        token_Stat.CDisabled = "1";
      token_Stat.ChDisabledTime = currentTime;
      token_Stat.CLost = "0";
      token_Stat.ChLostTime = currentTime;
      token_Stat.CLock = "0";
      token_Stat.ChLockTime = currentTime;
      string salt = "032848";
      string staticPwdText = "000000" + salt;
      token_Stat.ChStaticPwd = Rsa_Tokens.MD5Code(staticPwdText);
      string tempPwdText = temppassword + salt;
      token_Stat.ChTempPwd = Rsa_Tokens.MD5Code(tempPwdText);
      token_Stat.CTempEnabled = "0";
      token_Stat.IErrorCounts = 0;
      string serviceCodeText = "1234567890987654321" + salt;
      token_Stat.ChServiceCode = Rsa_Tokens.MD5Code(serviceCodeText);
      // Subtracting 8 hours mirrors the shift Insert applies before converting to seconds. For
      // example, a birth of 2020-01-01 08:00:00 is written as 2020-01-01 00:00:00.
      token_Stat.ChBirthTime = token.dateBirth.AddHours(-8.0).ToString("yyyy-MM-dd HH:mm:ss");
      token_Stat.ChDeathTime = token.dateDeath.AddHours(-8.0).ToString("yyyy-MM-dd HH:mm:ss");
      token_Stat.ChImportTime = currentTime;
      // ChReserved records only whether an assignee was given ("1") or not ("0"), regardless of
      // whether that branch was found.
      if (assignTo != "")
        token_Stat.ChReserved = "1";
      else
        token_Stat.ChReserved = "0";
      return token_Stat;
    }

    /// <summary>
    /// Hashes the text bytes in the system's default ANSI code page, so the same string can hash
    /// differently on machines with other code pages. The result is always 32 uppercase hex
    /// characters: each byte is formatted as two lowercase digits, for example 0xAB as "ab", and
    /// the whole string is then uppercased.
    /// </summary>
    public static string MD5Code(string CryptText)
    {
      HashAlgorithm hashAlgorithm = new MD5CryptoServiceProvider();
      byte[] bytes = Encoding.Default.GetBytes(CryptText);
      byte[] hash = hashAlgorithm.ComputeHash(bytes);
      StringBuilder stringBuilder = new StringBuilder();
      foreach (byte num in hash)
        stringBuilder.AppendFormat("{0:x2}", num);
      return stringBuilder.ToString().ToUpper();
    }

    /// <summary>
    /// Passing a null connection makes Insert open its own connection through the connection
    /// string; the "0" flag writes the token disabled with empty login and user name.
    /// </summary>
    public int Insert(SDToken info)
    {
      return this.Insert(info, "0", null);
    }

    /// <summary>
    /// Returns an ErrorCode value rather than throwing for lookup and execution failures. Parsing
    /// the serial to an int happens outside the try blocks, so a non-numeric serial or one beyond
    /// Int32 range throws to the caller.
    /// </summary>
    protected int Insert(SDToken info, string isEnable, SqlConnection cn)
    {
      SDToken existing;
      try
      {
        // The existence check runs on a separate connection from cn, since Get always opens its
        // own through the connection string.
        existing = this.Get(info.chSerialNum);
      }
      catch
      {
        return (int)ErrorCode.E_DB;
      }
      if (existing != null)
        return (int)ErrorCode.E_ELEMENT_EXISTED;
      SqlParameter[] parameterValues = new SqlParameter[25];
      parameterValues[0] = new SqlParameter("@iSerialNumber", SqlDbType.Int);
      // The whole serial string is parsed, while chSerialNumber further down keeps only its first
      // 12 characters.
      parameterValues[0].Value = Convert.ToInt32(info.chSerialNum);
      parameterValues[1] = new SqlParameter("@iDsInt", SqlDbType.Int);
      parameterValues[1].Value = 60;
      parameterValues[2] = new SqlParameter("@iLastLogin", SqlDbType.Int);
      parameterValues[2].Value = 0;
      parameterValues[3] = new SqlParameter("@iLenPrn", SqlDbType.Int);
      parameterValues[3].Value = 6;
      parameterValues[4] = new SqlParameter("@iBirth", SqlDbType.Int);
      // Stores whole seconds from 1986-01-01 00:00:00 to the birth time minus 8 hours. For
      // example, a birth of 1986-01-02 08:00:00 gives 1986-01-02 00:00:00, which is 86400. The
      // DateTime goes through ToString and back, so it depends on the current culture parsing its
      // own output.
      parameterValues[4].Value = this.getSeconds("1986-01-01 00:00:00", info.dateBirth.AddHours(-8.0).ToString());
      parameterValues[5] = new SqlParameter("@iDeath", SqlDbType.Int);
      parameterValues[5].Value = this.getSeconds("1986-01-01 00:00:00", info.dateDeath.AddHours(-8.0).ToString());
      parameterValues[6] = new SqlParameter("@chReserved", SqlDbType.NVarChar, 12);
      parameterValues[6].Value = "";
      parameterValues[7] = new SqlParameter("@chLoginID", SqlDbType.NVarChar, 49);
      // When the flag is "1", chLoginID, chUserName and cEnabled are set together to "2", "rsa"
      // and "1"; any other value leaves login and user name empty and cEnabled "0".
      if (isEnable == "1")
        parameterValues[7].Value = "2";
      else
        parameterValues[7].Value = "";
      parameterValues[8] = new SqlParameter("@chUserName", SqlDbType.NVarChar, 25);
      if (isEnable == "1")
        parameterValues[8].Value = "rsa";
      else
        parameterValues[8].Value = "";
      parameterValues[9] = new SqlParameter("@cHexPrn", SqlDbType.NVarChar, 1);
      parameterValues[9].Value = "0";
      parameterValues[10] = new SqlParameter("@cPcard", SqlDbType.NVarChar, 1);
      parameterValues[10].Value = "0";
      parameterValues[11] = new SqlParameter("@cNewPin", SqlDbType.NVarChar, 1);
      parameterValues[11].Value = "1";
      parameterValues[12] = new SqlParameter("@cEnabled", SqlDbType.NVarChar, 1);
      if (isEnable == "1")
        parameterValues[12].Value = "1";
      else
        parameterValues[12].Value = "0";
      parameterValues[13] = new SqlParameter("@cAssigned", SqlDbType.NVarChar, 1);
      parameterValues[13].Value = "0";
      parameterValues[14] = new SqlParameter("@cTokenType", SqlDbType.NVarChar, 1);
      parameterValues[14].Value = "2";
      parameterValues[15] = new SqlParameter("@cPrnMode", SqlDbType.NVarChar, 1);
      parameterValues[15].Value = "0";
      parameterValues[16] = new SqlParameter("@chPrivateData", SqlDbType.NVarChar, 244);
      // The security block must be at least 244 characters long or Substring throws; only the
      // first 244 are stored.
      parameterValues[16].Value = info.chSecurityBlock.Substring(0, 244);
      parameterValues[17] = new SqlParameter("@cDbFormat", SqlDbType.NVarChar, 1);
      parameterValues[17].Value = "2";
      parameterValues[18] = new SqlParameter("@cPinDisabled", SqlDbType.NVarChar, 1);
      parameterValues[18].Value = "0";
      parameterValues[19] = new SqlParameter("@chSerialNumber", SqlDbType.NVarChar, 13);
      parameterValues[19].Value = info.chSerialNum.Substring(0, 12);
      parameterValues[20] = new SqlParameter("@chFirstName", SqlDbType.NVarChar, 50);
      parameterValues[20].Value = "";
      parameterValues[21] = new SqlParameter("@iUserIndexInt", SqlDbType.Int);
      parameterValues[21].Value = 0;
      parameterValues[22] = new SqlParameter("@chUserIndexString", SqlDbType.NVarChar, 12);
      parameterValues[22].Value = "";
      parameterValues[23] = new SqlParameter("@chDeviceID", SqlDbType.NVarChar, 24);
      parameterValues[23].Value = "";
      parameterValues[24] = new SqlParameter("@chNickName", SqlDbType.NVarChar, 24);
      parameterValues[24].Value = "";
      try
      {
        int rows;
        if (cn == null)
          rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_INSERT, parameterValues);
        else
          rows = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_INSERT, parameterValues);
        // A zero row count is reported as E_UPDATE_FAILED, and an execution exception as E_DB.
        return rows <= 0 ? (int)ErrorCode.E_UPDATE_FAILED : (int)ErrorCode.E_SUCCESS;
      }
      catch (Exception)
      {
        return (int)ErrorCode.E_DB;
      }
    }

    /// <summary>
    /// Parses both strings with the current culture and returns date2 minus date1 in seconds,
    /// rounded to an int. A difference beyond Int32 range, roughly 68 years, throws
    /// OverflowException, and date2 before date1 gives a negative value.
    /// </summary>
    public int getSeconds(string date1, string date2)
    {
      DateTime dateTime1 = Convert.ToDateTime(date1);
      DateTime dateTime2 = Convert.ToDateTime(date2);
      return Convert.ToInt32((dateTime2 - dateTime1).TotalSeconds);
    }

    /// <summary>
    /// Rewrites every column of the row matched by iSerialNumber. The login ID and user name are
    /// always set to "2" and "rsa", and only cEnabled follows the token's bEnabled flag.
    /// </summary>
    public int Update(SDToken info)
    {
      SqlParameter[] parameterValues = new SqlParameter[25];
      parameterValues[0] = new SqlParameter("@iSerialNumber", SqlDbType.Int);
      parameterValues[0].Value = Convert.ToInt32(info.chSerialNum);
      parameterValues[1] = new SqlParameter("@iDsInt", SqlDbType.Int);
      parameterValues[1].Value = 60;
      parameterValues[2] = new SqlParameter("@iLastLogin", SqlDbType.Int);
      parameterValues[2].Value = 0;
      parameterValues[3] = new SqlParameter("@iLenPrn", SqlDbType.Int);
      parameterValues[3].Value = 6;
      parameterValues[4] = new SqlParameter("@iBirth", SqlDbType.Int);
      parameterValues[4].Value = this.getSeconds("1986-01-01 00:00:00", info.dateBirth.AddHours(-8.0).ToString());
      parameterValues[5] = new SqlParameter("@iDeath", SqlDbType.Int);
      parameterValues[5].Value = this.getSeconds("1986-01-01 00:00:00", info.dateDeath.AddHours(-8.0).ToString());
      parameterValues[6] = new SqlParameter("@chReserved", SqlDbType.NVarChar, 12);
      parameterValues[6].Value = "";
      parameterValues[7] = new SqlParameter("@chLoginID", SqlDbType.NVarChar, 49);
      parameterValues[7].Value = "2";
      parameterValues[8] = new SqlParameter("@chUserName", SqlDbType.NVarChar, 25);
      parameterValues[8].Value = "rsa";
      parameterValues[9] = new SqlParameter("@cHexPrn", SqlDbType.NVarChar, 1);
      parameterValues[9].Value = "0";
      parameterValues[10] = new SqlParameter("@cPcard", SqlDbType.NVarChar, 1);
      parameterValues[10].Value = "0";
      parameterValues[11] = new SqlParameter("@cNewPin", SqlDbType.NVarChar, 1);
      parameterValues[11].Value = "1";
      parameterValues[12] = new SqlParameter("@cEnabled", SqlDbType.NVarChar, 1);
      parameterValues[12].Value = (info.bEnabled ? "1" : "0");
      parameterValues[13] = new SqlParameter("@cAssigned", SqlDbType.NVarChar, 1);
      parameterValues[13].Value = "0";
      parameterValues[14] = new SqlParameter("@cTokenType", SqlDbType.NVarChar, 1);
      parameterValues[14].Value = "2";
      parameterValues[15] = new SqlParameter("@cPrnMode", SqlDbType.NVarChar, 1);
      parameterValues[15].Value = "0";
      parameterValues[16] = new SqlParameter("@chPrivateData", SqlDbType.NVarChar, 244);
      // Unlike Insert, the whole security block is passed without taking a substring.
      parameterValues[16].Value = info.chSecurityBlock;
      parameterValues[17] = new SqlParameter("@cDbFormat", SqlDbType.NVarChar, 1);
      parameterValues[17].Value = "2";
      parameterValues[18] = new SqlParameter("@cPinDisabled", SqlDbType.NVarChar, 1);
      parameterValues[18].Value = "0";
      parameterValues[19] = new SqlParameter("@chSerialNumber", SqlDbType.NVarChar, 13);
      parameterValues[19].Value = info.chSerialNum.Substring(0, 12);
      parameterValues[20] = new SqlParameter("@chFirstName", SqlDbType.NVarChar, 50);
      parameterValues[20].Value = "";
      parameterValues[21] = new SqlParameter("@iUserIndexInt", SqlDbType.Int);
      parameterValues[21].Value = 0;
      parameterValues[22] = new SqlParameter("@chUserIndexString", SqlDbType.NVarChar, 12);
      parameterValues[22].Value = "";
      parameterValues[23] = new SqlParameter("@chDeviceID", SqlDbType.NVarChar, 24);
      parameterValues[23].Value = "";
      parameterValues[24] = new SqlParameter("@chNickName", SqlDbType.NVarChar, 24);
      parameterValues[24].Value = "";
      try
      {
        // Returns E_UPDATE_FAILED when no row has that iSerialNumber, and E_DB on any execution
        // error.
        return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_UPDATE, parameterValues) <= 0 ? (int)ErrorCode.E_UPDATE_FAILED : (int)ErrorCode.E_SUCCESS;
      }
      catch
      {
        return (int)ErrorCode.E_DB;
      }
    }

    /// <summary>
    /// Returns the first row with the given iID, or null when none matches; query errors propagate
    /// to the caller.
    /// </summary>
    public SDToken Get(int id)
    {
      SqlParameter[] parameterValues = new SqlParameter[1]
      {
        new SqlParameter("@ID", SqlDbType.Int)
        {
          Value = id
        }
      };
      SDToken info = null;
      try
      {
        using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_GET_BY_ID, parameterValues))
        {
          if (reader.Read())
          {
            info = new SDToken();
            Rsa_Tokens.CommonGet(info, reader);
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

    public SDToken Get(string tokenSerial)
    {
      SqlParameter[] parameterValues = new SqlParameter[1]
      {
        new SqlParameter("@SerialNum", SqlDbType.NVarChar, 12)
        {
          // Only the first 12 characters are searched, matching how Insert stores chSerialNumber;
          // a null or shorter serial throws before the query runs.
          Value = tokenSerial.Substring(0, 12)
        }
      };
      SDToken info = null;
      try
      {
        using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_GET_BY_SERIAL, parameterValues))
        {
          if (reader.Read())
          {
            info = new SDToken();
            Rsa_Tokens.CommonGet(info, reader);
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
    /// Returns tokens whose serials fall between the two formatted bounds, ordered by serial. An
    /// empty second bound uses Common.GetMaxTokenCode() as the upper limit.
    /// </summary>
    public ArrayList Gets(string tokenSerial1, string tokenSerial2)
    {
      SqlParameter[] parameterValues = new SqlParameter[2]
      {
        new SqlParameter("@SerialNum1", SqlDbType.NVarChar, 12)
        {
          Value = Common.FormTokenCode(tokenSerial1)
        },
        new SqlParameter("@SerialNum2", SqlDbType.NVarChar, 12)
        {
          Value = (tokenSerial2.Length > 0 ? Common.FormTokenCode(tokenSerial2) : Common.GetMaxTokenCode())
        }
      };
      ArrayList arrayList = null;
      try
      {
        using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_FROM_TO, parameterValues))
        {
          // When the reader has no rows the list is never created, so the method returns null
          // rather than an empty list.
          if (reader.HasRows)
            arrayList = new ArrayList();
          while (reader.Read())
          {
            SDToken info = new SDToken();
            Rsa_Tokens.CommonGet(info, reader);
            arrayList.Add(info);
          }
          reader.Close();
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
      return arrayList;
    }

    /// <summary>
    /// Deletes each token by iID over one shared connection. Each Delete result is ignored, so rows
    /// that fail are skipped silently, while a failure to open the connection propagates.
    /// </summary>
    public void BatchDelete(ArrayList infos)
    {
      if (infos == null)
        return;
      using (SqlConnection cn = new SqlConnection(SqlHelper.ConnectionString))
      {
        cn.Open();
        foreach (SDToken info in infos)
          this.Delete(info.iID, cn);
        cn.Close();
      }
    }

    /// <summary>
    /// Uses its own connection, with the same ErrorCode results as the batch path.
    /// </summary>
    public int Delete(int id)
    {
      return this.Delete(id, null);
    }

    protected int Delete(int id, SqlConnection cn)
    {
      SqlParameter[] parameterValues = new SqlParameter[1]
      {
        new SqlParameter("@ID", SqlDbType.Int)
        {
          Value = id
        }
      };
      try
      {
        int rows;
        if (cn == null)
          rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_DELETE, parameterValues);
        else
          rows = SqlHelper.ExecuteNonQuery(cn, CommandType.Text, SQL_TOKEN_DELETE, parameterValues);
        // Deleting an iID that does not exist gives zero rows and so E_UPDATE_FAILED.
        return rows <= 0 ? (int)ErrorCode.E_UPDATE_FAILED : (int)ErrorCode.E_SUCCESS;
      }
      catch
      {
        return (int)ErrorCode.E_DB;
      }
    }

    /// <summary>
    /// Reads the whole table ordered by serial; like the ranged Gets, it returns null when the
    /// table is empty.
    /// </summary>
    public ArrayList Gets()
    {
      ArrayList arrayList = null;
      try
      {
        using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionString, CommandType.Text, SQL_TOKEN_GETS))
        {
          if (reader.HasRows)
            arrayList = new ArrayList();
          while (reader.Read())
          {
            SDToken info = new SDToken();
            Rsa_Tokens.CommonGet(info, reader);
            arrayList.Add(info);
          }
          reader.Close();
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
      return arrayList;
    }

    /// <summary>
    /// Copies the reader's current row into info and undoes Insert's time encoding by adding the
    /// stored seconds to 1986-01-01 and then 8 hours. For example, iBirth 86400 reads back as
    /// 1986-01-02 08:00:00.
    /// </summary>
    public static void CommonGet(SDToken info, SqlDataReader reader)
    {
      if (info == null)
        info = new SDToken();
      if (reader == null)
        return;
      try
      {
        info.iID = Convert.ToInt32(reader["iID"]);
        // The serial read back is the 12-character chSerialNumber column, not the integer
        // iSerialNumber.
        info.chSerialNum = reader["chSerialNumber"].ToString();
        info.dateBirth = Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(Convert.ToInt32(reader["iBirth"])).AddHours(8.0);
        info.dateDeath = Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(Convert.ToInt32(reader["iDeath"])).AddHours(8.0);
        info.chNickname = reader["chNickName"].ToString();
        info.iNumDigits = Convert.ToInt32(reader["iLenPrn"]);
        info.btDBFormat = Convert.ToByte(reader["cDbFormat"]);
        info.chDeviceID = reader["chDeviceID"].ToString();
        info.iInterval = Convert.ToInt32(reader["iDsInt"]);
        // Flag columns are parsed as integers, so "0" becomes false, any other number true, and a
        // non-numeric value throws FormatException.
        info.bNewPINMode = Convert.ToBoolean(Convert.ToInt32(reader["cNewPin"]));
        info.bPcard = Convert.ToBoolean(Convert.ToInt32(reader["cPcard"]));
        info.bPinDisabledFlag = Convert.ToBoolean(Convert.ToInt32(reader["cPinDisabled"]));
        // The user ID is not read from the row and is always 0.
        info.iUserID = 0;
        info.bEnabled = Convert.ToBoolean(Convert.ToInt32(reader["cEnabled"]));
        info.bHexPrn = Convert.ToBoolean(Convert.ToInt32(reader["cHexPrn"]));
        // Rows written by Insert have iLastLogin 0, which reads back as 1986-01-01 08:00:00.
        info.dateLastLogin = Convert.ToDateTime("1986-01-01 00:00:00").AddSeconds(Convert.ToInt32(reader["iLastLogin"])).AddHours(8.0);
        info.iNextTCodeStatus = Convert.ToInt32(reader["cPrnMode"]);
        info.iType = Convert.ToInt32(reader["cTokenType"]);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
  }
}
