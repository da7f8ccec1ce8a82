using RALNEZO.CommLib;
using RALNEZO.Model;

namespace RALNEZO.DBInterface
{
	/// <summary>
	/// dc_token: DC tokens imported from a seed file, with their status and distribution rows.
	/// </summary>
	public interface IDC_Tokens
	{
		void BatchInsert(DCSHPDATA[] pdataList, string tempPassword, string isDisable, string assignTO, ref int curWriteSum);
		int ImportSeeds(string seedsFilePath, string secretKeyFilePath, string isDisable, string initPin, string tempPassword, string assignTO,
			ref int totalSum, ref int curSum, ref int curWriteSum);
		Token_Distribute CreateToken_Distribute(DCSHPDATA token, int iBranchID);
		Token_Stat CreateTokenStat(DCSHPDATA token, string isDisable, string temppassword, string assigneTo);
		int Insert(DCSHPDATA info);
		DC_Token Get(uint id);
	}
}
