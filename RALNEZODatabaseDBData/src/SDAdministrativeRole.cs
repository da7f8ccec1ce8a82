namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents Administrative role.
	/// </summary>
	public class SDAdministrativeRole
	{
		/// <summary>
		/// The ID number of the administrator.
		/// </summary>
		protected int iuserID;

		/// <summary>
		/// The ID number of the group this administrator administrating.
		/// </summary>
		protected int igroupID;

		/// <summary>
		/// The ID number of the roles this administrator have.
		/// </summary>
		protected int ilistID;

		/// <summary>
		/// Indicates whether this administrator will access to all subgroups under management.
		/// </summary>
		protected bool baccessChildGroup;

		#region Public Properties
		/// <summary>
		/// [R/W/S]The ID number of the administrator.
		/// </summary>
		public int iUserID
		{
			// Plain pass-through; the administrator is linked by user ID only.
			get { return iuserID;}
			set { iuserID=value;}
		}

		/// <summary>
		/// [R/W/S]the ID number of the group this administrator administrating.
		/// </summary>
		public int iGroupID
		{
			// Group the role applies to; whether subgroups are included depends on
			// bAccessChildGroup.
			get { return igroupID;}
			set { igroupID=value;}
		}

		/// <summary>
		/// [R/W/S]The ID number of the roles this administrator have.
		/// </summary>
		public int iListID
		{
			// Refers to SDTaskList.iID, the role holding the allowed tasks.
			get { return ilistID;}
			set { ilistID=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether this administrator will access to all subgroups under management.
		/// </summary>
		public bool bAccessChildGroup
		{
			// Defaults to false, so only the named group is covered unless this is set.
			get { return baccessChildGroup;}
			set { baccessChildGroup=value;}
		}
		#endregion
	}
}
