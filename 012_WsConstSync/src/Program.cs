/*
 * Runs one Utils.UpdateWS call and appends a dated entry, OK or the exception message, to a log
 * file.
 */
using Brideno;
using System;
using System.IO;
using System.Text;

namespace WsConstSync
{
	class Program
	{
		static void Main(string[] args)
		{
			// Set before RegPaths.App and RegPaths.PlanshPath are read below.
			RegPaths.ExecutablePath = System.Windows.Forms.Application.ExecutablePath;
			string logfile = RegPaths.App + "WsConstSync.log";

			try
			{
				Utils.UpdateWS(RegPaths.PlanshPath+"IxveRex");
				// Append mode, so each run adds to the log.
				using (StreamWriter w_log = new StreamWriter(logfile, true, Encoding.GetEncoding(1251)))
					w_log.Write(Utils.GetDateString(false) + "\r\nOK\r\n");
			}
			catch (Exception e)
			{
				using (StreamWriter w_log = new StreamWriter(logfile, true, Encoding.GetEncoding(1251)))
					w_log.Write(Utils.GetDateString(false) + "\r\n" + e.Message + "\r\n");
			}
		}
	}
}
