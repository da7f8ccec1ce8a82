using System.Data;
using RALNEZO.Model;

namespace RALNEZO.DBInterface
{
	/// <summary>
	/// server_config: the server's settings.
	/// </summary>
	public interface IServer_Configs
	{
		DataTable GetAll();
		int Update(Server_Config info);
	}
}
