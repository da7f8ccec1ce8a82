using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents type of a password.
	/// </summary>
	public class PasswordType
	{
		/// <summary>
		/// Fixed password.
		/// </summary>
		public const int FIXED_PASS=1;

		/// <summary>
		/// Lost one time password.
		/// </summary>
		public const int LOST_ONE_TIME_PASS=2;

		/// <summary>
		/// Lost fixed password.
		/// </summary>
		public const int LOST_FIXED_PASS=3;
		/// <summary>
		/// Mobile phone one time password.
		/// </summary>
		public const int MOBILE_ONE_TIME_PASS=4;
		
		/// <summary>
		/// Mobile phone fixed password.
		/// </summary>
		public const int MOBILE_FIXED_PASS=5;
		
		/// <summary>
		/// Returns the string key of password type in localization resource file.
		/// </summary>
		/// <param name="type">Password type.</param>
		/// <seealso cref="RALNEZO.Database.DBData.PasswordType"/>
		/// <returns>The string key of password type in localization resource file.</returns>
		public static string StringKey(int type)
		{
			// Builds the key for any int, e.g. 4 gives "PASS_TYPE_4".
			return string.Format("PASS_TYPE_{0}",type);
		}
	}


	/// <summary>
	/// Represents characters used in a password.
	/// </summary>
	public class PasswordCharType
	{
		/// <summary>
		/// Only uses numbers.
		/// </summary>
		public const int NUMBER=1;

		/// <summary>
		/// Only uses characters.
		/// </summary>
		public const int CHAR=2;

		/// <summary>
		/// Uses both numbers and characters.
		/// </summary>
		public const int NUM_CHAR=3;
						
		/// <summary>
		/// Gets All types of the password char types.
		/// </summary>
		/// <returns>All types of the password char types.</returns>
		public static int[] GetTypes()
		{
			// New array each call, in code order 1 to 3.
			int[] array={NUMBER,CHAR,NUM_CHAR};
			return array;
		}

		/// <summary>
		/// Returns the string key the password char type in localization resource file.
		/// </summary>
		/// <param name="type">Type of the password char.</param>
		/// <seealso cref="RALNEZO.Database.DBData.PasswordCharType"/>
		/// <returns>The string key the password char type in localization resource file.</returns>
		public static string StringKey(int type)
		{
			// Key has no underscore before the number, e.g. 2 gives "PASS_CHAR_TYPE2".
			return string.Format("PASS_CHAR_TYPE{0}",type);
		}
	}
}
