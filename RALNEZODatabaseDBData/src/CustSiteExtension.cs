namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents extended information of a SDSite object.
	/// </summary>
	public class CustSiteExtension
	{
		/// <summary>
		/// ID number of this extension.
		/// </summary>
		protected int iid;

		/// <summary>
		/// ID number of the site.
		/// </summary>
		protected int isiteID;

		/// <summary>
		/// Key of the extended data.
		/// </summary>
		protected string chkey;

		/// <summary>
		/// The extended data.
		/// </summary>
		protected string chdata;

		#region Public properties
		/// <summary>
		/// [R/W/S]ID number of this extension.
		/// </summary>
		public int iID
		{
			// Plain pass-through with no validation; 0 is the default until set.
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of the site.
		/// </summary>
		public int iSiteID
		{
			// Holds the SDSite ID by value; no object reference is kept.
			get { return isiteID;}
			set { isiteID=value;}
		}

		/// <summary>
		/// [R/W/S]Key of the extended data.
		/// </summary>
		public string chKey
		{
			// Free-text key; duplicates for one site are not prevented here.
			get { return chkey;}
			set { chkey=value;}
		}

		/// <summary>
		/// [R/W/S]The extended data.
		/// </summary>
		public string chData
		{
			// Stored as given, including null or empty strings.
			get { return chdata;}
			set { chdata=value;}
		}
		#endregion
	}
}
