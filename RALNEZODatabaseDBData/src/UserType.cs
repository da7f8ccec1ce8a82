namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents kind of user.
	/// </summary>
	public class UserType
	{
		/// <summary>
		/// Normal user.
		/// </summary>
		public const int USER=1;

		/// <summary>
		///  Administrator.
		/// </summary>
		public const int ADMIN=2;
	}
}
