namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents running status of an operation.
	/// </summary>
	public class LogStatus
	{
		/// <summary>
		/// Success
		/// </summary>
		public const int SUCCESS=1;

		/// <summary>
		/// Failure
		/// </summary>
		public const int FAILURE=2;

		/// <summary>
		/// Returns the string key in localization resource string file of the log status.
		/// </summary>
		/// <param name="status">status of the log</param>
		/// <seealso cref="RALNEZO.Database.DBData.LogStatus"/>
		/// <returns>The string key in localization resource string file of the log status.</returns>
		public static string StringKey(int status)
		{
			// Key is "STATUS_" with no "LOG" prefix, e.g. 2 gives "STATUS_2".
			return string.Format("STATUS_{0}",status);
		}
	}
}
