namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents the relationship between a user and a group.
	/// </summary>
	public class SDGroupMember
	{
		/// <summary>
		/// ID number of this relationship.
		/// </summary>
		protected int iid;

		/// <summary>
		/// ID number of the user.
		/// </summary>
		protected int iuserID;

		/// <summary>
		/// ID number of the group.
		/// </summary>
		protected int igroupID;

		/// <summary>
		/// Login name of this user.
		/// </summary>
		protected string chlogin;

		/// <summary>
		/// Shell path.
		/// </summary>
		protected string chshell;

		/// <summary>
		/// Status of the relationship.
		/// </summary>
		protected int istatus=GroupMemberStatus.ENABLE;

		#region Public properties
		/// <summary>
		/// [R/W/S]ID number of this relationship.
		/// </summary>
		public int iID
		{
			// Plain pass-through; identifies this user-to-group link.
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of the user.
		/// </summary>
		public int iUserID
		{
			get { return iuserID;}
			// Links to SDUser.iID by value.
			set { iuserID=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of the group.
		/// </summary>
		public int iGroupID
		{
			get { return igroupID;}
			// Links to SDGroup.iID by value.
			set { igroupID=value;}
		}

		/// <summary>
		/// [R/W/S]Login name of this user.
		/// </summary>
		public string chLogin
		{
			get { return chlogin;}
			// Login used within this group; may differ from SDUser.chDefaultLogin.
			set { chlogin=value;}
		}

		/// <summary>
		/// [R/W/S]Shell path.
		/// </summary>
		public string chShell
		{
			get { return chshell;}
			// Stored as given; not checked as a path.
			set { chshell=value;}
		}

		/// <summary>
		/// [R/W/S]Status of the relationship.
		/// </summary>
		public int iStatus
		{
			get { return istatus;}
			// Starts as GroupMemberStatus.ENABLE, so a new membership is enabled unless changed.
			set { istatus=value;}
		}
		#endregion
	}
}
