using System;

namespace RALNEZO.Model
{
	/// <summary>
	/// A row of vac_token: a VAC token; the first ten characters of chSerial are its serial number.
	/// </summary>
	[Serializable]
	public class Vac_Token
	{
		public string chSerial { get; set; }
		public string chAppName { get; set; }
		public string chDPFlags { get; set; }
		public string chBlob { get; set; }
		public string chAuthMode { get; set; }
		public string chReserved { get; set; }
	}
}
