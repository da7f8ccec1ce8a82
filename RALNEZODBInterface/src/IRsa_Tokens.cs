/*
 * Declares the rsa_token access that each back end implements: batch and single writes of SDToken
 * records, building the status and distribution rows for an imported token, and lookups by ID, by
 * serial or by serial range, plus deletes and updates.
 */
using System.Collections;
using RALNEZO.Database.DBData;
using RALNEZO.Model;

namespace RALNEZO.DBInterface
{
	/// <summary>
	/// rsa_token: RSA tokens, with their status and distribution rows.
	/// </summary>
	public interface IRsa_Tokens
	{
		void BatchInsert(ArrayList tokens, string isEnable, ref int curWriteSum);
		void BatchInsert1(ArrayList tokens, string tempPassword, string isDisable, string assignTO, ref int curWriteSum);
		Token_Distribute CreateToken_Distribute(SDToken token, int iBranchID);
		Token_Stat CreateTokenStat(SDToken token, string isDisable, string temppassword, string assignTo);
		int Insert(SDToken info);
		int getSeconds(string date1, string date2);
		int Update(SDToken info);
		SDToken Get(int id);
		SDToken Get(string tokenSerial);
		ArrayList Gets(string tokenSerial1, string tokenSerial2);
		void BatchDelete(ArrayList infos);
		int Delete(int id);
		ArrayList Gets();
	}
}
