/*
 * Checks, without a database server, the status and distribution rows that each back end's RSA,
 * VAC and DC token classes build for an imported token. Each theory runs once per back end,
 * reached through an extern alias, and is paired with the static password its hashes are expected
 * to end with. Each token is checked disabled with an assignee and then enabled without one.
 */
extern alias sqlserver;
extern alias oracle;
extern alias db2;
extern alias access;
using System;
using System.Security.Cryptography;
using System.Text;
using RALNEZO.CommLib;
using RALNEZO.Database.DBData;
using RALNEZO.DBInterface;
using RALNEZO.Model;
using Xunit;

namespace RALNEZO.Tests
{
	/// <summary>
	/// The status and distribution rows each back end makes for an imported token: rules that need no server.
	/// Each back end hashes with its own static password.
	/// </summary>
	public class ImportRulesTests
	{
		/// <summary>
		/// The DB2 RSA class is expected to hash with a different static password from the others.
		/// </summary>
		public static TheoryData<IRsa_Tokens, string> RsaBackEnds = new TheoryData<IRsa_Tokens, string>
		{
			{ new RALNEZO.DBMysql.Rsa_Tokens(), "032848" },
			{ new sqlserver::RALNEZO.DBSqlServer.Rsa_Tokens(), "032848" },
			{ new oracle::RALNEZO.DBOracle.Rsa_Tokens(), "032848" },
			{ new db2::RALNEZO.DBDB2.Rsa_Tokens(), "SALT_PLACEHOLDER" },
			{ new access::RALNEZO.DBAccess.Rsa_Tokens(), "032848" },
		};

		public static TheoryData<IVac_Tokens, string> VacBackEnds = new TheoryData<IVac_Tokens, string>
		{
			{ new RALNEZO.DBMysql.Vac_Tokens(), "032848" },
			{ new sqlserver::RALNEZO.DBSqlServer.Vac_Tokens(), "032848" },
			{ new db2::RALNEZO.DBDB2.Vac_Tokens(), "032848" },
		};

		/// <summary>
		/// For DC, the MySQL and Access classes are expected to use static passwords other than the
		/// one the rest share.
		/// </summary>
		public static TheoryData<IDC_Tokens, string> DcBackEnds = new TheoryData<IDC_Tokens, string>
		{
			{ new RALNEZO.DBMysql.DC_Tokens(), "STATIC_PASSWORD_PLACEHOLDER" },
			{ new sqlserver::RALNEZO.DBSqlServer.DC_Tokens(), "032848" },
			{ new oracle::RALNEZO.DBOracle.DC_Tokens(), "032848" },
			{ new db2::RALNEZO.DBDB2.DC_Tokens(), "032848" },
			{ new access::RALNEZO.DBAccess.DC_Tokens(), "SALT_PLACEHOLDER" },
		};

		/// <summary>
		/// Produces upper-case hex of the MD5 of the text in the default encoding, with
		/// BitConverter's dashes removed, which is the form the rows must hold.
		/// </summary>
		static string Md5(string text)
		{
			using (MD5 md5 = MD5.Create())
				return BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(text))).Replace("-", "");
		}

		/// <summary>
		/// Each new token must carry MD5 of 000000, of the temporary password and of the service
		/// code, each with the salt appended, and its destroyed, lost, lock and temp-enabled flags
		/// must all be 0.
		/// </summary>
		static void AssertPasswords(Token_Stat stat, string salt, string serviceCode)
		{
			Assert.Equal(Md5("000000" + salt), stat.ChStaticPwd);
			Assert.Equal(Md5("888888" + salt), stat.ChTempPwd);
			Assert.Equal(Md5(serviceCode + salt), stat.ChServiceCode);
			Assert.Equal(new[] { "0", "0", "0", "0" }, new[] { stat.CDestroyed, stat.CLost, stat.CLock, stat.CTempEnabled });
		}

		[Theory, MemberData(nameof(RsaBackEnds))]
		public void RsaTokenRows(IRsa_Tokens rsa, string salt)
		{
			SDToken token = new SDToken();
			// For this 13-character serial the expected code is its first twelve characters, which
			// is how Common.FormTokenCode cuts a longer serial.
			token.chSerialNum = "0000001234567";
			// These 08:00 times are expected back as 00:00 of the same day.
			token.dateBirth = new DateTime(2026, 1, 1, 8, 0, 0);
			token.dateDeath = new DateTime(2031, 1, 1, 8, 0, 0);

			// isDisable "0" with an assignee gives CDisabled and ChReserved of 1, and the RSA
			// service code is a fixed string, not derived from the token.
			Token_Stat stat = rsa.CreateTokenStat(token, "0", "888888", "branch");
			Assert.Equal(2, stat.IEngineID);
			Assert.Equal("000000123456", stat.ChTokenSN);
			Assert.Equal(0, stat.ITokenType);
			Assert.Equal(new[] { "1", "1" }, new[] { stat.CDisabled, stat.ChReserved });
			Assert.Equal(new[] { "2026-01-01 00:00:00", "2031-01-01 00:00:00" }, new[] { stat.ChBirthTime, stat.ChDeathTime });
			AssertPasswords(stat, salt, "1234567890987654321");

			Token_Stat enabled = rsa.CreateTokenStat(token, "1", "888888", "");
			Assert.Equal(new[] { "0", "0" }, new[] { enabled.CDisabled, enabled.ChReserved });

			Token_Distribute distribute = rsa.CreateToken_Distribute(token, 7);
			Assert.Equal(new object[] { 2, "000000123456", 7, 0, 0 },
				new object[] { distribute.IEngineID, distribute.ChTokenSN, distribute.IBranchID, distribute.IBindFlag, distribute.ITokenType });
		}

		[Theory, MemberData(nameof(VacBackEnds))]
		public void VacTokenRows(IVac_Tokens vac, string salt)
		{
			Token_Stat stat = vac.CreateTokenStat("5000000001", "0", "888888", "branch");
			Assert.Equal(3, stat.IEngineID);
			Assert.Equal("5000000001", stat.ChTokenSN);
			Assert.Equal(new[] { "1", "1" }, new[] { stat.CDisabled, stat.ChReserved });
			// VAC tokens are given no dates, so only the death time's year is checked, which must
			// be five years from now.
			Assert.Equal(DateTime.Now.AddYears(5).Year, DateTime.Parse(stat.ChDeathTime).Year);
			AssertPasswords(stat, salt, "1234567890987654321");
			Token_Stat enabled = vac.CreateTokenStat("5000000001", "1", "888888", "");
			Assert.Equal(new[] { "0", "0" }, new[] { enabled.CDisabled, enabled.ChReserved });

			Token_Distribute distribute = vac.CreateToken_Distribute("5000000001", 7);
			Assert.Equal(new object[] { 3, "5000000001", 7, 0, 0 },
				new object[] { distribute.IEngineID, distribute.ChTokenSN, distribute.IBranchID, distribute.IBindFlag, distribute.ITokenType });
		}

		[Theory, MemberData(nameof(DcBackEnds))]
		public void DcTokenRows(IDC_Tokens dc, string salt)
		{
			// The expected service code comes from DCSHSAGetUrgencyPassWord on this same record,
			// so it follows whatever private data the record holds.
			DCSHPDATA hardware = SeedFile.Record(800000001);
			byte[] urgency = new byte[16];
			DCSH_SAE_Api.DCSHSAGetUrgencyPassWord(hardware, urgency);

			Token_Stat stat = dc.CreateTokenStat(hardware, "0", "888888", "branch");
			Assert.Equal(1, stat.IEngineID);
			// The DC serial appears as plain decimal, not padded to twelve digits.
			Assert.Equal("800000001", stat.ChTokenSN);
			// ITokenType 1 is expected for this record, and 0 once cHardwareToken is set to 0
			// below.
			Assert.Equal(1, stat.ITokenType);
			Assert.Equal(new[] { "1", "1" }, new[] { stat.CDisabled, stat.ChReserved });
			Assert.Equal(new[] { "2026-01-01 00:00:00", "2031-01-01 00:00:00" }, new[] { stat.ChBirthTime, stat.ChDeathTime });
			AssertPasswords(stat, salt, Encoding.ASCII.GetString(urgency));

			DCSHPDATA software = SeedFile.Record(800000002);
			software.cHardwareToken = (char)0;
			Token_Stat enabled = dc.CreateTokenStat(software, "1", "888888", "");
			Assert.Equal(new object[] { 0, "0", "0" }, new object[] { enabled.ITokenType, enabled.CDisabled, enabled.ChReserved });

			Token_Distribute distribute = dc.CreateToken_Distribute(hardware, 7);
			Assert.Equal(new object[] { 1, "800000001", 7, 0, 1 },
				new object[] { distribute.IEngineID, distribute.ChTokenSN, distribute.IBranchID, distribute.IBindFlag, distribute.ITokenType });
			Assert.Equal(0, dc.CreateToken_Distribute(software, 7).ITokenType);
		}
	}
}
