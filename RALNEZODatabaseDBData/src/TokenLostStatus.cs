namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents the loss status of a token.
	/// </summary>
	public class TokenLostStatus
	{
		/// <summary>
		/// Not Lost.
		/// </summary>
		public const int NOT_LOST=0;

		/// <summary>
		/// Lost
		/// </summary>
		public const int LOST=1;

		/// <summary>
		/// Returns the string key in the localization resource file of the lost status of the token.
		/// </summary>
		/// <param name="type">Loss status of the token.</param>
		/// <returns>The string key in the localization resource file of the lost status of the token.</returns>
		public static string StringKey(int type)
		{
			// Builds the key for any int, e.g. 1 gives "TOKEN_LOST_STATUS_1".
			return string.Format("TOKEN_LOST_STATUS_{0}",type);
		}

		/// <summary>
		/// Returns the string key in the localization resource file of the lost status of the token.
		/// </summary>
		/// <param name="lost">If true, that means the lost, otherwise not lost.</param>
		/// <returns>The string key in the localization resource file of the lost status of the token.</returns>
		public static string StringKey(bool lost)
		{
			// Maps true to LOST (1) and false to NOT_LOST (0), so bLost can be passed in directly.
			int type=lost?LOST:NOT_LOST;
			return StringKey(type);
		}
	}
}
