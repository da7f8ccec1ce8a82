namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a task category.
	/// </summary>
	public class SDTaskCategory
	{
		/// <summary>
		/// ID of the task category.
		/// </summary>
		protected string chid;

		/// <summary>
		/// Name of the task category.
		/// </summary>
		protected string chcategoryName;

		/// <summary>
		/// ID of the parent category.
		/// </summary>
		protected string chparentID;

		#region Public properties
		/// <summary>
		/// [R/W/S]ID of the task category.
		/// </summary>
		public string chID
		{
			get { return chid;}
			// String key that child categories refer to through chParentID.
			set { chid=value;}
		}

		/// <summary>
		/// [R/W/S]Name of the task category.
		/// </summary>
		public string chCategoryName
		{
			get { return chcategoryName;}
			// Stored as given; no uniqueness check.
			set { chcategoryName=value;}
		}

		/// <summary>
		/// [R/W/S]ID of the parent category.
		/// </summary>
		public string chParentID
		{
			get { return chparentID;}
			// String link to the parent category; nothing here prevents a cycle.
			set { chparentID=value;}
		}
		#endregion
	}
}
