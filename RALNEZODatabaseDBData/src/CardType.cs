using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents types of the user identity card.
	/// </summary>
	public class CardType
	{
		/// <summary>
		/// Personal card.
		/// </summary>
		public const int PERSONAL_CARD=1;

		/// <summary>
		/// Post card.
		/// </summary>
		public const int POST_CARD=2;

		/// <summary>
		/// Student card.
		/// </summary>
		public const int STUDENT_CARD=3;

		/// <summary>
		/// Security personal card.
		/// </summary>
		public const int GUARD_CARD=4;

		/// <summary>
		/// Other card.
		/// </summary>
		public const int OTHER=5;

		/// <summary>
		/// Returns the string key of a Card Type in localization resource file.
		/// </summary>
		/// <param name="type">Type of the card.
		/// 1, Personal card;<br></br>
		/// 2, Post card;<br></br>
		/// 3, Student card;<br></br>
		/// 4, Guard card;<br></br>
		/// 5, Other card.
		/// <seealso cref="RALNEZO.Database.DBData.CardType"/></param>
		/// <returns>The string key of the Card Type in localization resource file.</returns>
		public static string StringKey(int type)
		{
			// Builds the key for any int without range check, e.g. 3 gives "CARD_TYPE_3" and 9
			// gives "CARD_TYPE_9".
			return string.Format("CARD_TYPE_{0}",type);
		}

		/// <summary>
		/// To get the all types of card types.<br></br>
		/// 1, Personal card;<br></br>
		/// 2, Post card;<br></br>
		/// 3, Student card;<br></br>
		/// 4, Guard card;<br></br>
		/// 5, Other card.
		/// </summary>
		/// <returns>All the types of card types.
		/// <seealso cref=" RALNEZO.Database.DBData.CardType"/></returns>
		public static int[] GetTypes()
		{
			// A new array on each call, so callers may change it without affecting others; the
			// order is the code order 1 to 5.
			int[] array={PERSONAL_CARD,POST_CARD,STUDENT_CARD,GUARD_CARD,OTHER};
			return array;
		}
	}
}
