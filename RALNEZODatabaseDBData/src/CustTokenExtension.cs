namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents extended information of a SDToken object.
	/// </summary>
	public class CustTokenExtension
	{
		/// <summary>
		/// ID number of this extension.
		/// </summary>
		protected int iid;

		/// <summary>
		/// ID number of the token.
		/// </summary>
		protected int itokenID;

		/// <summary>
		/// Key of the data.
		/// </summary>
		protected string chkey;

		/// <summary>
		/// The extended data.
		/// </summary>
		protected string chdata;

		#region Public Properties
		/// <summary>
		/// [R/W/S]ID number of this extension.
		/// </summary>
		public int iID
		{
			// Plain pass-through; defaults to 0 until assigned.
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of the token.
		/// </summary>
		public int iTokenID
		{
			// Refers to SDToken.iID by value only.
			get { return itokenID;}
			set { itokenID=value;}
		}

		/// <summary>
		/// [R/W/S]Key of the data.
		/// </summary>
		public string chKey
		{
			// Free-text key; duplicates per token are not prevented here.
			get { return chkey;}
			set { chkey=value;}
		}

		/// <summary>
		/// [R/W/S]The extended data.
		/// </summary>
		public string chData
		{
			// Stored as given; no length or format check.
			get { return chdata;}
			set { chdata=value;}
		}
		#endregion
	}
}
