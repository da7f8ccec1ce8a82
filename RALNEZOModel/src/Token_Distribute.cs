using System;

namespace RALNEZO.Model
{
	/// <summary>
	/// A row of token_distribute: a token handed to a branch, keyed by engine, serial and branch.
	/// </summary>
	[Serializable]
	public class Token_Distribute
	{
		public int IEngineID { get; set; }
		public string ChTokenSN { get; set; }
		public int IBranchID { get; set; }
		public int IBindFlag { get; set; }
		public string ChDistributeTime { get; set; }
		public int ITokenType { get; set; }
		public string ChStateFlag { get; set; }
		public string ChReserved { get; set; }
	}
}
