using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents device type.
	/// </summary>
	public class TokenType
	{
		/// <summary>
		/// Pin Pad.
		/// </summary>
		public const int PIN_PAD=0;

		/// <summary>
		/// Key Fob.
		/// </summary>
		public const int KEY_FOB=2;

		/// <summary>
		/// Soft Token.
		/// </summary>
		public const int SOFT_ID=4;

		/// <summary>
		/// USB token device(now not support).
		/// </summary>
		public const int USB_TOKEN=5;

		/// <summary>
		/// Returns the string key of the token type in the localization resource file.
		/// </summary>
		/// <param name="type">Type of the token</param>
		/// <seealso cref="RALNEZO.Database.DBData.TokenType"/>
		/// <returns>The string key of the token type in the localization resource file</returns>
		public static string StringKey(int type)
		{
			// Builds the key for any int, e.g. 2 gives "TOKEN_TYPE_2".
			return string.Format("TOKEN_TYPE_{0}",type);
		}
	}
}
