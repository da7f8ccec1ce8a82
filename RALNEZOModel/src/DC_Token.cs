using System;

namespace RALNEZO.Model
{
	/// <summary>
	/// A row of dc_token: a DC token imported from a seed file. Times are seconds since 1970-01-01.
	/// </summary>
	[Serializable]
	public class DC_Token
	{
		public uint ISerialNumber { get; set; }
		public string ChSerialNumber { get; set; }
		public int IPrnLen { get; set; }
		public int IInterval { get; set; }
		public int IBirth { get; set; }
		public int IDeath { get; set; }
		public string CTokenType { get; set; }
		public string CHardwareToken { get; set; }
		public string CAlgorithmSData { get; set; }
		public string CALgorithmToken { get; set; }
		public int IState { get; set; }
		public string CEnabled { get; set; }
		public string CAssigned { get; set; }
		public string CNextPrnMode { get; set; }
		public string CPinDisabled { get; set; }
		public int ILastLogin { get; set; }
		public string ChUserLoginID { get; set; }
		public string ChUserFirstName { get; set; }
		public string ChUserLastName { get; set; }
		public int IMaxBadPins { get; set; }
		public int INextTokencodeModeThreshold { get; set; }
		public int IMaxRepeateds { get; set; }
		public int IMaxBadNextTokencodes { get; set; }
		public int IPrecision { get; set; }
		public int ILargeWindowSeconds { get; set; }
		public int IMediumWindowSeconds { get; set; }
		public int ISmallWindowSeconds { get; set; }
		public string ChReserved { get; set; }
		/// <summary>
		/// The private data as stored: the bytes of its Base64 text.
		/// </summary>
		public byte[] ChPrivateData { get; set; }
	}
}
