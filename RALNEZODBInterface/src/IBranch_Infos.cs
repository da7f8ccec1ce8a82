using System.Data;

namespace RALNEZO.DBInterface
{
	/// <summary>
	/// branch_info: the branches tokens are handed to.
	/// </summary>
	public interface IBranch_Infos
	{
		int Get(string chBranchName);
		DataTable GetAll();
	}
}
