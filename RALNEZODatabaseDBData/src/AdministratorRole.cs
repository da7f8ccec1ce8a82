namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a role a administrator have.
	/// </summary>
	public class AdministratorRole
	{
		/// <summary>
		/// The group administrated.
		/// </summary>
		protected SDGroup group=null;

		/// <summary>
		/// The administrative role.
		/// </summary>
		protected SDAdministrativeRole adminRole=null;

		/// <summary>
		/// The Role the administrator have.
		/// </summary>
		protected SDTaskList role=null;

		#region Public properties
		/// <summary>
		/// [R/W/S]The group administrated.
		/// </summary>
		public SDGroup Group
		{
			// Null until set; readers must check for null before use.
			get { return group;}
			set { group=value;}
		}

		/// <summary>
		/// [R/W/S]The administrative role.
		/// </summary>
		public SDAdministrativeRole AdminRole
		{
			// Null by default; the ID fields it holds are not checked against Group or Role.
			get { return adminRole;}
			set { adminRole=value;}
		}

		/// <summary>
		/// [R/W/S]The Role the administrator have.
		/// </summary>
		public SDTaskList Role
		{
			// Null by default; holds the SDTaskList describing what the administrator may do.
			get { return role;}
			set { role=value;}
		}
		#endregion
	}
}
