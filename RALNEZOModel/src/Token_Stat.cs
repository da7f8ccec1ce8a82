using System;

namespace RALNEZO.Model
{
	/// <summary>
	/// A row of token_stat: a token's status, keyed by engine (1 DC, 2 RSA, 3 VAC) and serial.
	/// Times are "yyyy-MM-dd HH:mm:ss" text; passwords and service code are MD5 hex.
	/// </summary>
	[Serializable]
	public class Token_Stat
	{
		public int IEngineID { get; set; }
		public string ChTokenSN { get; set; }
		public int ITokenType { get; set; }
		public int IBindCount { get; set; }
		public string CDestroyed { get; set; }
		public string ChDestroyedTime { get; set; }
		public string CDisabled { get; set; }
		public string ChDisabledTime { get; set; }
		public string CLost { get; set; }
		public string ChLostTime { get; set; }
		public string CLock { get; set; }
		public string ChLockTime { get; set; }
		public string ChStaticPwd { get; set; }
		public string CTempEnabled { get; set; }
		public string ChTempPwd { get; set; }
		public int IErrorCounts { get; set; }
		public string ChServiceCode { get; set; }
		public string ChBirthTime { get; set; }
		public string ChDeathTime { get; set; }
		public string ChImportTime { get; set; }
		public string ChReserved { get; set; }
	}
}
