using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents a log in ESD Server.
	/// </summary>
	public class SDLog
	{
		/// <summary>
		/// ID number of the log.
		/// </summary>
		protected int iid;

		/// <summary>
		/// Date of logged.
		/// </summary>
		protected DateTime datelogTime;

		/// <summary>
		/// Operate status.<br></br>
		/// 1,Operate success.<br></br>
		/// 2,Operate failure.
		/// <seealso cref="RALNEZO.Database.DBData.LogStatus"/>
		/// </summary>
		protected int istatus;

		/// <summary>
		/// Log description.
		/// </summary>
		protected string chdesc;

		/// <summary>
		/// Kind of the operate.
		/// 
		/// 1,Login; 
		/// 2,Exit; 
		/// 3,System config; 
		/// 4,Group management; 
		/// 5,Role management; 
		/// 6,User management; 
		/// 7,Token management; 
		/// 8,Application management; 
		/// 9,Log management;
		/// <seealso cref="RALNEZO.Database.DBData.LogType"/>
		/// </summary>
		protected int iopType;

		/// <summary>
		/// User login of the operater.
		/// </summary>
		protected string chlogin;

		/// <summary>
		/// Group name of the operater.
		/// </summary>
		protected string chgroupName;

		/// <summary>
		/// Group code of the operater.
		/// </summary>
		protected string chgroupCode;

		/// <summary>
		/// Initializes a new instance of the <b>SDLog</b> class.
		/// </summary>
		public SDLog()
		{
			// Local time of construction; iID, iStatus and iOpType stay 0, which match no
			// LogStatus or LogType code.
			dateLogTime=DateTime.Now;
			// Empty strings instead of null so the text fields can be written out without null
			// checks.
			chDesc="";
			chLogin="";
			chGroupName="";
			chGroupCode="";
		}

		#region Public properties
		/// <summary>
		/// [R/W/S]ID number of the log.
		/// </summary>
		public int iID
		{
			get { return iid;}
			// Plain pass-through; 0 until the log is stored.
			set { iid=value;}
		}
		
		/// <summary>
		/// [R/W/S]Date of logged.
		/// </summary>
		public DateTime dateLogTime
		{
			get { return datelogTime;}
			// Local time, as set by the constructor; no time zone is stored.
			set { datelogTime=value;}
		}
		
		/// <summary>
		/// [R/W/S]Operate status.<br></br>
		/// 1,Operate success.<br></br>
		/// 2,Operate failure.
		/// <seealso cref="RALNEZO.Database.DBData.LogStatus"/>
		/// </summary>
		public int iStatus
		{
			get { return istatus;}
			// Expected to be LogStatus.SUCCESS (1) or FAILURE (2); not checked.
			set { istatus=value;}
		}
		
		/// <summary>
		/// [R/W/S]Log description.
		/// </summary>
		public string chDesc
		{
			get { return chdesc;}
			// Stored as given; no length limit here.
			set { chdesc=value;}
		}
		
		/// <summary>
		/// [R/W/S]Kind of the operate.
		/// 
		/// 1,Login; 
		/// 2,Exit; 
		/// 3,System config; 
		/// 4,Group management; 
		/// 5,Role management; 
		/// 6,User management; 
		/// 7,Token management; 
		/// 8,Application management; 
		/// 9,Log management;
		/// <seealso cref="RALNEZO.Database.DBData.LogType"/>
		/// </summary>
		public int iOpType
		{
			get { return iopType;}
			// Expected to be a LogType code 1 to 9; not checked.
			set { iopType=value;}
		}
		
		/// <summary>
		/// [R/W/S]User login of the operater.
		/// </summary>
		public string chLogin
		{
			get { return chlogin;}
			// Copied text, not a link, so it stays as it was when logged.
			set { chlogin=value;}
		}
		
		/// <summary>
		/// [R/W/S]Group name of the operater.
		/// </summary>
		public string chGroupName
		{
			get { return chgroupName;}
			// Copied group name at logging time; later renames do not change it.
			set { chgroupName=value;}
		}
		
		/// <summary>
		/// [R/W/S]Group code of the operater.
		/// </summary>
		public string chGroupCode
		{
			get { return chgroupCode;}
			// Copied SDGroup.chGroupCode at logging time.
			set { chgroupCode=value;}
		}
		#endregion
	}
}
