namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents  the bind relation between a token and a user group.
	/// </summary>
	public class GroupBindToken
	{
		/// <summary>
		/// The token object.
		/// </summary>
		public SDToken Token;

		/// <summary>
		/// The relationship between the token and the group.
		/// </summary>
		public SDGroupToken GroupToken;

		/// <summary>
		/// The member.
		/// </summary>
		public SDGroupMember Member;

		/// <summary>
		/// The relationship between the token and the member.
		/// </summary>
		public SDGroupMemberToken MemberToken;
	}
}
