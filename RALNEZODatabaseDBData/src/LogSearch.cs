using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents search condition of a log.
	/// </summary>
	public class LogSearch
	{
		/// <summary>
		/// Maximum number of results, 0 means no limit.
		/// </summary>
		public int Tops;

		/// <summary>
		/// Login name of the log operator.
		/// </summary>
		public string Login;

		/// <summary>
		/// Group name of the log operator.
		/// </summary>
		public string GroupName;

		/// <summary>
		/// Group code of the log operator. A extended field.
		/// </summary>
		public string GroupCode;

		/// <summary>
		/// Log operate type.
		/// 
		/// <br></br>1,Login; 
		/// <br></br>2,Exit; 
		/// <br></br>3,System config; 
		/// <br></br>4,Group management; 
		/// <br></br>5,Role management; 
		/// <br></br>6,User management; 
		/// <br></br>7,Token management; 
		/// <br></br>8,Application management; 
		/// <br></br>9,Log management;
		/// </summary>
		/// <seealso cref="RALNEZO.Database.DBData.LogType"/>
		public int OpType;
		
		/// <summary>
		/// Operate status.
		/// <br></br>1,Operate success.
		/// <br></br>2,Operate failure.
		/// </summary>
		/// <seealso cref="RALNEZO.Database.DBData.LogStatus"/>
		public int Status;

		/// <summary>
		/// Start search time.
		/// </summary>
		public DateTime StartDate;

		/// <summary>
		/// End search time.
		/// </summary>
		public DateTime EndDate;

		/// <summary>
		/// Initializes a new instance of the <b>LogSearch</b> class.
		/// </summary>
		public LogSearch()
		{
			// 0 means no limit on the number of results.
			Tops=0;
			// Empty strings are the defaults for the text filters.
			Login="";
			GroupName="";
			GroupCode="";
			// 0 matches no LogType or LogStatus code, so it is the default for both filters.
			OpType=0;
			Status=0;
			// Wide default range from 1900 to 3000 so that every log date falls inside; the
			// strings are parsed with the current culture.
			StartDate=Convert.ToDateTime("1900-1-1 0:0:0");
			EndDate=Convert.ToDateTime("3000-1-1 0:0:0");
		}
	}
}
