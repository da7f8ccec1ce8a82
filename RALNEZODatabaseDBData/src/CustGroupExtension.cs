namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents extended information of a SDGroup object.
	/// </summary>
	public class CustGroupExtension
	{
		/// <summary>
		/// ID number of this extension.
		/// </summary>
		protected int iid;

		/// <summary>
		/// ID number of the group.
		/// </summary>
		protected int igroupID;

		/// <summary>
		/// Key of this extended item.
		/// </summary>
		protected string chkey;

		/// <summary>
		/// The extend data.
		/// </summary>
		protected string chdata;

		#region Public Properties
		/// <summary>
		/// [R/W/S]ID number of this extension.
		/// </summary>
		public int iID
		{
			// Plain pass-through; no check that the ID is positive or unique.
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of the group.
		/// </summary>
		public int iGroupID
		{
			// Not checked against any existing SDGroup; the link is by value only.
			get { return igroupID;}
			set { igroupID=value;}
		}

		/// <summary>
		/// [R/W/S]Key of this extended item.
		/// </summary>
		public string chKey
		{
			// Key and data are kept as free text; null is stored as given.
			get { return chkey;}
			set { chkey=value;}
		}

		/// <summary>
		/// [R/W/S]The extend data.
		/// </summary>
		public string chData
		{
			// Stored unchanged, so any encoding of the data is up to the caller.
			get { return chdata;}
			set { chdata=value;}
		}
		#endregion
	}
}
