namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a Task.
	/// </summary>
	public class SDTask
	{
		/// <summary>
		/// ID of the task.
		/// </summary>
		protected string chid;

		/// <summary>
		/// Name of the user task.
		/// </summary>
		protected string chtaskName;

		/// <summary>
		/// ID of the category this task belongs to.
		/// </summary>
		protected string chtaskCategoryID;
		
		#region Public Properties
		/// <summary>
		/// [R/W/S]ID of the task.
		/// </summary>
		public string chID
		{
			get { return chid;}
			// The task ID is a string key used by SDTaskListItem and SDSubTask.
			set { chid=value;}
		}

		/// <summary>
		/// [R/W/S]Name of the user task.
		/// </summary>
		public string chTaskName
		{
			get { return chtaskName;}
			// Stored as given; null is allowed.
			set { chtaskName=value;}
		}

		/// <summary>
		/// [R/W/S]ID of the category this task belongs to.
		/// </summary>
		public string chTaskCategoryID
		{
			get { return chtaskCategoryID;}
			// Refers to SDTaskCategory.chID by value.
			set { chtaskCategoryID=value;}
		}
		#endregion
	}
}
