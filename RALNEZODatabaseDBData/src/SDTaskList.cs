namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a role, the list of tasks that a administrator could do.
	/// </summary>
	public class SDTaskList
	{
		/// <summary>
		/// ID number of the user role.
		/// </summary>
		protected int iid;

		/// <summary>
		/// Name of the user role.
		/// </summary>
		protected string chlistName;

		/// <summary>
		/// Indicates whether this role is SDK only.
		/// </summary>
		protected bool bsdiTaskList;

		#region Public properties
		/// <summary>
		/// [R/W/S]ID number of the user role.
		/// </summary>
		public int iID
		{
			get { return iid;}
			// Referred to by SDAdministrativeRole.iListID and SDTaskListItem.iListID.
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]Name of the user role.
		/// </summary>
		public string chListName
		{
			get { return chlistName;}
			// Stored as given; no uniqueness check.
			set { chlistName=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether this role is SDK only.
		/// </summary>
		public bool bSDITaskList
		{
			get { return bsdiTaskList;}
			// Plain flag; defaults to false.
			set { bsdiTaskList=value;}
		}
		#endregion
	}
}
