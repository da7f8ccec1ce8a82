namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents  the assign relation between a token and a user group.
	/// </summary>
	public class GroupAssignToken
	{
		/// <summary>
		/// The token object.
		/// </summary>
		public SDToken Token;

		/// <summary>
		/// The relationship between the token and the group.
		/// </summary>
		public SDGroupToken GroupToken;
	}
}
