using System;

namespace RALNEZO.CommLib
{
	/// <summary>
	/// One DC token record of a seed file. The char flags hold small numbers (0-9), written out as digits;
	/// the names, reserved and private data are bytes. DC times are seconds since 1970-01-01.
	/// </summary>
	[Serializable]
	public class DCSHPDATA
	{
		public uint iSerialNumber;
		public int iPrnLen;
		public int iInterval;
		public int iBirth;
		public int iDeath;
		public char cTokenType;
		public char cHardwareToken;		// 7: 硬件令牌
		public char cAlgorithmSData;
		public char cAlgorithmToken;
		public int iState;
		public char cEnabled;
		public char cAssigned;
		public char cNextPrnMode;
		public char cPinDisabled;
		public int iLastLogin;
		public byte[] chUserLoginID = new byte[0];
		public byte[] chUserFirstName = new byte[0];
		public byte[] chUserLastName = new byte[0];
		public int iMaxBadPins;
		public int iNextTokencodeModeThreshold;
		public int iMaxRepeateds;
		public int iMaxBadNextTokencodes;
		public int iPrecision;
		public int iLargeWindowSeconds;
		public int iMediumWindowSeconds;
		public int iSmallWindowSeconds;
		public byte[] chReserved = new byte[0];
		public byte[] chPrivateData = new byte[0];	// 解密后的私有数据（种子）
	}
}
