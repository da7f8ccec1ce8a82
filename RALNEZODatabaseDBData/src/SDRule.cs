namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents an access rule.
	/// </summary>
	public class SDRule
	{
		/// <summary>
		/// ID number of the access rule.
		/// </summary>
		protected int iid;

		/// <summary>
		/// The client access-controlled IP address.
		/// </summary>
		protected string chipList;

		/// <summary>
		/// Indicates whether allow the client with these address to access the server.
		/// </summary>
		protected bool baccessAble;

		/// <summary>
		/// ID number of the site that the rule belongs to.
		/// </summary>
		protected int isiteID;

		/// <summary>
		/// Priority of the rule when executing.
		/// </summary>
		protected int iorder;
		
		#region Public properties
		/// <summary>
		/// [R/W/S]ID number of the access rule.
		/// </summary>
		public int iID
		{
			// Plain pass-through; defaults to 0.
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]The client access-controlled IP address.
		/// </summary>
		public string chIPList
		{
			get { return chipList;}
			// Stored as one string; the address list is not parsed or validated here.
			set { chipList=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether allow the client with these address to access the server.
		/// </summary>
		public bool bAccessAble
		{
			get { return baccessAble;}
			// true allows the listed clients and false denies them.
			set { baccessAble=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of the site that the rule belongs to.
		/// </summary>
		public int iSiteID
		{
			get { return isiteID;}
			// Links the rule to SDSite.iID.
			set { isiteID=value;}
		}

		/// <summary>
		/// [R/W/S]Priority of the rule when executing.
		/// </summary>
		public int iOrder
		{
			get { return iorder;}
			// Sets the order in which rules are applied; duplicate values are not prevented here.
			set { iorder=value;}
		}
		#endregion
	}
}
