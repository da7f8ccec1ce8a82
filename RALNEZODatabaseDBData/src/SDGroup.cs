using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a user group.
	/// </summary>
	public class SDGroup
	{
		/// <summary>
		/// Group ID number.
		/// </summary>
		protected int iid;

		/// <summary>
		/// Group name.
		/// </summary>
		protected string chname;

		/// <summary>
		/// ID number of the site that the group owning.
		/// </summary>
		protected int isiteID;

		/// <summary>
		/// The array of weeks the users can login.<br></br>
		/// 0,1,2,3,4,5,6 means Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday.
		/// </summary>
		/// <example>"0,1,2,3,4,5,6" means users can login at any day in a week.</example>
		protected string chaccessTimeArray;

		/// <summary>
		/// ID number of the parent group. 0 means no parent group.
		/// </summary>
		protected int iparentID;

		/// <summary>
		/// A kind of ext field.
		/// </summary>
		protected string chgroupCode;

		/// <summary>
		/// EnumGroupStatus
		/// </summary>
		protected int istatus;

		#region Public properties
		/// <summary>
		/// [R/W/S]Group ID number.
		/// </summary>
		public int iID
		{
			// Plain pass-through; other records refer to this value.
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]Group name.
		/// </summary>
		public string chName
		{
			get { return chname;}
			// Stored as given; no uniqueness or null check.
			set { chname=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of the site that the group owning.
		/// </summary>
		public int iSiteID
		{
			get { return isiteID;}
			// Refers to SDSite.iID by value.
			set { isiteID=value;}
		}

		/// <summary>
		/// [R/W/S]The array of weeks the users can login.<br></br>
		/// 0,1,2,3,4,5,6 means Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday.
		/// </summary>
		/// <example>"0,1,2,3,4,5,6" means users can login at any day in a week.</example>
		public string chAccessTimeArray
		{
			// Comma-separated day numbers 0 to 6 with Sunday as 0; the string is not parsed or
			// validated here, e.g. "1,2,3,4,5" would be weekdays only.
			get { return chaccessTimeArray;}
			set { chaccessTimeArray=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of the parent group. 0 means no parent group.
		/// </summary>
		public int iParentID
		{
			// 0 marks a top-level group; nothing here stops a group naming itself or a cycle.
			get { return iparentID;}
			set { iparentID=value;}
		}

		/// <summary>
		/// [R/W/S]A kind of ext field.
		/// </summary>
		public string chGroupCode
		{
			get { return chgroupCode;}
			// Free text; also copied into SDLog.chGroupCode for the operator.
			set { chgroupCode=value;}
		}

		/// <summary>
		/// [R/W/S]Group Status
		/// <seealso cref="RALNEZO.Database.DBData.GroupStatus"/>
		/// </summary>
		public int iStatus
		{
			get { return istatus;}
			// Expected to hold a GroupStatus code; 0 is the default and is neither ENABLE nor
			// DISABLE.
			set { istatus=value;}
		}
		#endregion

		/// <summary>
		/// Max number of tokens the group could hold.
		/// </summary>
		public int iMaxTokenSum=0;

		/// <summary>
		/// Key String of the group.
		/// </summary>
		public string chKeyString="";
	}


}
