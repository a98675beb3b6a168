/*
 * Replaces the inherited open and close actions with one four-command sequence sent under a
 * progress display, waiting three seconds between commands; cancel keeps the base behaviour.
 */
using System;

using System.Threading;
using System.Windows.Forms;



using Brideno;

namespace Brideno.Plugins
{
	public class GGK_LP_OpenClose_Manual : GGK_LP_OpenClose
	{
		public override void DoOpen()
		{
			F(OpenCode);
			return;
		}


		public override void DoClose()
		{
			F(CloseCode);
			return;
		}

		public override void DoCancel()
		{
			base.DoCancel();
			return;
		}

		void F(int code)
		{
			bool flag = Progress.Show("Operation in progress, please wait...", false);
			try
			{
				Progress.SetValue(1M, 4M);
				SendCmd(new RegCommand("CON21010102STP"));
				// DoEvents lets the progress display repaint before the blocking sleep.
				Application.DoEvents();
				Thread.Sleep(3000);
				Progress.SetValue(2M, 4M);
				// X2 gives uppercase hex, so MotorOnCode 10325 becomes 2855.
				SendCmd(new RegCommand("CON21010102" + MotorOnCode.ToString("X2") + "STP"));
				Application.DoEvents();
				Thread.Sleep(3000);
				Progress.SetValue(3M, 4M);
				SendCmd(new RegCommand("CON21010102" + code.ToString("X2") + "STP"));
				Application.DoEvents();
				Thread.Sleep(3000);
				Progress.SetValue(4M, 4M);
				SendCmd(new RegCommand("CON21010103STP"));
			}
			finally
			{
				// Closes the display even if a send throws, but only when Show returned true.
				if (flag)
				{
					Progress.Close();
				}
			}
		}

	}
}
