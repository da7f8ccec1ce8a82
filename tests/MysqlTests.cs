/*
 * Runs each MySQL repository class (clients, RSA tokens, VAC tokens, token status, distribution,
 * branch and server config) against the shared test database through its interface, and checks
 * return codes and the rows read back. Every test class belongs to the "mysql" collection and
 * calls MysqlDb.Connect in its constructor, because SqlHelper.ConnectionString is static and one
 * test replaces it. The tests in this file each use their own serial numbers, ids or engine
 * numbers, so they do not collide with one another. RowExtensions gives typed access to
 * DataRowCollection rows for Assert.Single.
 */
using System;
using System.Collections;
using System.Data;
using RALNEZO.CommLib;
using RALNEZO.Database.DBData;
using RALNEZO.DBInterface;
using RALNEZO.DBMysql;
using RALNEZO.Model;
using Xunit;

namespace RALNEZO.Tests
{
	[Collection("mysql")]
	public class MysqlClientTests
	{
		public MysqlClientTests() { MysqlDb.Connect(); }

		static Client_Info Client(string id) { return new Client_Info { ChClientID = id, ChClientName = "name " + id }; }

		[Fact]
		public void ClientsAreInsertedListedAndDeleted()
		{
			IClient_Infos clients = new Client_Infos();
			int written = 0;
			// written receives the number of rows that were actually inserted.
			clients.BatchInsert(new ArrayList { Client("c1"), Client("c2") }, ref written);
			Assert.Equal(2, written);

			Client_Info got = clients.Get(Client("c1"));
			Assert.Equal("name c1", got.ChClientName);
			// Neither value is set by Client, so the insert fills in these defaults.
			Assert.Equal("00000000", got.ChMsgCodeKey);
			Assert.Equal("1", got.CTokenSync);
			// GetAll returns a DataTable, and the Select filter narrows it to this test's two
			// clients.
			Assert.Equal(2, clients.GetAll().Select("chClientID in ('c1','c2')").Length);

			Assert.Equal(0, clients.Delete(Client("c1")));
			Assert.Null(clients.Get(Client("c1")));
		}

		[Fact]
		public void AnExistingClientIsRefusedAndAMissingOneIsNotDeleted()
		{
			IClient_Infos clients = new Client_Infos();
			Assert.Equal(0, clients.Insert(Client("c3")));
			Assert.Equal((int)ErrorCode.E_ELEMENT_EXISTED, clients.Insert(Client("c3")));
			// written starts at 5, and the result of 1 shows that BatchInsert replaces the count
			// rather than adding to it; only c4 is new.
			int written = 5;
			clients.BatchInsert(new ArrayList { Client("c3"), Client("c4") }, ref written);
			Assert.Equal(1, written);
			// Deleting a client that does not exist returns E_UPDATE_FAILED instead of 0.
			Assert.Equal((int)ErrorCode.E_UPDATE_FAILED, clients.Delete(Client("nobody")));

			// the existence check cannot reach the database: a code, not an exception
			Microsoft.ApplicationBlocks.Data.SqlHelper.ConnectionString = "Server=127.0.0.1;Port=1;Database=ralnezo;Uid=ralnezo;Pwd=ralnezo;SslMode=None";
			// Nothing listens on port 1, so the insert fails to connect and returns E_DB; if the
			// assertion fails, the next test class constructor restores the connection anyway.
			Assert.Equal((int)ErrorCode.E_DB, clients.Insert(Client("c5")));
			MysqlDb.Connect();
		}
	}

	[Collection("mysql")]
	public class MysqlRsaTokenTests
	{
		public MysqlRsaTokenTests() { MysqlDb.Connect(); }

		static SDToken Token(string serial)
		{
			SDToken token = new SDToken();
			token.chSerialNum = serial;
			// The security block is a 244-character string.
			token.chSecurityBlock = new string('A', 244);
			token.dateBirth = new DateTime(2026, 1, 1, 8, 0, 0);
			token.dateDeath = new DateTime(2031, 1, 1, 8, 0, 0);
			return token;
		}

		[Fact]
		public void BatchInsertWritesEachNewToken()
		{
			IRsa_Tokens rsa = new Rsa_Tokens();
			int written = 0;
			rsa.BatchInsert(new ArrayList { Token("000000100001"), Token("000000100002") }, "1", ref written);
			Assert.Equal(2, written);
			// The serial already exists, so nothing is written, and written goes from 2 to 0.
			rsa.BatchInsert(new ArrayList { Token("000000100001") }, "1", ref written);
			Assert.Equal(0, written);

			SDToken got = rsa.Get("000000100001");
			// Token sets none of enabled, digits or interval, so the values 6 and 60 come from the
			// insert.
			Assert.True(got.bEnabled);
			Assert.Equal(6, got.iNumDigits);
			Assert.Equal(60, got.iInterval);
			// Inserting an existing serial returns DB_TOKEN_EXIST.
			Assert.Equal((int)ErrorCode.DB_TOKEN_EXIST, rsa.Insert(Token("000000100002")));
		}

		[Fact]
		public void BatchInsert1WritesStatusAndDistributionRows()
		{
			int branch = MysqlDb.Branch("rsa branch");
			IRsa_Tokens rsa = new Rsa_Tokens();
			int written = 0;
			// RSA rows use engine 2; the second call replaces written, so only its single row is
			// counted.
			rsa.BatchInsert1(new ArrayList { Token("000000200001") }, "888888", "0", "rsa branch", ref written);
			rsa.BatchInsert1(new ArrayList { Token("000000200002") }, "888888", "1", "", ref written);
			Assert.Equal(1, written);

			IToken_Stats stats = new Token_Stats();
			Token_Stat stat = stats.Get(2, "000000200001");
			// Passing "0" to BatchInsert1 gives CDisabled "1" and ChReserved "1", and passing "1"
			// gives "0" and "0".
			Assert.Equal("1", stat.CDisabled);
			Assert.Equal("1", stat.ChReserved);
			Assert.NotNull(new Token_Distributes().Get(2, "000000200001", branch));

			Token_Stat other = stats.Get(2, "000000200002");
			Assert.Equal("0", other.CDisabled);
			Assert.Equal("0", other.ChReserved);
			// An empty branch name writes no distribution row; count(*) is read through
			// Convert.ToInt64 because it is returned as a boxed integer.
			Assert.Equal(0L, Convert.ToInt64(MysqlDb.Scalar("select count(*) from token_distribute where chTokenSN=?p0", "000000200002")));
		}

		[Fact]
		public void UpdateRewritesTheToken()
		{
			IRsa_Tokens rsa = new Rsa_Tokens();
			Assert.Equal(0, rsa.Insert(Token("000000300001")));
			SDToken token = Token("000000300001");
			token.bEnabled = true;
			token.dateDeath = new DateTime(2032, 7, 1, 8, 0, 0);
			Assert.Equal(0, rsa.Update(token));

			SDToken got = rsa.Get("000000300001");
			Assert.True(got.bEnabled);
			Assert.Equal(token.dateDeath, got.dateDeath);
			// Updating a serial that is not stored returns DB_INSERT.
			Assert.Equal((int)ErrorCode.DB_INSERT, rsa.Update(Token("000000399999")));
		}

		[Fact]
		public void TokensAreReadByIdAndRangeAndDeleted()
		{
			IRsa_Tokens rsa = new Rsa_Tokens();
			foreach (string serial in new[] { "000000400001", "000000400002", "000000400003" })
				rsa.Insert(Token(serial));

			// Gets takes the serial without its six leading zeros, and both ends of the range are
			// included, so 400001 to 400002 returns two tokens.
			ArrayList range = rsa.Gets("400001", "400002");
			Assert.Equal(new[] { "000000400001", "000000400002" }, Serials(range));
			// With an empty upper bound, the first result is 400003.
			Assert.Equal("000000400003", Serials(rsa.Gets("400003", ""))[0]);
			Assert.Contains("000000400002", Serials(rsa.Gets()));

			SDToken first = (SDToken)range[0];
			Assert.Equal("000000400001", rsa.Get(first.iID).chSerialNum);
			Assert.Equal(0, rsa.Delete(first.iID));
			Assert.Null(rsa.Get(first.iID));
			// A second Delete of the same id returns DB_INSERT.
			Assert.Equal((int)ErrorCode.DB_INSERT, rsa.Delete(first.iID));

			rsa.BatchDelete(rsa.Gets("400002", "400003"));
			// Once the range is emptied, Gets returns null, not an empty list.
			Assert.Null(rsa.Gets("400001", "400003"));
		}

		static string[] Serials(ArrayList tokens)
		{
			string[] serials = new string[tokens.Count];
			for (int i = 0; i < tokens.Count; i++)
				serials[i] = ((SDToken)tokens[i]).chSerialNum;
			return serials;
		}
	}

	[Collection("mysql")]
	public class MysqlVacTokenTests
	{
		public MysqlVacTokenTests() { MysqlDb.Connect(); }

		static Vac_Token Token(string serial)
		{
			// Each serial ends in "X", which the status and distribution rows drop.
			return new Vac_Token { chSerial = serial, chAppName = "app", chDPFlags = "1", chBlob = "blob", chAuthMode = "0" };
		}

		[Fact]
		public void BatchInsertWritesTokensWithStatusAndDistributionRows()
		{
			int branch = MysqlDb.Branch("vac branch");
			IVac_Tokens vac = new Vac_Tokens();
			int written = 0;
			// The serial 5000000001X appears twice in the batch, so written is 2.
			vac.BatchInsert(new ArrayList { Token("5000000001X"), Token("5000000002X"), Token("5000000001X") }, "123456", "1", "vac branch", ref written);
			Assert.Equal(2, written);

			// VAC rows use engine 3 and the serial without its last character, while vac_token
			// keeps the full serial.
			Token_Stat stat = new Token_Stats().Get(3, "5000000001");
			Assert.Equal("0", stat.CDisabled);
			Assert.Equal("1", stat.ChReserved);
			Assert.NotNull(new Token_Distributes().Get(3, "5000000002", branch));
			Assert.Equal("blob", MysqlDb.Scalar("select chBlob from vac_token where chSerial=?p0", "5000000002X"));

			// a batch that stops partway reaches the caller
			Assert.ThrowsAny<ArgumentException>(() => vac.BatchInsert(new ArrayList { Token("5000000003X"), Token("500") }, "123456", "1", "", ref written));
			Assert.Equal(1, written);
		}
	}

	[Collection("mysql")]
	public class MysqlTokenStatTests
	{
		public MysqlTokenStatTests() { MysqlDb.Connect(); }

		static Token_Stat Stat(int engine, string serial, int type, string death)
		{
			return new Token_Stat
			{
				IEngineID = engine, ChTokenSN = serial, ITokenType = type, CDestroyed = "0", CDisabled = "0", CLost = "0", CLock = "0",
				CTempEnabled = "0", ChBirthTime = "2026-01-01 00:00:00", ChDeathTime = death, ChReserved = "0"
			};
		}

		/// <summary>
		/// Returns the current time shifted by the given number of days, in the same text format as
		/// the time columns; a negative count gives a time in the past.
		/// </summary>
		static string In(int days) { return DateTime.Now.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss"); }

		[Fact]
		public void StatusRowsAreInsertedReadAndUpdated()
		{
			IToken_Stats stats = new Token_Stats();
			Assert.Equal(0, stats.Insert(Stat(1, "600000000001", 0, In(100))));
			int written = 0;
			stats.BatchInsert(new ArrayList { Stat(1, "600000000002", 0, In(100)), Stat(1, "600000000003", 1, In(100)) }, ref written);
			Assert.Equal(2, written);

			// This Get overload takes the key as a Token_Stat holding the engine and the serial.
			Token_Stat stat = stats.Get(new Token_Stat { IEngineID = 1, ChTokenSN = "600000000003" });
			Assert.Equal(1, stat.ITokenType);
			stat.CLock = "1";
			stat.IErrorCounts = 3;
			Assert.Equal(0, stats.Update(stat));
			Assert.Equal(3, stats.Get(1, "600000000003").IErrorCounts);

			// A duplicate key gives E_DB, an update of an unknown serial gives E_UPDATE_FAILED,
			// and the engine is part of the key, so engine 2 finds nothing.
			Assert.Equal((int)ErrorCode.E_DB, stats.Insert(Stat(1, "600000000001", 0, In(100))));
			Assert.Equal((int)ErrorCode.E_UPDATE_FAILED, stats.Update(Stat(1, "699999999999", 0, In(100))));
			Assert.Null(stats.Get(2, "600000000001"));
		}

		[Fact]
		public void CountsAndServerThresholdAreRead()
		{
			IToken_Stats stats = new Token_Stats();
			// The count is compared with its earlier value because the database is shared.
			int before = stats.Get_TokenCount();
			stats.Insert(Stat(2, "610000000001", 0, In(100)));
			Assert.Equal(before + 1, stats.Get_TokenCount());
			// 5 is the threshold stored in server_config.
			Assert.Equal(5, stats.Get_INextTokenModel());
		}

		[Fact]
		public void SearchFiltersByEngineTypeAndSerial()
		{
			IToken_Stats stats = new Token_Stats();
			stats.Insert(Stat(1, "620000000001", 0, In(100)));
			stats.Insert(Stat(1, "620000000002", 1, In(100)));
			stats.Insert(Stat(3, "6200000003", 0, In(100)));

			// Empty engine and type strings do not filter, so "62000000" matches all three
			// serials, including the 10-character one for engine 3.
			Assert.Equal(3, stats.GetTokenBySearchCondition("", "", "62000000").Rows.Count);
			Assert.Equal(2, stats.GetTokenBySearchCondition("1", "", "62000000").Rows.Count);
			// Engine "1" with type "1" leaves only 620000000002.
			DataTable found = stats.GetTokenBySearchCondition("1", "1", "6200");
			Assert.Equal("620000000002", Assert.Single(found.Rows.Cast()).Field("chTokenSN"));
		}

		[Fact]
		public void ExpiryWindowListsTokensDueWithinTheDaysOrAlreadyExpired()
		{
			IToken_Stats stats = new Token_Stats();
			// Engine 7 is used only here, so the results are limited to these three rows.
			stats.Insert(Stat(7, "630000000001", 0, In(-1)));
			stats.Insert(Stat(7, "630000000002", 0, In(10)));
			stats.Insert(Stat(7, "630000000003", 0, In(40)));

			// With "30" days, only the token due in 10 days is listed, not the expired one or the
			// one due in 40 days.
			Assert.Equal("630000000002", Assert.Single(stats.GetTokenByTime("7", "", "30").Rows.Cast()).Field("chTokenSN"));
			// With "0" and no days, only the token that has already expired is listed.
			Assert.Equal("630000000001", Assert.Single(stats.GetTokenByTime("7", "0", "").Rows.Cast()).Field("chTokenSN"));
			Assert.Empty(stats.GetTokenByTime("7", "1", "30").Rows);
		}
	}

	[Collection("mysql")]
	public class MysqlDistributeBranchServerTests
	{
		public MysqlDistributeBranchServerTests() { MysqlDb.Connect(); }

		static Token_Distribute Distribute(string serial, int branch)
		{
			return new Token_Distribute { IEngineID = 1, ChTokenSN = serial, IBranchID = branch, ChDistributeTime = "2026-01-01 00:00:00", ChStateFlag = "", ChReserved = "" };
		}

		[Fact]
		public void DistributionRowsAreInsertedAndRead()
		{
			IToken_Distributes distributes = new Token_Distributes();
			Assert.Equal(0, distributes.Insert(Distribute("700000000001", 4)));
			int written = 0;
			// 700000000001 on branch 4 already exists, so only the new row is written.
			distributes.BatchInsert(new ArrayList { Distribute("700000000002", 4), Distribute("700000000001", 4) }, ref written);
			Assert.Equal(1, written);
			Assert.Equal(4, distributes.Get(1, "700000000002", 4).IBranchID);
			// The branch is part of the key, so branch 5 finds nothing.
			Assert.Null(distributes.Get(1, "700000000002", 5));
		}

		[Fact]
		public void BranchesAreFoundByName()
		{
			IBranch_Infos branches = new Branch_Infos();
			int id = MysqlDb.Branch("north");
			Assert.True(id > 0);
			Assert.Equal(id, branches.Get("north"));
			// An unknown branch name gives -1.
			Assert.Equal(-1, branches.Get("nowhere"));
			Assert.Single(branches.GetAll().Select("chBranchName='north'"));
		}

		[Fact]
		public void ServerSettingsAreReadAndTheSmsSettingsUpdated()
		{
			IServer_Configs configs = new Server_Configs();
			Server_Config config = new Server_Config { ISMCodeTime = 120, ISMSPort = 9100, ChSMSAddress = "sms.local" };
			// The update writes the SMS settings and sets cConfigModified to "1".
			Assert.Equal(0, configs.Update(config));
			DataRow row = configs.GetAll().Rows[0];
			Assert.Equal(120, Convert.ToInt32(row["iSMCodeTime"]));
			Assert.Equal("sms.local", row["chSMSAddress"]);
			Assert.Equal("1", row["cConfigModified"]);
			// A null config gives E_PARAM_NULL instead of an exception.
			Assert.Equal((int)ErrorCode.E_PARAM_NULL, configs.Update(null));
		}
	}

	static class RowExtensions
	{
		/// <summary>
		/// DataRowCollection is not generic, so this yields each row as a DataRow for Assert.Single
		/// and similar calls.
		/// </summary>
		public static System.Collections.Generic.IEnumerable<DataRow> Cast(this DataRowCollection rows)
		{
			foreach (DataRow row in rows)
				yield return row;
		}

		/// <summary>
		/// Returns the column's value as text; a DBNull value becomes an empty string.
		/// </summary>
		public static string Field(this DataRow row, string column) { return row[column].ToString(); }
	}
}
