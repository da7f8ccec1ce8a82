using System;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using RALNEZO.DBInterface;
using RALNEZO.DBMysql;

namespace RALNEZO.Example
{
	/// <summary>
	/// Example caller of the library on its MySQL back end: prints the server settings and the branches, imports a DC
	/// seed file when one is given, and prints the token count.
	/// Usage: mono Example.exe "connection string" [seed file, secret key file [, branch]]
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: Example.exe \"connection string\" [seed file, secret key file [, branch]]");
				return 2;
			}
			SqlHelper.ConnectionString = args[0];

			IServer_Configs configs = new Server_Configs();
			IBranch_Infos branches = new Branch_Infos();
			IToken_Stats stats = new Token_Stats();

			foreach (DataRow row in configs.GetAll().Rows)
				Console.WriteLine("server {0}: tcp port {1}, SMS {2}:{3}, next-tokencode threshold {4}",
					row["chProcName"], row["iTcpPort"], row["chSMSAddress"], row["iSMSPort"], row["iNextTokencodeMode"]);
			foreach (DataRow row in branches.GetAll().Rows)
				Console.WriteLine("branch {0}: {1}", row["iBranchID"], row["chBranchName"]);
			if (args.Length >= 3)
			{
				IDC_Tokens dcTokens = new DC_Tokens();
				int totalSum = 0, curSum = 0, curWriteSum = 0;
				int rv = dcTokens.ImportSeeds(args[1], args[2], "0", "", "000000", args.Length > 3 ? args[3] : "",
					ref totalSum, ref curSum, ref curWriteSum);
				Console.WriteLine("import: code {0}, {1} records, {2} read, {3} written", rv, totalSum, curSum, curWriteSum);
			}
			Console.WriteLine("tokens: {0}", stats.Get_TokenCount());
			return 0;
		}
	}
}
