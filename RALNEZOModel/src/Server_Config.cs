/*
 * Defines the in-memory form of one server_config row. Integer columns map to int properties and
 * the remaining columns to strings.
 */
using System;

namespace RALNEZO.Model
{
	/// <summary>
	/// A row of server_config: the authentication server's settings.
	/// </summary>
	[Serializable]
	public class Server_Config
	{
		public string ChProcName { get; set; }
		public int ILogRate { get; set; }
		public int ILogFileSize { get; set; }
		public int ITcpPort { get; set; }
		public int IMaxProc { get; set; }
		public int ISMCodeTime { get; set; }
		public int ISMSPort { get; set; }
		public string ChSMSAddress { get; set; }
		public string CMonEnable { get; set; }
		public int IMonPort { get; set; }
		public string ChMonAddress { get; set; }
		public int IMaxErrorCounts { get; set; }
		public int INextTokencodeMode { get; set; }
		public int IChallengeLen { get; set; }
		public string ChCheckRule { get; set; }
		/// <summary>
		/// Update always stores "1" here.
		/// </summary>
		public string CConfigModified { get; set; }
		public string ChReserved { get; set; }
	}
}
