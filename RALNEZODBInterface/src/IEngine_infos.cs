using System.Data;

namespace RALNEZO.DBInterface
{
	/// <summary>
	/// engine_info: the authentication engines (1 DC, 2 RSA, 3 VAC).
	/// </summary>
	public interface IEngine_infos
	{
		int Get(string chEngineName);
		DataTable GetAll();
	}
}
