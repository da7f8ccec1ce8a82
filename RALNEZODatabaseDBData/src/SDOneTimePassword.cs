using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a one time password.
	/// </summary>
	public class SDOneTimePassword
	{
		/// <summary>
		/// ID number of this plain text password.
		/// </summary>
		protected int iid; 

		/// <summary>
		/// ID number of a user this password used by.
		/// </summary>
		protected int iuserID;

		/// <summary>
		/// ID number of a token this password used by.
		/// </summary>
		protected int itokenID;

		/// <summary>
		/// Content of this password.
		/// </summary>
		protected string chpassword;

		/// <summary>
		/// Expire time.
		/// </summary>
		protected DateTime datepwExpires;

		/// <summary>
		/// Kind of the password.<br></br>
		/// 1,fixed password;<br></br>
		/// 2,lost one time password;<br></br>
		/// 3,lost fixed password;<br></br>
		/// 4,mobile one time password;<br></br>
		/// 5,mobile fixed password.
		/// <seealso cref="RALNEZO.Database.DBData.PasswordType"/>
		/// </summary>
		protected int ipassType;
		
		/// <summary>
		/// Indicates whether this password has been used.
		/// </summary>
		protected bool bused; 

		#region Public properties
		/// <summary>
		/// [R/W/S]ID number of this plain text password.
		/// </summary>
		public int iID
		{
			// Plain pass-through; defaults to 0.
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of a user this password used by.
		/// </summary>
		public int iUserID
		{
			get { return iuserID;}
			// Links to SDUser.iID by value.
			set { iuserID=value;}
		}

		/// <summary>
		/// [R/W/S]ID number of a token this password used by.
		/// </summary>
		public int iTokenID
		{
			get { return itokenID;}
			// Links to SDToken.iID by value.
			set { itokenID=value;}
		}

		/// <summary>
		/// [R/W/S]Content of this password.
		/// </summary>
		public string chPassword
		{
			get { return chpassword;}
			// Kept as plain text in this object; no hashing happens here.
			set { chpassword=value;}
		}

		/// <summary>
		/// [R/W/S]Expire time.
		/// </summary>
		public DateTime datePWExpires
		{
			get { return datepwExpires;}
			// Not compared with the current time here; callers must check expiry.
			set { datepwExpires=value;}
		}

		/// <summary>
		/// [R/W/S]Kind of the password.<br></br>
		/// 1,fixed password;<br></br>
		/// 2,lost one time password;<br></br>
		/// 3,lost fixed password;<br></br>
		/// 4,mobile one time password;<br></br>
		/// 5,mobile fixed password.
		/// <seealso cref="RALNEZO.Database.DBData.PasswordType"/>
		/// </summary>
		public int iPassType
		{
			get { return ipassType;}
			// Expected to hold a PasswordType code 1 to 5; not checked.
			set { ipassType=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether this password has been used. 
		/// </summary>
		public bool bUsed
		{
			get { return bused;}
			// Defaults to false; nothing here marks the password used after it is read.
			set { bused=value;}
		}
		#endregion
	}
}
