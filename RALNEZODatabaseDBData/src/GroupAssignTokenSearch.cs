using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents search condition of tokens assigned to a group.
	/// </summary>
	public class GroupAssignTokenSearch
	{
		/// <summary>
		/// ID number of the group.
		/// </summary>
		public int GroupID;
		
		/// <summary>
		/// Start time range of sale date.
		/// </summary>
		public DateTime TimeStart;
		
		/// <summary>
		/// End time range of sale date.
		/// </summary>
		public DateTime TimeEnd;
	}
}
