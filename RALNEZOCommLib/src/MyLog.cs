using System;
using System.IO;

namespace RALNEZO.CommLib
{
	/// <summary>
	/// The library's log: one time-stamped line per message, appended to RALNEZO.log beside the program.
	/// </summary>
	public class MyLog
	{
		private static readonly string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RALNEZO.log");
		private static readonly object locker = new object();

		public static void Log(string message)
		{
			lock (locker)
			{
				File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
			}
		}
	}
}
