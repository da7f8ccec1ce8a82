using System.Collections;
using RALNEZO.Model;

namespace RALNEZO.DBInterface
{
	/// <summary>
	/// token_distribute: which branch each token was handed to.
	/// </summary>
	public interface IToken_Distributes
	{
		void BatchInsert(ArrayList token_Distributes, ref int curWriteSum);
		int Insert(Token_Distribute info);
		Token_Distribute Get(int iEngineID, string chTokenSN, int iBranchID);
	}
}
