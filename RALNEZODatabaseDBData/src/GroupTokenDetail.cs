namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents the detail of the relationship between a token and an user group.
	/// </summary>
	public class GroupTokenDetail
	{
		/// <summary>
		/// Token object.
		/// </summary>
		public SDToken Token;

		/// <summary>
		/// Group object.
		/// </summary>
		public SDGroup Group;

		/// <summary>
		/// Member object.
		/// </summary>
		public SDGroupMember Member;
	}
}
