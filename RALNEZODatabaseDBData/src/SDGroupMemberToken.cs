using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a relationship between a member and a token.
	/// </summary>
	public class SDGroupMemberToken
	{
		/// <summary>
		/// ID number of the GroupMember.
		/// </summary>
		protected int igroupMemberID=0;

		/// <summary>
		/// ID number of the token.
		/// </summary>
		protected int itokenID=0;

		/// <summary>
		/// Sale time.
		/// </summary>
		public DateTime dateBind;

		/// <summary>
		/// Initializes a new instance of the <b>SDGroupMemberToken</b> class.
		/// </summary>
		public SDGroupMemberToken()
		{
			// Bind time defaults to local construction time, not the database time.
			dateBind=DateTime.Now;
		}

		#region Public properties
		/// <summary>
		/// [R/W/S]ID number of the GroupMember.
		/// </summary>
		public int iGroupMemberID
		{
			// Refers to SDGroupMember.iID, not to a user ID.
			get { return igroupMemberID;}
			set { igroupMemberID=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of the token.
		/// </summary>
		public int iTokenID
		{
			// Refers to SDToken.iID by value; defaults to 0.
			get { return itokenID;}
			set { itokenID=value;}
		}
		#endregion
	}
}
