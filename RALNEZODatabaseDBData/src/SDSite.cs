namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a physics site of a Server.
	/// </summary>
	public class SDSite
	{
		/// <summary>
		/// ID number .
		/// </summary>
		protected int iid;

		/// <summary>
		/// Site name.
		/// </summary>
		protected string chname;

		#region Public Properties
		/// <summary>
		/// [R/W/S]ID number.
		/// </summary>
		public int iID
		{
			get { return iid;}
			// Plain pass-through; groups and rules refer to this value.
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]Site name.
		/// </summary>
		public string chName
		{
			get { return chname;}
			// Stored as given; no uniqueness check.
			set { chname=value;}
		}
		#endregion
	}
}
