namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents authenticating kinds(algorithm) supported by Server.
	/// </summary>
	public class AlgorithmType
	{
		/// <summary>
		/// A type of password authentication.
		/// </summary>
		public const int PASSWORD=1;

		/// <summary>
		/// sid
		/// </summary>
		public const int SID=64;

		/// <summary>
		/// AES
		/// </summary>
		public const int AES=128;
	}
}
