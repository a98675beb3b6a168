/*
 * Lets a side panel supply an opened serial port to a background worker that repeatedly calls
 * ReadPacket, and copies the shared rds array into each incoming registrator record.
 * RegistratorConnected allocates rds and starts the worker, so it must run before RegDataReceived.
 */
using System;
using Brideno;
using System.IO.Ports;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Brideno.Plugins
{
	public partial class Dafna : BasePlugin
	{
		/// <summary>
		/// Supplied by the panel's PortConnected event and polled by the worker thread.
		/// </summary>
		static SerialPort _port;
		static BackgroundWorker _bw;
		static DafnaControl sidePanel;
		static byte pkt_no=32;
		static int last_pkt_no=0;
		static DateTime req_lat;
		static bool req = false;
		static ushort code;
		static ushort[] rds;

		public override object GetSidePanelControl ()
		{
			sidePanel = new DafnaControl ();
			sidePanel.PortConnected += new EventHandler<EventArgs> (OnPortConnected);
			return sidePanel;
		}

		void OnPortConnected (object sender , EventArgs e)
		{
			_port = sidePanel.Port;
		}

		static void worker_DoWork (object sender , DoWorkEventArgs e)
		{
			while (true) {
				if(((BackgroundWorker)sender).CancellationPending)
					break;
				// Without an open port, each pass waits 100 ms instead of spinning.
				if(_port == null || !_port.IsOpen){
					Thread.Sleep(100);
					continue;
				}
				// Exceptions from a read are swallowed so the loop keeps running.
				try {
					ReadPacket ();
				} catch{}
			}
		}

		public override void RegDataReceived (RegData raw)
		{
			if (sidePanel != null) {
				string status = string.Format ("{0} / {1}", code, last_pkt_no);
				sidePanel.SetStatus (status);
			}
			// Copies rds so the record does not share the plugin's array.
			ushort[] data = new ushort[rds.Length];
			rds.CopyTo (data , 0);
			raw.DataB = data;
		}

		public override void RegistratorConnected ()
		{
			rds = new ushort[32];
			// Only requests cancellation; the old loop exits at its next check.
			if(_bw != null)
				_bw.CancelAsync();
			_bw = new BackgroundWorker ();
			_bw.WorkerSupportsCancellation = true;
			_bw.DoWork += new DoWorkEventHandler (worker_DoWork);
			_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler (_bw_RunWorkerCompleted);
			_bw.RunWorkerAsync ();
		}
		void _bw_RunWorkerCompleted (object sender , RunWorkerCompletedEventArgs e)
		{
		}

		public override void RegistratorDisconnected ()
		{
			if(_bw != null)
				_bw.CancelAsync();
			if(_port == null)
				return;
			_port.Close();
		}
	}
}
