using System.Collections;
using System.Data;
using RALNEZO.Model;

namespace RALNEZO.DBInterface
{
	/// <summary>
	/// client_info: the clients and their permissions.
	/// </summary>
	public interface IClient_Infos
	{
		void BatchInsert(ArrayList client_Infos, ref int curWriteSum);
		int Insert(Client_Info info);
		Client_Info Get(Client_Info client_Info);
		DataTable GetAll();
		int Delete(Client_Info clientinfo);
	}
}
