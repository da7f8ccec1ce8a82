namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents operation authority kind of a user group.
	/// </summary>
	public class SDGroupOperation
	{
		/// <summary>
		/// Number ID of the operation item.
		/// </summary>
		protected int iid;

		/// <summary>
		/// ID of the user group.
		/// </summary>
		protected int igroupID;

		/// <summary>
		/// ID of the operation authority.
		/// </summary>
		protected string choperationID;

		#region Public properties
		/// <summary>
		/// [R/W/S]Number ID of the operation item.
		/// </summary>
		public int iID
		{
			// Plain pass-through; defaults to 0.
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]ID of the user group.
		/// </summary>
		public int iGroupID
		{
			// Links to SDGroup.iID by value.
			get { return igroupID;}
			set { igroupID=value;}
		}

		/// <summary>
		/// [R/W/S]ID of the operation authority.
		/// </summary>
		public string chOperationID
		{
			get { return choperationID;}
			// Holds SDOperation.chID, which is a string, not a number.
			set { choperationID=value;}
		}
		#endregion
	}
}
