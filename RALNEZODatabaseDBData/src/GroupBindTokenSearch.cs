using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents search condition of tokens bound with user group and user.
	/// </summary>
	public class GroupBindTokenSearch
	{
		/// <summary>
		/// ID number of the group.
		/// </summary>
		public int GroupID;
 
		/// <summary>
		/// Start time range of bind time.
		/// </summary>
		public DateTime TimeStart;
		
		/// <summary>
		/// End time range of bind time.
		/// </summary>
		public DateTime TimeEnd;
	}
}
