/*
 * Builds encrypted seed files with SeedFile in a per-test temporary directory, imports them
 * through IDC_Tokens.ImportSeeds, and reads back the token, status and distribution rows that the
 * import writes. The constructor connects, creates the directory and writes the key file, and
 * Dispose removes the directory, so each test starts with fresh files. The class joins the "mysql"
 * collection, so it runs serially with the other database tests.
 */
using System;
using System.IO;
using System.Text;
using RALNEZO.CommLib;
using RALNEZO.DBInterface;
using RALNEZO.DBMysql;
using RALNEZO.Model;
using Xunit;

namespace RALNEZO.Tests
{
	[Collection("mysql")]
	public class MysqlDcTokenTests : IDisposable
	{
		/// <summary>
		/// The Guid in "N" format is 32 hex digits with no hyphens, so every instance gets its own
		/// directory.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "ralnezo-seeds-" + Guid.NewGuid().ToString("N"));
		readonly string seeds, key;

		public MysqlDcTokenTests()
		{
			MysqlDb.Connect();
			Directory.CreateDirectory(dir);
			seeds = Path.Combine(dir, "tokens.seeds");
			key = Path.Combine(dir, "tokens.key");
			// These 16 key bytes are the ones handed to SeedFile.Write, so ImportSeeds can decrypt
			// what was written until a test overwrites the key file.
			File.WriteAllBytes(key, Encoding.ASCII.GetBytes("0123456789abcdef"));
		}

		public void Dispose() { Directory.Delete(dir, true); }

		[Fact]
		public void ImportSeedsWritesEachTokenWithItsStatusAndDistributionRows()
		{
			int branch = MysqlDb.Branch("dc branch");
			SeedFile.Write(seeds, File.ReadAllBytes(key), SeedFile.Record(800000001), SeedFile.Record(800000002), SeedFile.Record(800000003));
			IDC_Tokens dc = new DC_Tokens();
			int total = 0, cur = 0, written = 0;
			// A return of 0 means success; the three ref counters report records in the file,
			// records read and rows written, so three records give 3, 3, 3.
			Assert.Equal(0, dc.ImportSeeds(seeds, key, "1", "1234", "888888", "dc branch", ref total, ref cur, ref written));
			Assert.Equal(new[] { 3, 3, 3 }, new[] { total, cur, written });

			DC_Token token = dc.Get(800000002);
			Assert.Equal("800000002", token.ChSerialNumber);
			Assert.Equal("7", token.CHardwareToken);
			Assert.Equal("first", token.ChUserFirstName);
			// The private data is stored as Base64 text, so the stored bytes are decoded back to a
			// string and compared with the Base64 of the record's bytes.
			Assert.Equal(Convert.ToBase64String(SeedFile.Record(800000002).chPrivateData), Encoding.Default.GetString(token.ChPrivateData));
			// isDisable "1": login, PIN, threshold from server_config and PIN-disabled flag are set first
			Assert.Equal(new[] { "RALNEZO", "1", "1234", "1" }, new[] { token.ChUserLoginID, token.CEnabled, token.ChReserved, token.CPinDisabled });
			// The threshold of 5 comes from server_config, the same value Get_INextTokenModel
			// reads.
			Assert.Equal(5, token.INextTokencodeModeThreshold);

			// Engine 1 is used for DC tokens, and the token type 1 comes from the record's
			// cTokenType.
			Token_Stat stat = new Token_Stats().Get(1, "800000002");
			Assert.Equal(1, stat.ITokenType);
			Assert.Equal("0", stat.CDisabled);
			Assert.Equal("2031-01-01 00:00:00", stat.ChDeathTime);
			byte[] urgency = new byte[16];
			// The expected service code is the MD5Code of the 16-byte urgency password followed by
			// a fixed text.
			DCSH_SAE_Api.DCSHSAGetUrgencyPassWord(SeedFile.Record(800000002), urgency);
			Assert.Equal(DC_Tokens.MD5Code(Encoding.ASCII.GetString(urgency) + "STATIC_PASSWORD_PLACEHOLDER"), stat.ChServiceCode);
			// The distribution row is keyed by engine, serial and the id that MysqlDb.Branch
			// returned for the branch name passed to ImportSeeds.
			Assert.Equal(1, new Token_Distributes().Get(1, "800000002", branch).ITokenType);
		}

		[Fact]
		public void ImportWithoutDisableStoresRecordsAsRead()
		{
			SeedFile.Write(seeds, File.ReadAllBytes(key), SeedFile.Record(810000001));
			IDC_Tokens dc = new DC_Tokens();
			int total = 0, cur = 0, written = 0;
			Assert.Equal(0, dc.ImportSeeds(seeds, key, "0", "1234", "888888", "", ref total, ref cur, ref written));
			DC_Token token = dc.Get(810000001);
			// With isDisable "0", the login, enabled, reserved and PIN-disabled fields keep the
			// empty or zero values of the record.
			Assert.Equal(new[] { "", "0", "", "0" }, new[] { token.ChUserLoginID, token.CEnabled, token.ChReserved, token.CPinDisabled });
			Assert.Equal("1", new Token_Stats().Get(1, "810000001").CDisabled);
		}

		[Fact]
		public void AMissingSeedFileOrAWrongKeyWritesNothing()
		{
			IDC_Tokens dc = new DC_Tokens();
			int total = 0, cur = 0, written = 0;
			// A missing seed file fails before any record is counted, so total stays 0.
			Assert.NotEqual(0, dc.ImportSeeds(Path.Combine(dir, "none.seeds"), key, "0", "", "", "", ref total, ref cur, ref written));
			Assert.Equal(0, total);

			SeedFile.Write(seeds, File.ReadAllBytes(key), SeedFile.Record(820000001), SeedFile.Record(820000002));
			// The key file is replaced after encryption, so the header is still read (total 2) but
			// no record decrypts (written 0).
			File.WriteAllBytes(key, Encoding.ASCII.GetBytes("fedcba9876543210"));
			Assert.NotEqual(0, dc.ImportSeeds(seeds, key, "0", "", "", "", ref total, ref cur, ref written));
			Assert.Equal(new[] { 2, 0 }, new[] { total, written });
			Assert.NotEqual(0, dc.ImportSeeds(seeds, Path.Combine(dir, "none.key"), "0", "", "", "", ref total, ref cur, ref written));
			// Neither failure leaves a token or a status row behind.
			Assert.Null(dc.Get(820000001));
			Assert.Null(new Token_Stats().Get(1, "820000001"));
		}

		[Fact]
		public void RecordsAreBatchInsertedOnceAndReadBySerial()
		{
			IDC_Tokens dc = new DC_Tokens();
			int written = 0;
			// BatchInsert takes records directly, so it skips reading the file and decrypting.
			dc.BatchInsert(new[] { SeedFile.Record(830000001), SeedFile.Record(830000002) }, "888888", "0", "", ref written);
			Assert.Equal(2, written);
			Assert.Equal(60, dc.Get(830000001).IInterval);
			// A duplicate serial yields E_DB rather than an exception.
			Assert.Equal((int)ErrorCode.E_DB, dc.Insert(SeedFile.Record(830000002)));
			Assert.Null(dc.Get(839999999));
		}
	}
}
