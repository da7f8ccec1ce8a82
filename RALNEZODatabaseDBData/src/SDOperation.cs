namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents an operation authority in a Server.
	/// </summary>
	public class SDOperation
	{
		/// <summary>
		/// Id of the operation.
		/// </summary>
		protected string chid;

		/// <summary>
		/// Name of the operation.
		/// </summary>
		protected string choperationName;
		
		#region Public properties
		/// <summary>
		/// [R/W/S]Id of the operation.
		/// </summary>
		public string chID
		{
			// The operation ID is a string key; SDGroupOperation.chOperationID refers to it.
			get { return chid;}
			set { chid=value;}
		}
		
		/// <summary>
		/// [R/W/S]Name of the operation.
		/// </summary>
		public string chOperationName
		{
			get { return choperationName;}
			// Stored as given; null is allowed.
			set { choperationName=value;}
		}
		#endregion
	}
}
