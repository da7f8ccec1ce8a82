namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents password kind.
	/// </summary>
	public class LostAuthMethod
	{
		/// <summary>
		/// Status of non lost.
		/// </summary>
		public const int NOT_LOST=0;

		/// <summary>
		/// Normal lost password.
		/// </summary>
		public const int FIXED_PASS=1;

		/// <summary>
		/// One time password to recover password.
		/// </summary>
		public const int ONE_TIME_PASS=2;
	}
}
