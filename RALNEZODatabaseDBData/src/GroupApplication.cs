namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a relation of application and user group.
	/// </summary>
	public class GroupApplication
	{
		/// <summary>
		/// The relation application
		/// </summary>
		protected SDApplication app;

		/// <summary>
		/// The relation group
		/// </summary>
		protected SDGroup group;

		#region Public properties
		/// <summary>
		/// [R/W/S]The relation application
		/// </summary>
		public SDApplication App
		{
			// Null until set; no link to Group is enforced.
			get { return app;}
			set { app=value;}
		}

		/// <summary>
		/// [R/W/S]The relation group
		/// </summary>
		public SDGroup Group
		{
			// Null until set; App.iGroupID is not checked against this group.
			get { return group;}
			set { group=value;}
		}
		#endregion
	}
}
