using System.Collections;
using RALNEZO.Model;

namespace RALNEZO.DBInterface
{
	/// <summary>
	/// vac_token: VAC tokens, with their status and distribution rows.
	/// </summary>
	public interface IVac_Tokens
	{
		void BatchInsert(ArrayList tokens, string tempPassword, string isDisable, string assignTO, ref int curWriteSum);
		Token_Distribute CreateToken_Distribute(string chSerial, int iBranchID);
		Token_Stat CreateTokenStat(string chSerial, string isDisable, string temppassword, string assigneTo);
	}
}
