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
			DateTime startTime = Properties.Settings.Default.TaskStartTime;
			DateTime endTime = Properties.Settings.Default.TaskEndTime;
			// Phases in order: before start, during the task, up to one day after the end, then
			// expired. The countdown is only refreshed in the first two phases and keeps its last
			// value afterwards.
			if (now < startTime)
			{
				State = HorizNotifyForm.NotifyState.NormalComplete;
				ckKDcYNgAF = startTime - now;
			}
			else if (now < endTime)
			{
				State = HorizNotifyForm.NotifyState.NormalUndetected;
				ckKDcYNgAF = endTime - now;
			}
			else if (now < endTime.AddDays(1d))
			{
				State = HorizNotifyForm.NotifyState.NormalComing;
			}
			else
			{
				State = HorizNotifyForm.NotifyState.Expired;
			}
			MUw7LUxNJ9.Enabled = State != HorizNotifyForm.NotifyState.Expired;
			Sip7Iu2cZq.Text = startTime.ToLongTimeString();
			PyH7riijDu.Text = endTime.ToLongTimeString();
			string text = string.Concat(new string[5]
			{
				ckKDcYNgAF.Hours.ToString(""),
				"",
				ckKDcYNgAF.Minutes.ToString(""),
				"",
				ckKDcYNgAF.Seconds.ToString("")
			});
			// The day count is prefixed only when the remaining time is at least one day.
			if (ckKDcYNgAF.Days > 0)
			{
				text = string.Concat(ckKDcYNgAF.Days.ToString(), "", text);
			}
			xRU7Mo1GpR.Text = text;
		}

		public HorizNotifyForm.NotifyState State
		{
			get
			{
				return Ju2DfRof2V;
			}
			set
			{
				HorizNotifyForm.NotifyState oldState = Ju2DfRof2V;
				Ju2DfRof2V = value;
				// The view is redrawn only when the state actually changes.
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
			HorizNotifyForm.NotifyState state = State;
			Color color = Color.Black;
			switch (state)
			{
				case HorizNotifyForm.NotifyState.NormalComplete:
					color = Color.Orange;
					break;
				case HorizNotifyForm.NotifyState.NormalUndetected:
					color = Color.Red;
					break;
				case HorizNotifyForm.NotifyState.NormalComing:
					color = Color.Green;
					break;
			}
			FyU7jpyuAK.Visible = ((State == HorizNotifyForm.NotifyState.NormalComplete) || State == HorizNotifyForm.NotifyState.NormalUndetected);
			TOe7HM8lcP.Text = $"{State}";
			xRU7Mo1GpR.ForeColor = (TOe7HM8lcP.ForeColor = color);
			Focus();
			// The window is restored from minimized only while the task is running.
			if (State == HorizNotifyForm.NotifyState.NormalUndetected)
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
			foreach (AKSCalibration calibration in hO1DXxqyib.Values)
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
			SetAgc(Convert.ToInt32(oOS7QkuIr5.Value), (int)RlW7A0eRNT.Value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetAgc(int agc, int value)
		{
			// The button stays disabled for the whole transfer and is re-enabled in finally even
			// when the transfer throws.
			XIr7pATHNL.Enabled = false;
			try
			{
				if (!HtS776T6u1.Checked)
				{
					value = agc;
				}
				// The two low bits of agc occupy bits 0-1 and value is shifted into bits 8 and up;
				// for agc 2 and value 5 this gives 2 | 1280 = 1282. Without manual mode, value
				// equals agc.
				int data = agc & 3 | value << 8;
				// The unit's Adress goes into bits 10 and up with 983 in the low ten bits, so
				// Adress 3 gives 3072 | 983 = 4055. The ushort cast keeps only the low 16 bits.
				int address = wmsDL47Niq.Adress << 10 | 983;
				ushort[] addrData = new ushort[3]
				{
					(ushort)address,
					1,
					(ushort)data
				};
				Lj7DCJIpPO.Transfer(addrData, true);
				// Waits one second after the transfer before aRJfkn18Rx is called with the address
				// word; this blocks the UI thread for that time.
				Thread.Sleep(1000);
				aRJfkn18Rx(addrData[0]);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка установки AGC: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				XIr7pATHNL.Enabled = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ManualAgcCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			RlW7A0eRNT.Enabled = HtS776T6u1.Checked;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && wlZDD98tjq != null)
			{
				wlZDD98tjq.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
