namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents the kind of the temporarily user.
	/// </summary>
	public class SearchTmpUserType
	{
		/// <summary>
		/// All temporarily users.
		/// </summary>
		public const int ALL=0;

		/// <summary>
		/// Temporarily user who has not been auth.
		/// </summary>
		public const int NOT_START=1;

		/// <summary>
		/// Temporarily user who is still in valid.
		/// </summary>
		public const int NORMAL=2;

		/// <summary>
		/// Temporarily user who is beyond the valid time.
		/// </summary>
		public const int OVERDUE=3;
		
		/// <summary>
		///  Returns the string key in the localization resource string file of the temporarily user kind.
		/// </summary>
		/// <param name="type">The type of the temporarily user.</param>
		/// <seealso cref="RALNEZO.Database.DBData.SearchTmpUserType"/>
		/// <returns>The string key in the localization resource string file of the temporarily user kind.</returns>
		public static string StringKey(int type)
		{
			// Builds the key for any int, e.g. 0 gives "TMP_USER_TYPE_0".
			return string.Format("TMP_USER_TYPE_{0}",type);
		}
	}
}
