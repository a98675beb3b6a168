/*
 * Drives an auto-detection handshake on a background worker. It hands a register command to the
 * progress handler, polls until the last frame passes CheckReceiveOK with a table frame kept,
 * reads an optional version and zone size, and clears tableFrame on failure. The completion
 * handler then applies whatever tableFrame holds.
 */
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
		private void AutoWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs args)
		{
			string msg = "No data.";
			try
			{
				telemetryZoneSize = null;

				var reggiAlt = new RegCommand("CO:0000:");
				collectTableFrames = true;
				tableFrames.Clear();

				if (readSendsCommand)
				{
					Wait(asmWorker, 100, 20, 2);
					asmWorker.ReportProgress(0, msg + " Waiting for CVT...");
				}

				asmWorker.ReportProgress(0, msg + " Waiting for ACK");

				int attempt = 0;
				asmWorker.ReportProgress(0, reggiAlt);

				while (true)
				{
					// Post-increment allows 16 passes; the 17th check throws.
					if (attempt++ > 15)
						throw new Exception("ACK timeout received.");

					Wait(asmWorker, 100, 40, 2);
					if (ReadResponse(lastFrame, asmWorker) && CheckData(lastFrame) && CheckReceiveOK(lastFrame))
					{
						tableFrame = lastFrame.Clone();
					}

					// Exits only once the frame is receive-OK, fails CheckData, and a table frame
					// exists.
					if (!CheckReceiveOK(lastFrame) || CheckData(lastFrame) || tableFrame == null)
						continue;

					break;
				}

				collectTableFrames = false;

				// Frames gathered while collectTableFrames was set override the clone.
				if (tableFrames.Count > 0)
				{
					tableFrame = tableFrames[tableFrames.Count - 1];
				}

				// Index 50 is read as the version only when index 49 holds this marker.
				if (tableFrame.DataB[49] == 0x7788)
				{
					MTVersion = tableFrame.DataB[50];
				}

				asmWorker.ReportProgress(0, msg + " Waiting for new data...");

				attempt = 0;
				while (true)
				{
					if (attempt++ > 20)
						throw new Exception("No data.");

					Wait(asmWorker, 100, 40, 2);
					if (!CheckData(lastFrame))
						break;
				}

				// The length check keeps index 2045 in range; values outside 601..2001 leave the
				// size null.
				if (lastFrame.DataB.Length >= 2048)
				{
					int value = lastFrame.DataB[2045];
					if (value >= 601 && value <= 2001)
						telemetryZoneSize = value;
				}
			}
			catch (Exception ex)
			{
				// A null here stops the completion handler from applying detection.
				tableFrame = null;
				asmWorker.ReportProgress(0, "Exception: " + ex.Message);
				throw;
			}
			finally
			{
				collectTableFrames = false;
				tableFrames.Clear();
			}
		}
		
		private void AutoWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs args)
		{
			buttonsPanel.Enabled = true;
			cancelButton.Visible = false;
			if (tableFrame != null)
			{
				ApplyAutoDetection(tableFrame);
			}
			SetSuspendPlugins(this.Lannolix2AutoStatus, false);
			tableReading = false;

			if (MTVersion > 0)
			{
				versionLabel.Visible = true;
				versionLabel.Text = "Master Tools Version: " + MTVersion;
			}
		}
	}
}
