namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents kind of authentication methods.
	/// </summary>
	public class AuthType
	{
		/// <summary>
		/// Fixed password.
		/// </summary>
		public const int FIXED_PASS=1;
		
		/// <summary>
		/// One time password.
		/// </summary>
		public const int DYNAMICODE_PASS=2;

		/// <summary>
		/// Mobile phone password.
		/// </summary>
		public const int MOBILE_PASS=3;
	}
}
