namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents the tasks a role could do.
	/// </summary>
	public class SDTaskListItem
	{
		/// <summary>
		/// ID number of the task in the role.
		/// </summary>
		protected int iid;

		/// <summary>
		/// ID of the task the role could do.
		/// </summary>
		protected string chtaskID;

		/// <summary>
		/// ID of the role.
		/// </summary>
		protected int ilistID;

		#region Public properties
		/// <summary>
		/// [R/W/S]ID number of the task in the role.
		/// </summary>
		public int iID
		{
			get { return iid;}
			// Plain pass-through; defaults to 0.
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]ID of the task the role could do.
		/// </summary>
		public string chTaskID
		{
			get { return chtaskID;}
			// Refers to SDTask.chID, a string key.
			set { chtaskID=value;}
		}

		/// <summary>
		/// [R/W/S]ID of the role.
		/// </summary>
		public int iListID
		{
			get { return ilistID;}
			// Refers to SDTaskList.iID; the same task may be listed twice, as nothing here
			// prevents it.
			set { ilistID=value;}
		}
		#endregion
	}
}
