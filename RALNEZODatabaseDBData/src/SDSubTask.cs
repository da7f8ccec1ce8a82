namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a subtask that need more permission.
	/// </summary>
	public class SDSubTask
	{
		/// <summary>
		/// ID number of the subtask.
		/// </summary>
		protected int iid;

		/// <summary>
		/// Task IDs that is enabled into the subtask. Separated by comma, aka ",".
		/// </summary>
		protected string chenabledSubtaskID;

		/// <summary>
		/// ID of the user task that will be enabled.
		/// </summary>
		protected string chtaskID;

		#region Public properties
		/// <summary>
		/// [R/W/S]ID number of the subtask.
		/// </summary>
		public int iID
		{
			get { return iid;}
			// Plain pass-through; defaults to 0.
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]Task IDs that is enabled into the subtask. Separated by comma, aka ",".
		/// </summary>
		public string chEnabledSubtaskID
		{
			get { return chenabledSubtaskID;}
			// Comma-separated task IDs, e.g. "A,B"; not split or checked here.
			set { chenabledSubtaskID=value;}
		}

		/// <summary>
		/// [R/W/S]ID of the user task that will be enabled.
		/// </summary>
		public string chTaskID
		{
			get { return chtaskID;}
			// Refers to SDTask.chID, a string key.
			set { chtaskID=value;}
		}
		#endregion
	}
}
