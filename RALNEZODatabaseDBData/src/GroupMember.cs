namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a user and a group that he belonging to.
	/// </summary>
	public class GroupMember
	{
		/// <summary>
		/// The relation ship of group and user.
		/// </summary>
		protected SDGroupMember member=null;
		
		/// <summary>
		/// The group.
		/// </summary>
		protected SDGroup group=null;

		#region Public Properties
		/// <summary>
		/// [R/W/S]The relation ship of group and user.
		/// </summary>
		public SDGroupMember Member
		{
			// Null until set; not checked against Group.
			get { return member;}
			set { member=value;}
		}

		/// <summary>
		/// [R/W/S]The group.
		/// </summary>
		public SDGroup Group
		{
			// Null until set; Member.iGroupID is not compared with this group.
			get { return group;}
			set { group=value;}
		}
		#endregion
	}
}
