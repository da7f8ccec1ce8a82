/*
 * Defines the in-memory form of one client_info row. Each property holds one column as a string,
 * including the one-character permission flags, and properties are matched to columns by name in
 * Client_Infos.
 */
using System;

namespace RALNEZO.Model
{
	/// <summary>
	/// A row of client_info: a client and its permission flags ("1" allowed).
	/// </summary>
	[Serializable]
	public class Client_Info
	{
		/// <summary>
		/// The key that Get, Insert's existence check and Delete all match on, bound as NVarChar of
		/// length 20.
		/// </summary>
		public string ChClientID { get; set; }
		public string ChClientName { get; set; }
		public string ChMsgCodeKey { get; set; }
		/// <summary>
		/// The flag properties are read as the column text; a database null arrives as an empty
		/// string.
		/// </summary>
		public string CStatusSearch { get; set; }
		public string CUserBind { get; set; }
		public string CUserUnbind { get; set; }
		public string CCheckServiceCode { get; set; }
		public string CCheckDualPass { get; set; }
		public string CCheckStaticPass { get; set; }
		public string CCheckDynamicPass { get; set; }
		public string CModifyStaticPass { get; set; }
		public string CModifyTempPass { get; set; }
		public string CEnableTempPass { get; set; }
		public string CDisableTempPass { get; set; }
		public string CTokenRecover { get; set; }
		public string CTokenDestroy { get; set; }
		public string CTokenLost { get; set; }
		public string CTokenUnlost { get; set; }
		public string CTokenEnable { get; set; }
		public string CTokenDisable { get; set; }
		public string CTokenUnlock { get; set; }
		public string CTokenSync { get; set; }
		public string CSMUserBind { get; set; }
		public string CSMUserUnbind { get; set; }
		public string CGetShortMessageCode { get; set; }
		public string CGetChallengeCode { get; set; }
		public string ChReserved { get; set; }
	}
}
