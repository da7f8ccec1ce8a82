namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents group statistics type of token.
	/// </summary>
	public class TokenStaticType
	{
		/// <summary>
		/// Statistics of token sold to a user group.
		/// </summary>
		public const int ASSIGN=1;

		/// <summary>
		/// Statistics of token assigned to users in a user group.
		/// </summary>
		public const int BIND=2;

		/// <summary>
		/// Returns the string key in localization resource file of the statistic type of token.
		/// </summary>
		/// <param name="type">Statistic type of token.</param>
		/// <see cref="RALNEZO.Database.DBData.TokenStaticType"/>
		/// <returns>The string key in localization resource file of the statistic type of token.</returns>
		public static string StringKey(int type)
		{
			// Builds the key for any int, e.g. 2 gives "TOKEN_STATIC_TYPE_2".
			return string.Format("TOKEN_STATIC_TYPE_{0}",type);
		}
	}
}
