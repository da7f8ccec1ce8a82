namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents kinds of softid.
	/// </summary>
	public class SoftTokenType
	{
		/// <summary>
		/// NO_TYPE_DEFINED
		/// </summary>
		public const int NO_TYPE_DEFINED=0;

		/// <summary>
		/// PC
		/// </summary>
		public const int PC=1;

		/// <summary>
		/// Palm
		/// </summary>
		public const int Palm=2;

		/// <summary>
		/// Other
		/// </summary>
		public const int Other=3;
	}
}
