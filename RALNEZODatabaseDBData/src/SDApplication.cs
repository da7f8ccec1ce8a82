namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a application group.
	/// </summary>
	public class SDApplication
	{
		/// <summary>
		/// ID number of the application.
		/// </summary>
		protected int iid;

		/// <summary>
		/// ID number of the group that the application belongs to.
		/// </summary>
		protected int igroupID;

		/// <summary>
		/// Name of the application.
		/// </summary>
		protected string chappName;

		#region Public Properties
		/// <summary>
		/// [R/W/S]ID number of the application.
		/// </summary>
		public int iID
		{
			// Plain pass-through; defaults to 0.
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of the group that the application belongs to.
		/// </summary>
		public int iGroupID
		{
			// Links the application to a group by ID only.
			get { return igroupID;}
			set { igroupID=value;}
		}

		/// <summary>
		/// [R/W/S]Name of the application.
		/// </summary>
		public string chAppName
		{
			// Stored as given; null and duplicate names are not rejected here.
			get { return chappName;}
			set { chappName=value;}
		}
		#endregion
	}
}
