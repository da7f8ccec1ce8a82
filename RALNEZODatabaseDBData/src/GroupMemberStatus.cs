namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents status of a relationship between a user and a group.
	/// </summary>
	public class GroupMemberStatus
	{
		/// <summary>
		/// Enable
		/// </summary>
		public const int ENABLE=1;

		/// <summary>
		///  Disable
		/// </summary>
		public const int DISABLE=2;
		
		/// <summary>
		/// Returns the string key of group memeber status in localization resource file.
		/// </summary>
		/// <param name="status">Status of the group member.</param>
		/// <seealso cref="RALNEZO.Database.DBData.GroupMemberStatus"/>
		/// <returns>The string key of group memeber status in localization resource file.</returns>
		public static string StringKey(int status)
		{
			// Builds the key for any int, e.g. 1 gives "GROUP_MEMBER_STATUS_1".
			return string.Format("GROUP_MEMBER_STATUS_{0}",status);
		}
	}
}
