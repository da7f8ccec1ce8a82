using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents properties of a user.
	/// </summary>
	public class CustUserExtension
	{
		/// <summary>
		/// ID number of the user this extension refering to.
		/// </summary>
		public int iUserID;

		/// <summary>
		/// Type of the users card.<br></br>
		/// 1, Personal card;<br></br>
		/// 2, Post card;<br></br>
		/// 3, Student card;<br></br>
		/// 4, Guard card;<br></br>
		/// 5, Other card.
		/// </summary>
		/// <seealso cref=" RALNEZO.Database.DBData.CardType"/>
		public int iCardType;

		/// <summary>
		/// Number of the card.
		/// </summary>
		public string chCardNumber;

		/// <summary>
		/// Phone number.
		/// </summary>
		public string chPhone;

		/// <summary>
		/// Email address.
		/// </summary>
		public string chEmail;

		/// <summary>
		/// Address.
		/// </summary>
		public string chAddress;

		/// <summary>
		/// Zip.
		/// </summary>
		public string chZip;

		/// <summary>
		/// The time to buy the card.
		/// </summary>
		public DateTime dateBuyTime;

		/// <summary>
		/// Initializes a new instance of the <b>CustUserExtension</b> class.
		/// </summary>
		public CustUserExtension()
		{
			// Defaults give an empty record: 0 IDs and type, and empty strings instead of null.
			iUserID=0;
			// 0 is not one of the CardType codes, so it means no card type has been chosen yet.
			iCardType=0;
			chCardNumber="";
			chPhone="";
			chEmail="";
			chAddress="";
			chZip="";
			// Local time of construction, so a record that is never set takes the moment it was
			// created.
			dateBuyTime=DateTime.Now;
		}
	}
}
