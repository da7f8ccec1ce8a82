using System;

namespace RALNEZO.CommLib
{
	public class Base64
	{
		/// <summary>
		/// Encodes the first len bytes of src as Base64 text into dst.
		/// </summary>
		public static void Base64Enc(byte[] src, int len, ref string dst)
		{
			dst = Convert.ToBase64String(src, 0, len);
		}
	}
}
