using System;

namespace RALNEZO.CommLib
{
	public class Common
	{
		/// <summary>
		/// Token codes (serial numbers) are stored as 12 characters; shorter ones are padded with leading zeros
		/// so that they compare as text in serial order.
		/// </summary>
		private const int TokenCodeLength = 12;

		public static string FormTokenCode(string tokenSerial)
		{
			return tokenSerial.PadLeft(TokenCodeLength, '0').Substring(0, TokenCodeLength);
		}

		/// <summary>
		/// The highest token code, the open end of a serial range.
		/// </summary>
		public static string GetMaxTokenCode()
		{
			return new string('9', TokenCodeLength);
		}

		/// <summary>
		/// A DC time (seconds since 1970-01-01) as a DateTime.
		/// </summary>
		public static DateTime DCSHGetSystemTime(double seconds)
		{
			return new DateTime(1970, 1, 1).AddSeconds(seconds);
		}
	}
}
