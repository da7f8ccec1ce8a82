using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents operation type of a log.
	/// </summary>
	public class LogType
	{
		/// <summary>
		/// Login.
		/// </summary>
		public const int LOGIN=1;

		/// <summary>
		/// Exit.
		/// </summary>
		public const int QUIT=2;

		/// <summary>
		/// System config.
		/// </summary>
		public const int SYS_ADMIN=3;

		/// <summary>
		/// User group management.
		/// </summary>
		public const int GROUP_ADMIN=4;

		/// <summary>
		/// Role management.
		/// </summary>
		public const int ROLE_ADMIN=5;

		/// <summary>
		/// User management.
		/// </summary>
		public const int USER_ADMIN=6;

		/// <summary>
		/// Token management.
		/// </summary>
		public const int TOKEN_ADMIN=7;

		/// <summary>
		/// Application management.
		/// </summary>
		public const int APP_ADMIN=8;

		/// <summary>
		/// Log management.
		/// </summary>
		public const int LOG_ADMIN=9;

		/// <summary>
		/// Returns the string key in localization source string file of the log type.
		/// </summary>
		/// <param name="type">Kind of a log.</param>
		/// <returns>The string key in localization source string file of the log type.</returns>
		public static string StringKey(int type)
		{
			// Builds the key for any int, e.g. 7 gives "LOG_TYPE_7".
			return string.Format("LOG_TYPE_{0}",type);
		}

		/// <summary>
		/// Gets all types of log.
		/// </summary>
		/// <returns>Array of all types of logs.</returns>
		public static int[] GetLogTypes()
		{
			// New array each call, in code order 1 to 9; add any new LogType here too or it will
			// not be listed.
			int[] result=new int[]{LOGIN,QUIT,SYS_ADMIN,GROUP_ADMIN,ROLE_ADMIN,USER_ADMIN,TOKEN_ADMIN,APP_ADMIN,LOG_ADMIN};
			return result;
		}
	}
}
