namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents status of a group.
	/// </summary>
	public class GroupStatus
	{
		/// <summary>
		/// Enable
		/// </summary>
		public const int ENABLE=1;

		/// <summary>
		/// Disable
		/// </summary>
		public const int DISABLE=2;

		/// <summary>
		/// Returns the string key of the group status in the localization resource string file.
		/// </summary>
		/// <param name="status">Status of the group.</param>
		/// <seealso cref="RALNEZO.Database.DBData.GroupStatus"/>
		/// <returns>The string key of the group status in the localization resource string file.</returns>
		public static string StringKey(int status)
		{
			// Builds the key for any int, e.g. 2 gives "GROUP_STATUS_2"; no range check.
			return string.Format("GROUP_STATUS_{0}",status);
		}
	}
}
