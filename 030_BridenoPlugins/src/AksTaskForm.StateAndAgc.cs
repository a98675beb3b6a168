/*
 * Tracks where the current time falls relative to the task's start and end times, shows that state
 * in colour on the form, and sends AGC settings to the device. UpdateTaskTime reads the times from
 * AksTaskInfo.CurrentAksTaskInfo and sets State and ControlBreakTime. The State setter redraws
 * through UpdateStateView only when the value actually changes. The AGC button packs the two
 * numeric control values into a three-word command, sends it through counter0501, and then passes
 * the address word to ShowCommand.
 */
using Brideno.Registrators.Horiz;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public partial class AksTaskForm : Form
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateTaskTime()
		{
			DateTime now = DateTime.Now;
			DateTime startTime = AksTaskInfo.CurrentAksTaskInfo.StarTime;
			DateTime endTime = AksTaskInfo.CurrentAksTaskInfo.EndTime;
			// The time windows are checked in order: before start is Waiting, before end is
			// Recording, up to one day after end is Finishet, and later than that is NoTask. For
			// example, with an end time of 10:00 and a current time of 11:00 the same day, the
			// state is Finishet. In the last two states ControlBreakTime keeps its previous value.
			if (now < startTime)
			{
				State = HorizNotifyState.Waiting;
				ControlBreakTime = startTime - now;
			}
			else if (now < endTime)
			{
				State = HorizNotifyState.Recording;
				ControlBreakTime = endTime - now;
			}
			else if (now < endTime.AddDays(1d))
			{
				State = HorizNotifyState.Finishet;
			}
			else
			{
				State = HorizNotifyState.NoTask;
			}
			stateGroupBox.Enabled = State != HorizNotifyState.NoTask;
			lblStart.Text = startTime.ToLongTimeString();
			lblEnd.Text = endTime.ToLongTimeString();
			string text = string.Concat(new string[5]
			{
				ControlBreakTime.Hours.ToString(""),
				"",
				ControlBreakTime.Minutes.ToString(""),
				"",
				ControlBreakTime.Seconds.ToString("")
			});
			// The day count is prefixed only when at least one full day remains, because Hours
			// wraps at 24.
			if (ControlBreakTime.Days > 0)
			{
				text = string.Concat(ControlBreakTime.Days.ToString(), "", text);
			}
			lblRemaining.Text = text;
		}

		public HorizNotifyState State
		{
			get
			{
				return ControlAlwEnable;
			}
			set
			{
				// The backing field is written first, so UpdateStateView reads the new value;
				// repeated calls with an unchanged state never refocus or restore the form.
				HorizNotifyState oldState = ControlAlwEnable;
				ControlAlwEnable = value;
				if (value == oldState)
				{
					return;
				}
				UpdateStateView();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateStateView()
		{
			HorizNotifyState state = State;
			Color color = Color.Black;
			// NoTask falls through to black.
			switch (state)
			{
				case HorizNotifyState.Waiting:
					color = Color.Orange;
					break;
				case HorizNotifyState.Recording:
					color = Color.Red;
					break;
				case HorizNotifyState.Finishet:
					color = Color.Green;
					break;
			}
			remainingPanel.Visible = ((State == HorizNotifyState.Waiting) || State == HorizNotifyState.Recording);
			lblState.Text = $"{State}";
			lblRemaining.ForeColor = (lblState.ForeColor = color);
			Focus();
			if (State == HorizNotifyState.Recording)
			{
				base.WindowState = FormWindowState.Normal;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StatePanel_Paint(object sender, PaintEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowCalibrations_Click(object sender, EventArgs e)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (AKSCalibration calibration in AksCalibrations.Values)
			{
				stringBuilder.AppendLine(calibration.Name);
				stringBuilder.AppendLine(calibration.ToString());
				stringBuilder.AppendLine();
			}
			MessageBox.Show(stringBuilder.ToString(), "Калибровки");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetAgcButton_Click(object sender, EventArgs e)
		{
			SetAgc(Convert.ToInt32(nudAgcNumber.Value), (int)nudAgcValue.Value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetAgc(int agc, int value)
		{
			btnSetAgc.Enabled = false;
			try
			{
				// In automatic mode the value byte simply repeats the AGC number.
				if (!chkManualAgc.Checked)
				{
					value = agc;
				}
				// Only the low two bits of agc are kept, and the value goes into bits 8 and up.
				// For example, agc 2 with value 5 gives 2 | 1280 = 1282.
				int data = agc & 3 | value << 8;
				// The device address goes above the low ten bits, so Adress 1 gives 1024 | 983 =
				// 2007. The ushort casts keep only the low 16 bits of each word.
				int address = toolItem.Adress << 10 | 983;
				ushort[] addrData = new ushort[3]
				{
					(ushort)address,
					1,
					(ushort)data
				};
				counter0501.SendData(addrData, true);
				// Waits one second after the transfer before ShowCommand is called with the address
				// word; this blocks the UI thread for that time.
				Thread.Sleep(1000);
				ShowCommand(addrData[0]);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка установки AGC: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				// This runs after both success and failure, so the button is always re-enabled.
				btnSetAgc.Enabled = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ManualAgcCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			nudAgcValue.Enabled = chkManualAgc.Checked;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
