using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents the relationship between a token and an user group.
	/// </summary>
	public class SDGroupToken
	{
		/// <summary>
		/// ID number of this relationship.
		/// </summary>
		protected int iid;

		/// <summary>
		/// ID number of the token.
		/// </summary>
		protected int itokenID;

		/// <summary>
		/// ID number of the group.
		/// </summary>
		protected int igroupID;

		/// <summary>
		/// Assign time.
		/// </summary>
		public DateTime dateAssign;

		#region Public properties
		/// <summary>
		/// [R/W/S]ID number of this relationship.
		/// </summary>
		public int iID
		{
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of the token.
		/// </summary>
		public int iTokenID
		{
			get { return itokenID;}
			set { itokenID=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of the group.
		/// </summary>
		public int iGroupID
		{
			get { return igroupID;}
			set { igroupID=value;}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <b>SDGroupToken</b> class.
		/// </summary>
		public SDGroupToken()
		{
			// Set through the properties so the same fields are used as by callers; 0 means
			// unsaved.
			iID=0;
			iTokenID=0;
			iGroupID=0;
			// Assign time defaults to local construction time.
			dateAssign=DateTime.Now;
		}
	}
}
