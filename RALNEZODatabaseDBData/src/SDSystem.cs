using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents operation way on timeout token.
	/// </summary>
	public class TokenTimeOutType
	{
		/// <summary>
		/// Year
		/// </summary>
		public const int YEAR=1;

		/// <summary>
		/// Month
		/// </summary>
		public const int MONTH=2;

		/// <summary>
		/// Day
		/// </summary>
		public const int DAY=3;
		
		/// <summary>
		/// Returns the string key of token time out type in localization resource file.
		/// </summary>
		/// <param name="type">Type of the token time out.</param>
		/// <seealso cref="RALNEZO.Database.DBData.TokenTimeOutType"/>
		/// <returns>The string key of token time out type in localization resource file.</returns>
		public static string StringKey(int type)
		{
			// Builds the key for any int, e.g. 3 gives "TOKEN_TIME_OUT_TYPE_3".
			return string.Format("TOKEN_TIME_OUT_TYPE_{0}",type);
		}
	}



	/// <summary>
	/// Represents system configuration.
	/// </summary>
	public class SDSystem
	{
		/// <summary>
		/// Version of the database.
		/// </summary>
		protected string chdbVersion;

		/// <summary>
		/// If it is a positive number, it means the server's time ahead as standard time.<br></br>
		/// If it is a negative number, it means the server's time is currently behind the standard time<br></br>
		/// ,while 0 means the server's time is consistent with standard time.
		/// </summary>
		protected int iserverClkCorr;
		
		/// <summary>
		/// Minimum digits of password.
		/// </summary>
		protected int iminPINLen;
		
		/// <summary>
		/// Kind of online authentication.<br></br>
		/// ,1,password;<br></br>
		/// 64,sid;<br></br>
		/// 128,AES.
		/// 3,any type.
		/// <see cref="RALNEZO.Database.DBData.AlgorithmType"/>
		/// </summary>
		protected int iauthType;
		
		/// <summary>
		/// Maximum digits of password.
		/// </summary>
		protected int imaxPINLen;
		
		/// <summary>
		/// Indicates whether users created password allowed.
		/// </summary>
		protected bool buserCreatedPINAllowed;
		
		/// <summary>
		/// Indicates whether users created password required.
		/// </summary>
		protected bool buserCreatedPINRequired;
		
		/// <summary>
		/// Indicates whether alphanumeric password allowed. Valid digits are [a-z],[A-Z] and [0-9].
		/// </summary>
		protected bool balphanumericPINAllowed;
		
		/// <summary>
		/// A kind of extend field.
		/// </summary>
		protected string chsecurityBlock;
		
		/// <summary>
		/// The time of last modification.
		/// </summary>
		protected DateTime datelastModified;
		
		/// <summary>
		/// Start time of the server.
		/// </summary>
		protected DateTime dateserverStart;
		
		/// <summary>
		/// Indicates whether a manually aspect of authentication has changed.
		/// </summary>
		protected bool bcriteriaChgFlag;

		/// <summary>
		/// Age of user.
		/// </summary>
		protected int iuserAgeLimit;
		
		/// <summary>
		/// Language file name.
		/// </summary>
		protected string chlanguageFile;
		
		/// <summary>
		/// Skin directory name.
		/// </summary>
		protected string chskinPath;

		/// <summary>
		/// Product ID code.
		/// </summary>
		protected string chlicense;
		
		/// <summary>
		/// Terminal device ID code.
		/// </summary>
		protected int ivalidPeriod;
		
		/// <summary>
		/// Indicates whether remote control is allowed.
		/// </summary>
		protected bool ballowRemoteAdm;
		
		/// <summary>
		/// Indicates whether terminal device is allowed.
		/// </summary>
		protected bool ballowTokenCode;
		
		/// <summary>
		/// Indicates whether soft token is allowed.
		/// </summary>
		protected bool ballowSoftID;
		
		/// <summary>
		/// Indicates wheter lost password is allowed.
		/// </summary>
		protected bool ballowLTPassword;
		
		/// <summary>
		/// Indicates whether fixed password is allowed.
		/// </summary>
		protected bool ballowUserPassword;
		
		/// <summary>
		/// Indicates whether replace token is automatically deleted.
		/// </summary>
		protected bool bautoDeleteReplacedToken;
		
		/// <summary>
		/// Indicates whether serial number is mandatory.
		/// </summary>
		protected bool buseSerialNumber;
		
		/// <summary>
		/// Valid time of short message passwords.
		/// </summary>
		protected int ismPassTime;
		
		/// <summary>
		/// The times to input mobile password.
		/// </summary>
		protected int ilostPassSum;
		
		/// <summary>
		/// Valid time of lost password.
		/// </summary>
		protected int ilostPassTime;
		
		/// <summary>
		/// Indicates whether mobile password is allowed.
		/// </summary>
		protected bool ballowMobilePassword;

		/// <summary>
		/// Expire time for token sale life.
		/// </summary>
		public int iTokenTimeOut;

		/// <summary>
		/// Timeout way.
		/// <br></br>1,Year;
		/// <br></br>2,Month;
		/// <br></br>3,Day.
		/// <remarks>iTokenTimeOut indicates time on iTokenTimeOutType.</remarks>
		/// <seealso cref="RALNEZO.Database.DBData.TokenTimeOutType"/>
		/// </summary>
		public int iTokenTimeOutType;

		/// <summary>
		/// Length of time before token expire to gather status.
		/// </summary>
		public int iTokenStatisticWillTimeOut;

		/// <summary>
		/// Length of delay time after token expire date to gather status.
		/// </summary>
		public int iTokenStatisticHasTimeOut;

		/// <summary>
		/// Length of time to display logs.
		/// </summary>
		public int iShowLogSum;

		/// <summary>
		/// Valid time of one time lost password.
		/// </summary>
		public int iLostOneTimePassTime;

		/// <summary>
		/// Char type of lost password.<br></br>
		/// 1,Number;<br></br>
		/// 2,Char;<br></br>
		/// 3,Number and char.
		/// <see cref="RALNEZO.Database.DBData.PasswordCharType"/>
		/// </summary>
		public int iLostPassCharType;

		#region Public Methods
		/// <summary>
		/// [R/W/S]Version of the database.
		/// </summary>
		public string chDBVersion
		{
			// Kept as a string; not compared numerically here.
			get { return chdbVersion;}
			set { chdbVersion=value;}
		}

		/// <summary>
		/// [R/W/S]If it is a positive number, it means the server's time ahead as standard time.<br></br>
		/// If it is a negative number, it means the server's time is currently behind the standard time<br></br>
		/// ,while 0 means the server's time is consistent with standard time.
		/// </summary>
		public int iServerClkCorr
		{
			// Sign gives the direction of the clock error and 0 means no correction; the unit is
			// not fixed here.
			get { return iserverClkCorr;}
			set { iserverClkCorr=value;}
		}

		/// <summary>
		/// [R/W/S]Minimum digits of password.
		/// </summary>
		public int iMinPINLen
		{
			// Should not exceed iMaxPINLen; the pair is not cross-checked here.
			get { return iminPINLen;}
			set { iminPINLen=value;}
		}

		/// <summary>
		/// [R/W/S]Kind of online authentication.<br></br>
		/// ,1,password;<br></br>
		/// 64,sid;<br></br>
		/// 128,AES;<br></br>
		/// 3,any type.
		/// <seealso cref="RALNEZO.Database.DBData.AlgorithmType"/>
		/// </summary>
		public int iAuthType
		{
			// Codes from AlgorithmType (1, 64, 128) look like bit flags, but the comment also
			// lists 3 as any type; the value is stored as given.
			get { return iauthType;}
			set { iauthType=value;}
		}

		/// <summary>
		/// [R/W/S]Maximum digits of password.
		/// </summary>
		public int iMaxPINLen
		{
			// Should be at least iMinPINLen; nothing here enforces it.
			get { return imaxPINLen;}
			set { imaxPINLen=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether users created password allowed.
		/// </summary>
		public bool bUserCreatedPINAllowed
		{
			// Stored independently of bUserCreatedPINRequired.
			get { return buserCreatedPINAllowed;}
			set { buserCreatedPINAllowed=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether users created password required.
		/// </summary>
		public bool bUserCreatedPINRequired
		{
			// Not checked against bUserCreatedPINAllowed, so both flags can be set in any
			// combination.
			get { return buserCreatedPINRequired;}
			set { buserCreatedPINRequired=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether alphanumeric password allowed.
		/// </summary>
		public bool bAlphanumericPINAllowed
		{
			get { return balphanumericPINAllowed;}
			// Stored as given; no check on existing PINs follows from changing it.
			set { balphanumericPINAllowed=value;}
		}

		/// <summary>
		/// [R/W/S]A kind of extend field.
		/// </summary>
		public string chSecurityBlock
		{
			get { return chsecurityBlock;}
			// Free extension text; stored as given.
			set { chsecurityBlock=value;}
		}
		
		/// <summary>
		/// [R/W/S]The time of last modification.
		/// </summary>
		public DateTime dateLastModified
		{
			get { return datelastModified;}
			// Not updated automatically when other properties change.
			set { datelastModified=value;}
		}
		
		/// <summary>
		/// [R/W/S]Start time of the server.
		/// </summary>
		public DateTime dateServerStart
		{
			get { return dateserverStart;}
			// Stored as given; not set to the current time here.
			set { dateserverStart=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether a manually aspect of authentication has changed.
		/// </summary>
		public bool bCriteriaChgFlag
		{
			get { return bcriteriaChgFlag;}
			// Plain flag; nothing here resets it after use.
			set { bcriteriaChgFlag=value;}
		}

		/// <summary>
		/// [R/W/S]Age of user.
		/// </summary>
		public int iUserAgeLimit
		{
			get { return iuserAgeLimit;}
			// Stored as given; no range check.
			set { iuserAgeLimit=value;}
		}

		/// <summary>
		/// [R/W/S]Language file name.
		/// </summary>
		public string chLanguageFile
		{
			get { return chlanguageFile;}
			// File name only; not checked for existence here.
			set { chlanguageFile=value;}
		}
		
		/// <summary>
		/// [R/W/S]Skin directory name.
		/// </summary>
		public string chSkinPath
		{
			get { return chskinPath;}
			// Directory name only; not checked for existence here.
			set { chskinPath=value;}
		}

		/// <summary>
		/// [R/W/S]Product ID code.
		/// </summary>
		public string chLicense
		{
			get { return chlicense;}
			// Stored as given; not checked here.
			set { chlicense=value;}
		}
		
		/// <summary>
		/// [R/W/S]Terminal device ID code.
		/// </summary>
		public int iValidPeriod
		{
			get { return ivalidPeriod;}
			// Stored as an int despite the comment text; no range check.
			set { ivalidPeriod=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether remote control is allowed.
		/// </summary>
		public bool bAllowRemoteAdm
		{
			get { return ballowRemoteAdm;}
			// Plain flag; no effect is applied here.
			set { ballowRemoteAdm=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether terminal device is allowed.
		/// </summary>
		public bool bAllowTokenCode
		{
			get { return ballowTokenCode;}
			// Plain flag; defaults to false.
			set { ballowTokenCode=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether soft token is allowed.
		/// </summary>
		public bool bAllowSoftID
		{
			get { return ballowSoftID;}
			// Plain flag; not linked to TokenType.SOFT_ID here.
			set { ballowSoftID=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates wheter lost password is allowed.
		/// </summary>
		public bool bAllowLTPassword
		{
			get { return ballowLTPassword;}
			// Plain flag; not linked to the lost-password times below.
			set { ballowLTPassword=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether fixed password is allowed.
		/// </summary>
		public bool bAllowUserPassword
		{
			get { return ballowUserPassword;}
			// Plain flag; defaults to false.
			set { ballowUserPassword=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether replace token is automatically deleted.
		/// </summary>
		public bool bAutoDeleteReplacedToken
		{
			get { return bautoDeleteReplacedToken;}
			// Plain flag; not applied here to any token.
			set { bautoDeleteReplacedToken=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether serial number is mandatory.
		/// </summary>
		public bool bUseSerialNumber
		{
			get { return buseSerialNumber;}
			// Plain flag; defaults to false.
			set { buseSerialNumber=value;}
		}
		
		/// <summary>
		/// [R/W/S]Valid time of short message passwords.
		/// </summary>
		public int iSMPassTime
		{
			get { return ismPassTime;}
			// Stored as given; the time unit is not fixed here.
			set { ismPassTime=value;}
		}
		
		/// <summary>
		/// [R/W/S]The times to input mobile password.
		/// </summary>
		public int iLostPassSum
		{
			get { return ilostPassSum;}
			// Stored as given; 0 is the default.
			set { ilostPassSum=value;}
		}
		
		/// <summary>
		/// [R/W/S]Valid time of lost password.
		/// </summary>
		public int iLostPassTime
		{
			get { return ilostPassTime;}
			// Stored as given; the time unit is not fixed here.
			set { ilostPassTime=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether mobile password is allowed.
		/// </summary>
		public bool bAllowMobilePassword
		{
			get { return ballowMobilePassword;}
			// Plain flag; defaults to false.
			set { ballowMobilePassword=value;}
		}
		#endregion
	}
}
