using System;
using System.Windows.Forms;
using Brideno;
using Brideno.Standard;
using Brideno.WinForms;
using IGN43Lib;

namespace Brideno.Plugins
{
    public partial class Lannolix2AutoForm : Form
    {
		/// <summary>
		/// Runs on the background worker thread; it reports progress and then rethrows any failure,
		/// so the completed handler sees the error and never gets a partial result.
		/// </summary>
		private void AutoWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs args)
		{
			string msg = "No data.";
			try
			{
				UghOOBMY1YB = null;

				var reggiAlt = new RegCommand("CO:0000:");
				Q85OOadsGxb = true;
				iiyOO3lWw5s.Clear();

				if (PehOOQZOVer)
				{
					Wait(gByOOf2954G, 100, 20, 2);
					gByOOf2954G.ReportProgress(0, msg + " Waiting for CVT...");
				}

				gByOOf2954G.ReportProgress(0, msg + " Waiting for ACK");

				int attempt = 0;
				gByOOf2954G.ReportProgress(0, reggiAlt);

				while (true)
				{
					// The check comes before the wait, so up to 17 passes of Wait are made before
					// the ACK timeout.
					if (attempt++ > 15)
						throw new Exception("ACK timeout received.");

					Wait(gByOOf2954G, 100, 40, 2);
					if (ReadResponse(MOEOOX3osIH, gByOOf2954G) && CheckData(MOEOOX3osIH) && CheckReceiveOK(MOEOOX3osIH))
					{
						ynJOOD6VGUZ = MOEOOX3osIH.Clone();
					}

					// Keep waiting while disconnected or while the response is a CVT, even after
					// an acknowledge has been stored.
					if (!CheckReceiveOK(MOEOOX3osIH) || CheckData(MOEOOX3osIH) || ynJOOD6VGUZ == null)
						continue;

					break;
				}

				Q85OOadsGxb = false;

				// If acknowledges were collected while the flag was set, the last one replaces the
				// clone.
				if (iiyOO3lWw5s.Count > 0)
				{
					ynJOOD6VGUZ = iiyOO3lWw5s[iiyOO3lWw5s.Count - 1];
				}

				// The version at index 50 is taken only when index 49 holds 0x7788.
				if (ynJOOD6VGUZ.DataB[49] == 0x7788)
				{
					MTVersion = ynJOOD6VGUZ.DataB[50];
				}

				gByOOf2954G.ReportProgress(0, msg + " Waiting for new data...");

				attempt = 0;
				while (true)
				{
					if (attempt++ > 20)
						throw new Exception("No data.");

					Wait(gByOOf2954G, 100, 40, 2);
					if (!CheckData(MOEOOX3osIH))
						break;
				}

				if (MOEOOX3osIH.DataB.Length >= 2048)
				{
					int value = MOEOOX3osIH.DataB[2045];
					// Values outside 601 to 2001 leave the setting null, as it was cleared at the
					// start.
					if (value >= 601 && value <= 2001)
						UghOOBMY1YB = value;
				}
			}
			catch (Exception ex)
			{
				ynJOOD6VGUZ = null;
				gByOOf2954G.ReportProgress(0, "Exception: " + ex.Message);
				throw;
			}
			finally
			{
				Q85OOadsGxb = false;
				iiyOO3lWw5s.Clear();
			}
		}
		
		private void AutoWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs args)
		{
			naqOOy3SWxZ.Enabled = true;
			kt2OOR9L8sm.Visible = false;
			if (ynJOOD6VGUZ != null)
			{
				ApplyAutoDetection(ynJOOD6VGUZ);
			}
			SetSuspendPlugins(this.Lannolix2AutoStatus, false);
			tSQOO7d9RGt = false;

			if (MTVersion > 0)
			{
				drPO0MpIQqO.Visible = true;
				drPO0MpIQqO.Text = "Master Tools Version: " + MTVersion;
			}
		}
	}
}
