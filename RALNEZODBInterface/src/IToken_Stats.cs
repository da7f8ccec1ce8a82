/*
 * Declares the token_stat access shared by the back ends: batch and single writes, updates,
 * lookups by engine and serial, counts, and searches by condition or time.
 */
using System.Collections;
using System.Data;
using RALNEZO.Model;

namespace RALNEZO.DBInterface
{
	/// <summary>
	/// token_stat: each token's status.
	/// </summary>
	public interface IToken_Stats
	{
		void BatchInsert(ArrayList token_Stats, ref int curWriteSum);
		int Insert(Token_Stat info);
		int Update(Token_Stat info);
		Token_Stat Get(int iEngineID, string chTokenSN);
		Token_Stat Get(Token_Stat token_Stat);
		int Get_INextTokenModel();
		int Get_TokenCount();
		DataTable GetTokenBySearchCondition(string engineID, string tokenType, string tokenSN);
		DataTable GetTokenByTime(string engineID, string tokenType, string dtime);
	}
}
