using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a user in a Server.
	/// </summary>
	public class SDUser
	{
		/// <summary>
		/// ID number of the user.
		/// </summary>
		protected int iid;

		/// <summary>
		/// Last name of the user.
		/// </summary>
		protected string chlastName;

		/// <summary>
		/// First name of the user.
		/// </summary>
		protected string chfirstName;

		/// <summary>
		/// Default login of the user.
		/// </summary>
		protected string chdefaultLogin;

		/// <summary>
		/// Indicates whether password is enable.
		/// </summary>
		protected bool bcreatePIN;

		/// <summary>
		/// Indicates whether password modify is forced.
		/// </summary>
		protected bool bmustCreatePIN;

		/// <summary>
		/// Shell path.
		/// </summary>
		protected string chdefaultShell;

		/// <summary>
		/// Indicates whether user is temporarily.
		/// </summary>
		protected bool btempUser;

		/// <summary>
		/// Start time of the temporarily user.
		/// </summary>
		protected DateTime datestart;

		/// <summary>
		/// End time of the temporarily user.
		/// </summary>
		protected DateTime dateend;

		/// <summary>
		/// Weeks that the user can login.<br></br>
		///  0,Sun.day;<br></br> 
		///  1,Monday;<br></br> 
		///  2,Tuesday;<br></br> 
		///  3,Wednesday;<br></br> 
		///  4,Thursday;<br></br> 
		///  5,Friday;<br></br> 
		///  6,Saturday.
		/// </summary>
		/// <example>"0,1,2,3,4,5,6" all days.</example>
		protected string chaccessTimeArray;

		/// <summary>
		/// The time of this user created by Server.
		/// </summary>
		protected DateTime dateautoCreated;

		/// <summary>
		/// Indicates first login of password authentication.
		/// <see cref="RALNEZO.Database.DBData.AuthType"/>
		/// </summary>
		protected int iauthReservation;

		/// <summary>
		/// Indicates whether user has administrative role.<br></br>
		/// 1,User;<br></br>
		/// 2,Administrator.
		/// <seealso cref="RALNEZO.Database.DBData.UserType"/>
		/// </summary>
		protected int iuserType;

		/// <summary>
		/// Mobile phone number of the user.
		/// </summary>
		protected string chmobile;

		/// <summary>
		/// Indicates the user's last logined authentication method.
		/// <see cref="RALNEZO.Database.DBData.AuthType"/>
		/// </summary>
		protected int iauthType;

		#region Public properties
		/// <summary>
		/// [R/W/S]ID number of the user.
		/// </summary>
		public int iID
		{
			// Plain pass-through; other records refer to this value.
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]Last name of the user.
		/// </summary>
		public string chLastName
		{
			// Stored as given; null is allowed.
			get { return chlastName;}
			set { chlastName=value;}
		}

		/// <summary>
		/// [R/W/S]First name of the user.
		/// </summary>
		public string chFirstName
		{
			// Stored as given; null is allowed.
			get { return chfirstName;}
			set { chfirstName=value;}
		}

		/// <summary>
		/// [R/W/S]Default login of the user.
		/// </summary>
		public string chDefaultLogin
		{
			// Each group membership has its own login in SDGroupMember.chLogin.
			get { return chdefaultLogin;}
			set { chdefaultLogin=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether password is enable.
		/// </summary>
		public bool bCreatePIN
		{
			// Plain flag; defaults to false.
			get { return bcreatePIN;}
			set { bcreatePIN=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether password modify is forced.
		/// </summary>
		public bool bMustCreatePIN
		{
			// Not checked against bCreatePIN; both are stored independently.
			get { return bmustCreatePIN;}
			set { bmustCreatePIN=value;}
		}

		/// <summary>
		/// [R/W/S]Shell path.
		/// </summary>
		public string chDefaultShell
		{
			// Stored as given; not checked as a path.
			get { return chdefaultShell;}
			set { chdefaultShell=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether user is temporarily.
		/// </summary>
		public bool bTempUser
		{
			get { return btempUser;}
			// dateStart and dateEnd are not cleared when this is false.
			set { btempUser=value;}
		}

		/// <summary>
		/// [R/W/S]Start time of the temporarily user.
		/// </summary>
		public DateTime dateStart
		{
			get { return datestart;}
			// Not checked to be before dateEnd.
			set { datestart=value;}
		}
		
		/// <summary>
		/// [R/W/S]End time of the temporarily user.
		/// </summary>
		public DateTime dateEnd
		{
			get { return dateend;}
			// Not compared with the current time here.
			set { dateend=value;}
		}

		/// <summary>
		/// [R/W/S]Weeks that the user can login.<br></br>
		///  0,Sun.day;<br></br> 
		///  1,Monday;<br></br> 
		///  2,Tuesday;<br></br> 
		///  3,Wednesday;<br></br> 
		///  4,Thursday;<br></br> 
		///  5,Friday;<br></br> 
		///  6,Saturday.
		/// </summary>
		/// <example>"0,1,2,3,4,5,6" all days.</example>
		public string chAccessTimeArray
		{
			get { return chaccessTimeArray;}
			// Same format as SDGroup.chAccessTimeArray, with days 0 to 6 and Sunday as 0; not
			// parsed here.
			set { chaccessTimeArray=value;}
		}
		
		/// <summary>
		/// [R/W/S]The time of this user created by Server.
		/// </summary>
		public DateTime dateAutoCreated
		{
			get { return dateautoCreated;}
			// Stays DateTime.MinValue until set.
			set { dateautoCreated=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates first login of password authentication.
		/// <seealso cref="RALNEZO.Database.DBData.AuthType"/>
		/// </summary>
		public int iAuthReservation
		{
			get { return iauthReservation;}
			// Expected to be an AuthType code; not checked.
			set { iauthReservation=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether user has administrative role.<br></br>
		/// 1,User;<br></br>
		/// 2,Administrator.
		/// <seealso cref="RALNEZO.Database.DBData.UserType"/>
		/// </summary>
		public int iUserType
		{
			get { return iuserType;}
			// Expected to be UserType.USER (1) or ADMIN (2); the default 0 is neither.
			set { iuserType=value;}
		}

		/// <summary>
		/// [R/W/S]Mobile phone number of the user.
		/// </summary>
		public string chMobile
		{
			get { return chmobile;}
			// Stored as given; no format check.
			set { chmobile=value;}
		}
		
		/// <summary>
		/// [R/W/S]an authentication type.<br></br>
		/// 1,fixed password;<br></br>
		/// 2,one time password.
		/// <seealso cref="RALNEZO.Database.DBData.AuthType"/>
		/// </summary>
		public int iAuthType
		{
			get { return iauthType;}
			// Expected to be an AuthType code 1 to 3; 3 is the mobile password code, which the
			// summary leaves out.
			set { iauthType=value;}
		}
		#endregion
	}
}
