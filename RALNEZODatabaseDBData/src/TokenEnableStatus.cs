namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents the enable status of a token.
	/// </summary>
	public class TokenEnableStatus
	{
		/// <summary>
		/// Not enable.
		/// </summary>
		public const int NOT_ENABLE=0;
		
		/// <summary>
		/// Enable
		/// </summary>
		public const int ENABLE=1;
		
		/// <summary>
		/// Returns the string key in the localization resource file of the enable status of the token.
		/// </summary>
		/// <param name="type">Enable status of the token.</param>
		/// <returns>The string key in the localization resource file of the enable status of the token.</returns>
		public static string StringKey(int type)
		{
			// Builds the key for any int, e.g. 0 gives "TOKEN_ENABLE_STATUS_0".
			return string.Format("TOKEN_ENABLE_STATUS_{0}",type);
		}
		
		/// <summary>
		/// Returns the string key in the localization resource file of the enable status of the token.
		/// </summary>
		/// <param name="enable">If true, that means the enable, otherwise not enable.</param>
		/// <returns>The string key in the localization resource file of the enable status of the token.</returns>
		public static string StringKey(bool enable)
		{
			// Maps true to ENABLE (1) and false to NOT_ENABLE (0), so bEnabled can be passed in
			// directly.
			int type=enable?ENABLE:NOT_ENABLE;
			return StringKey(type);
		}
	}
}
