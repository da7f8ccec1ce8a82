using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a token device.
	/// </summary>
	[Serializable]
	public class SDToken
	{
		/// <summary>
		/// ID number of the token.
		/// </summary>
		protected int iid;

		/// <summary>
		/// Device serial number.
		/// </summary>
		protected string chserialNum;

		/// <summary>
		/// A kind of extend field.
		/// </summary>
		protected string chsecurityBlock;

		/// <summary>
		/// Digits of display number group.
		/// </summary>
		protected int inumDigits;

		/// <summary>
		/// Time spacking of device's number displaying automatic update.
		/// </summary>
		protected int iinterval;

		/// <summary>
		/// The time of device verified by user.
		/// </summary>
		protected DateTime datebirth;

		/// <summary>
		/// Expire of the device.
		/// </summary>
		protected DateTime datedeath;

		/// <summary>
		/// The time of device to be use latest. No login time is an initial value.
		/// </summary>
		protected DateTime datelastLogin;

		/// <summary>
		/// Device type.<br></br>
		/// 0,Pin Pad;<br></br>
		/// 2,Key Fob;<br></br>
		/// 4,SoftID;<br></br>
		/// 5,USB Token(No support).
		/// <seealso cref="RALNEZO.Database.DBData.TokenType"/>
		/// </summary>
		protected int itype;

		/// <summary>
		/// Indicates whether enabled.
		/// </summary>
		protected bool benabled;

		/// <summary>
		/// Digits of the token.
		/// </summary>
		protected int iseedSizeType;
		
		/// <summary>
		/// Indicates whether new password mode.
		/// </summary>
		protected bool bnewPINMode;

		/// <summary>
		/// Form size of the device.
		/// </summary>
		protected int iformFactor;
		
		/// <summary>
		/// Version of the token.
		/// </summary>
		protected int itokenVersion;

		/// <summary>
		/// A flag to show that whether the Server needs the next key of the device.<br></br>
		/// This status is used when the token variables have been adjusted and after the client has successfully authenticated<br></br>
		/// with the new offset.
		/// </summary>
		protected int inextTCodeStatus;

		/// <summary>
		/// Bad times to login with error TokenCode.
		/// </summary>
		protected int ibadTokenCodes;

		/// <summary>
		/// Bad times to input error password.
		/// </summary>
		protected int ibadPINs;

		/// <summary>
		/// Setting password time.
		/// </summary>
		protected DateTime datepin;

		/// <summary>
		/// Indicates whether the PIN must be entered in ESD.<br></br> 
		/// 0,Normal;<br></br> 
		/// 1,PIN is required;<br></br> 
		/// 2,IGMPINs are enabled;<br></br> 
		/// 3,PINPad system PIN.
		/// </summary>
		protected int ipinType;

		/// <summary>
		/// The time to enable the token.
		/// </summary>
		protected DateTime dateenabled;

		/// <summary>
		/// ID number of the user the token belonging to.
		/// </summary>
		protected int iuserID;
		
		/// <summary>
		/// The time of the change of the DateTime or ESD-Token correction .
		/// </summary>
		protected DateTime datecountsLastModified;

		/// <summary>
		/// Sale time of this token.
		/// </summary>
		protected DateTime datetokenAssigment;
		
		/// <summary>
		/// Indicates whether token lost.
		/// </summary>
		protected bool blost;

		/// <summary>
		/// Expire time of the lost status.
		/// </summary>
		protected DateTime datelostStatusExpires;
		
		/// <summary>
		/// Indicates which kind of identifying authority of lost password.<br></br>
		/// 0,Not Lost;<br></br>
		/// 1,Fixed password;<br></br>
		/// 2,One time password.
		/// <seealso cref="RALNEZO.Database.DBData.LostAuthMethod"/>
		/// </summary>
		protected int ilostAuthMethod;
		
		/// <summary>
		/// ID of the token used to replace this token. Set by SDI.
		/// </summary>
		protected int ireplacingTokenID;

		/// <summary>
		/// ID of the token which uses this token to replace. Set by Server.
		/// </summary>
		protected int ireplacedByTokenID;
		
		/// <summary>
		/// Indicates whether copy protected.
		/// </summary>
		protected bool bsoftID_CopyProtected;
		
		/// <summary>
		/// Indicates whether softid auto deploy.
		/// </summary>
		protected bool bsoftID_Deployed;
		
		/// <summary>
		/// Times to install the softid.
		/// </summary>
		protected int isoftID_Count;
		
		/// <summary>
		/// Indicates softid type.<br></br>
		/// 0,NO_TYPE_DEFINED;<br></br>
		/// 1,PC;<br></br>
		/// 2,Palm;<br></br>
		/// 3,Other;
		/// </summary>
		protected int isoftID_Type;

		/// <summary>
		/// Indicates whether the first login.
		/// </summary>
		protected bool bfirstLogin;

		/// <summary>
		/// Serial number of the device.
		/// </summary>
		protected string chserviceSerialNo;

		/// <summary>
		/// Expire time of the sale status.
		/// </summary>
		protected DateTime datecurrentSaleDeath;

		/// <summary>
		/// The password used by the user.
		/// </summary>
		protected string chpin;

		/// <summary>
		/// The max times of error password before the user been locked.
		/// </summary>
		protected int imaxBadTokenCodes;

		/// <summary>
		/// Indicates whether the password is additional.
		/// </summary>
		protected bool baddPINFlag;

		/// <summary>
		/// Indicates whether the password is device authentication.
		/// </summary>
		protected bool blocalPINFlag;

		/// <summary>
		/// Indicates whether seed generating on time.
		/// </summary>
		protected bool busesTimeDerivedSeedsFlag;

		/// <summary>
		/// Time precision of authentication.
		/// </summary>
		protected int iprecision;

		/// <summary>
		/// Revision of the device.<br></br>
		/// When value = 0, 8bit seed;<br></br>
		/// When value = 1, 16bit seed.
		/// </summary>
		protected int itokenRevLevel;

		/// <summary>
		/// Time precision of the large window.
		/// </summary>
		protected int ilargeWindowSeconds;

		/// <summary>
		/// Time precision of the medium window.
		/// </summary>
		protected int imediumWindowSeconds;

		/// <summary>
		/// Time precision of the small window.
		/// </summary>
		protected int ismallWindowSeconds;

		/// <summary>
		/// Indicates whether the password is disable.
		/// </summary>
		protected bool bpinDisabledFlag;

		/// <summary>
		/// The identifying device number of the device.
		/// </summary>
		protected string chdeviceID;

		/// <summary>
		/// The device nickname.
		/// </summary>
		protected string chnickname;

		/// <summary>
		/// Status of the token.
		/// </summary>
		protected int istate;

		/// <summary>
		/// Indicates the tokenSN is hex.
		/// </summary>
		protected bool bhexPrn = false;

		/// <summary>
		/// Indicates token supports protect. So PrnLength is 12.
		/// </summary>
		protected bool bpcard = false;

		/// <summary>
		/// Database format.
		/// </summary>
		protected byte btdbFormat = 0;

		#region Public Properties
		/// <summary>
		/// [R/W/S]ID number of the token.
		/// </summary>
		public int iID
		{
			// Plain pass-through; defaults to 0.
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]Device serial number.
		/// </summary>
		public string chSerialNum
		{
			// Stored as given; how it is read depends on bHexPrn.
			get { return chserialNum;}
			set { chserialNum=value;}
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
		/// [R/W/S]Digits of display number group.
		/// </summary>
		public int iNumDigits
		{
			get { return inumDigits;}
			// Stored as given; no range check.
			set { inumDigits=value;}
		}

		/// <summary>
		/// [R/W/S]Time spacking of device's number displaying automatic update.
		/// </summary>
		public int iInterval
		{
			get { return iinterval;}
			// Stored as given; the unit is not fixed here.
			set { iinterval=value;}
		}

		/// <summary>
		/// [R/W/S]The time of device verified by user.
		/// </summary>
		public DateTime dateBirth
		{
			get { return datebirth;}
			// DateTime defaults to DateTime.MinValue until set.
			set { datebirth=value;}
		}
		
		/// <summary>
		/// [R/W/S]Expire of the device.
		/// </summary>
		public DateTime dateDeath
		{
			get { return datedeath;}
			// Separate from dateCurrentSaleDeath, which is the value IsTimeOut uses.
			set { datedeath=value;}
		}
		
		/// <summary>
		/// [R/W/S]The time of device to be use latest. No login time is an initial value.
		/// </summary>
		public DateTime dateLastLogin
		{
			get { return datelastLogin;}
			// Stays DateTime.MinValue until a login time is set.
			set { datelastLogin=value;}
		}
		
		/// <summary>
		/// [R/W/S]Device type.<br></br>
		/// 0,Pin Pad;<br></br>
		/// 2,Key Fob;<br></br>
		/// 4,SoftID;<br></br>
		/// 5,USB Token(No support).
		/// <see cref="RALNEZO.Database.DBData.TokenType"/>
		/// </summary>
		public int iType
		{
			get{return itype;}
			// Expected to be a TokenType code; 1 and 3 have no constant.
			set{itype=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether enabled.
		/// </summary>
		public bool bEnabled
		{
			get { return benabled;}
			// Plain flag; TokenEnableStatus.StringKey(bool) gives its display key.
			set { benabled=value;}
		}
		
		/// <summary>
		/// [R/W/S]Digits of the token.
		/// </summary>
		public int iSeedSizeType
		{
			get { return iseedSizeType;}
			// Stored as given; no range check.
			set { iseedSizeType=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether new password mode.
		/// </summary>
		public bool bNewPINMode
		{
			get { return bnewPINMode;}
			// Plain flag; defaults to false.
			set { bnewPINMode=value;}
		}

		/// <summary>
		/// [R/W/S]Form size of the device.
		/// </summary>
		public int iFormFactor
		{
			get { return iformFactor;}
			// Stored as given.
			set { iformFactor=value;}
		}
		
		/// <summary>
		/// [R/W/S]Version of the token.
		/// </summary>
		public int iTokenVersion
		{
			get { return itokenVersion;}
			// Stored as given.
			set { itokenVersion=value;}
		}
		
		/// <summary>
		/// [R/W/S]A flag to show that whether the Server needs the next key of the device.<br></br>
		/// This status is used when the token variables have been adjusted and after the client has successfully authenticated<br></br>
		/// with the new offset.
		/// </summary>
		public int iNextTCodeStatus
		{
			get { return inextTCodeStatus;}
			// Stored as an int code; its values are not fixed here.
			set { inextTCodeStatus=value;}
		}
		
		/// <summary>
		/// [R/W/S]Bad times to login with error TokenCode.
		/// </summary>
		public int iBadTokenCodes
		{
			get { return ibadTokenCodes;}
			// Not compared with iMaxBadTokenCodes here; lockout is not applied in this class.
			set { ibadTokenCodes=value;}
		}
		
		/// <summary>
		/// [R/W/S]Bad times to input error password.
		/// </summary>
		public int iBadPINs
		{
			get { return ibadPINs;}
			// Counted separately from iBadTokenCodes.
			set { ibadPINs=value;}
		}
		
		/// <summary>
		/// [R/W/S]Setting password time.
		/// </summary>
		public DateTime datePIN
		{
			get { return datepin;}
			// Stays DateTime.MinValue until set.
			set { datepin=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether the PIN must be entered in ESD.<br></br> 
		/// 0:Normal;<br></br> 
		/// 1:PIN is required;<br></br> 
		/// 2:IGMPINs are enabled;<br></br> 
		/// 3:PINPad system PIN.
		/// </summary>
		public int iPinType
		{
			get { return ipinType;}
			// Expected codes 0 to 3 as listed in the summary; not checked.
			set { ipinType=value;}
		}
		
		/// <summary>
		/// [R/W/S]The time to enable the token.
		/// </summary>
		public DateTime dateEnabled
		{
			get { return dateenabled;}
			// Not set when bEnabled changes; the two are kept separately.
			set { dateenabled=value;}
		}
		
		/// <summary>
		/// [R/W/S]ID number of the user the token belonging to.
		/// </summary>
		public int iUserID
		{
			get { return iuserID;}
			// Links to SDUser.iID; 0 by default.
			set { iuserID=value;}
		}
		
		/// <summary>
		/// [R/W/S]The time of the change of the DateTime or ESD-Token correction .
		/// </summary>
		public DateTime dateCountsLastModified
		{
			get { return datecountsLastModified;}
			// Stays DateTime.MinValue until set.
			set { datecountsLastModified=value;}
		}
		
		/// <summary>
		/// [R/W/S]Sale time of this token.
		/// </summary>
		public DateTime dateTokenAssigment
		{
			get { return datetokenAssigment;}
			// Separate from dateCurrentSaleDeath; neither is derived from the other here.
			set { datetokenAssigment=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether token lost.
		/// </summary>
		public bool bLost
		{
			get { return blost;}
			// Not kept in step with iLostAuthMethod; both must be set by the caller.
			set { blost=value;}
		}
		
		/// <summary>
		/// [R/W/S]Expire time of the lost status.
		/// </summary>
		public DateTime dateLostStatusExpires
		{
			get { return datelostStatusExpires;}
			// Not checked against the current time here.
			set { datelostStatusExpires=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates which kind of identifying authority of lost password.<br></br>
		/// 0:Not Lost;<br></br>
		/// 1:Fixed password;<br></br>
		/// 2:One time password.
		/// <seealso cref="RALNEZO.Database.DBData.LostAuthMethod"/>
		/// </summary>
		public int iLostAuthMethod
		{
			get { return ilostAuthMethod;}
			// Expected to be a LostAuthMethod code 0 to 2; not checked.
			set { ilostAuthMethod=value;}
		}
		
		/// <summary>
		/// [R/W/S]ID of the token used to replace this token. Set by SDI.
		/// </summary>
		public int iReplacingTokenID
		{
			get { return ireplacingTokenID;}
			// Points the other way from iReplacedByTokenID; the pair is not kept consistent here.
			set { ireplacingTokenID=value;}
		}

		/// <summary>
		/// [R/W/S]ID of the token which uses this token to replace. Set by Server.
		/// </summary>
		public int iReplacedByTokenID
		{
			get { return ireplacedByTokenID;}
			// 0 by default; see iReplacingTokenID.
			set { ireplacedByTokenID=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether copy protected.
		/// </summary>
		public bool bSoftID_CopyProtected
		{
			get { return bsoftID_CopyProtected;}
			// Plain flag; defaults to false.
			set { bsoftID_CopyProtected=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates whether softid auto deploy.
		/// </summary>
		public bool bSoftID_Deployed
		{
			get { return bsoftID_Deployed;}
			// Plain flag; defaults to false.
			set { bsoftID_Deployed=value;}
		}
		
		/// <summary>
		/// [R/W/S]Times to install the softid.
		/// </summary>
		public int iSoftID_Count
		{
			get { return isoftID_Count;}
			// Stored as given; no upper limit here.
			set { isoftID_Count=value;}
		}
		
		/// <summary>
		/// [R/W/S]Indicates softid type.<br></br>
		/// 0:NO_TYPE_DEFINED;<br></br>
		/// 1:PC;<br></br>
		/// 2:Palm;<br></br>
		/// 3:Other;
		/// </summary>
		public int iSoftID_Type
		{
			get { return isoftID_Type;}
			// Expected to be a SoftTokenType code 0 to 3.
			set { isoftID_Type=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether the first login.
		/// </summary>
		public bool bFirstLogin
		{
			get { return bfirstLogin;}
			// Plain flag; not cleared automatically after a login.
			set { bfirstLogin=value;}
		}

		/// <summary>
		/// [R/W/S]Serial number of the device.
		/// </summary>
		public string chServiceSerialNo
		{
			get { return chserviceSerialNo;}
			// Stored separately from chSerialNum; the two are not compared.
			set { chserviceSerialNo=value;}
		}

		/// <summary>
		/// [R/W/S]Expire time of the sale status.
		/// </summary>
		public DateTime dateCurrentSaleDeath
		{
			get { return datecurrentSaleDeath;}
			// Default is DateTime.MinValue, so IsTimeOut is true until a sale end time is set.
			set { datecurrentSaleDeath=value;}
		}

		/// <summary>
		/// [R/W/S]The password used by the user.
		/// </summary>
		public string chPIN
		{
			get { return chpin;}
			// Kept as given in this object; no hashing or masking here.
			set { chpin=value;}
		}

		/// <summary>
		/// [R/W/S]The max times of error password before the user been locked.
		/// </summary>
		public int iMaxBadTokenCodes
		{
			get { return imaxBadTokenCodes;}
			// Stored as given; a value of 0 is not treated specially here.
			set { imaxBadTokenCodes=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether the password is additional.
		/// </summary>
		public bool bAddPINFlag
		{
			get { return baddPINFlag;}
			// Plain flag; defaults to false.
			set { baddPINFlag=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether the password is device authentication.
		/// </summary>
		public bool bLocalPINFlag
		{
			get { return blocalPINFlag;}
			// Plain flag; defaults to false.
			set { blocalPINFlag=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether seed generating on time.
		/// </summary>
		public bool bUsesTimeDerivedSeedsFlag
		{
			get	
			{
				// Plain flag; defaults to false.
				return busesTimeDerivedSeedsFlag;
			}
			set
			{ 
				busesTimeDerivedSeedsFlag=value;
			}
		}

		/// <summary>
		/// [R/W/S]Time precision of authentication.
		/// </summary>
		public int iPrecision
		{
			// Stored as given; the unit is not fixed here.
			get { return iprecision;}
			set { iprecision=value;}
		}

		/// <summary>
		/// [R/W/S]Revision of the device.<br></br>
		/// When value = 0, 8bit seed;
		/// When value = 1, 16bit seed.
		/// </summary>
		public int iTokenRevLevel
		{
			// 0 for 8-bit and 1 for 16-bit seeds per the summary; other values are not rejected.
			get { return itokenRevLevel;}
			set { itokenRevLevel=value;}
		}

		/// <summary>
		/// [R/W/S]Time precision of the large window.
		/// </summary>
		public int iLargeWindowSeconds
		{
			// Not ordered against the medium and small windows here.
			get { return ilargeWindowSeconds;}
			set { ilargeWindowSeconds=value;}
		}

		/// <summary>
		/// [R/W/S]Time precision of the medium window.
		/// </summary>
		public int iMediumWindowSeconds
		{
			// Stored as given; no ordering check against the other windows.
			get { return imediumWindowSeconds;}
			set { imediumWindowSeconds=value;}
		}

		/// <summary>
		///  [R/W/S]Time precision of the small window.
		/// </summary>
		public int iSmallWindowSeconds
		{
			// Stored as given; no ordering check against the other windows.
			get { return ismallWindowSeconds;}
			set { ismallWindowSeconds=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates whether the password is disable.
		/// </summary>
		public bool bPinDisabledFlag
		{
			get	
			{
				// Plain flag; defaults to false.
				return bpinDisabledFlag;
			}
			set
			{ 
				bpinDisabledFlag=value;
			}
		}

		/// <summary>
		/// [R/W/S]The identifying device number of the device.
		/// </summary>
		public string chDeviceID
		{
			// Stored as given.
			get { return chdeviceID;}
			set { chdeviceID=value;}
		}

		/// <summary>
		/// [R/W/S]The device nickname.
		/// </summary>
		public string chNickname
		{
			// Stored as given; null is allowed.
			get { return chnickname;}
			set { chnickname=value;}
		}

		/// <summary>
		/// [R/W/S]Status of the token.
		/// </summary>
		public int iState
		{
			get { return istate;}
			// Stored as an int code; no constants for it are given here.
			set { istate=value;}
		}

		/// <summary>
		/// [R/W/S]Indicates the tokenSN is hex.
		/// </summary>
		public bool bHexPrn 
		{ 
			// Defaults to false.
			get { return bhexPrn; } 
			set { bhexPrn = value; } 
		}

		/// <summary>
		/// [R/W/S]Indicates token supports protect. So PrnLength is 12.
		/// </summary>
		public bool bPcard 
		{ 
			// Defaults to false.
			get { return bpcard; } 
			set { bpcard = value; } 
		}

		/// <summary>
		/// [R/W/S]Database format.
		/// </summary>
		public byte btDBFormat 
		{ 
			// Byte value; defaults to 0.
			get { return btdbFormat; } 
			set { btdbFormat = value; } 
		}

		/// <summary>
		/// [R]Indicates whether the sale time of the token is over.
		/// </summary>
		public bool IsTimeOut
		{
			get
			{
				// Uses local time and counts the exact end moment as timed out; with the default
				// MinValue it is always true.
				return DateTime.Now>=datecurrentSaleDeath;
			}
		}
		#endregion
	}
}
