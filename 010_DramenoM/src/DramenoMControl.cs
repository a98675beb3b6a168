/*
 * Shows the receiver status: SetInfo writes the latest info frame and its CRC state, SetTools adds
 * one module panel per tool address and shows the gain group when a type-1 tool appears, and
 * SetFps passes frame rates to those panels by address. Both buttons act through the active plugin
 * instance, if there is one. The checkbox sets a static decoding flag.
 */
using Brideno.Plugin.Data30;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DramenoM
{
	public partial class DramenoMControl : UserControl
	{
		bool LoadingMode = false;
		bool LoadingModeApplied = false;
		/// <summary>
		/// Error count from the previous SetInfo call; any change between calls turns the label red
		/// once.
		/// </summary>
		int PrevCrcErrCount = 0;
		/// <summary>
		/// Address of the last type-1 tool from SetTools, used as the gain command target; 0 until
		/// one arrives.
		/// </summary>
		int SmAdress = 0;

		public DramenoMControl()
		{
			InitializeComponent();
		}

		public void SetError(string err)
		{
			// Only null hides the label; an empty string still shows it.
			if (err == null)
				Error_label.Visible = false;
			else
			{
				Error_label.Visible = true;
				Error_label.Text = err;
			}
		}

		public void SetLoadingMode(bool isLoading)
		{
			// Visibility is applied on the first call and then only on a change of state, so
			// repeated calls with the same value leave the panels as they are.
			if (!LoadingModeApplied || isLoading != LoadingMode)
			{
				LoadingModeApplied = true;
				LoadingAsm_label.Visible = isLoading;
				Tools_groupBox.Visible = !isLoading;
			}
			LoadingMode = isLoading;
		}

		public void StartRegistring()
		{
			ShMode_button.Enabled = false;
		}

		public void StopRegistring()
		{
			ShMode_button.Enabled = true;
		}

		public void SetInfo(DramenoInfoFrame f, string errStat, int crcErrCount)
		{
			string s = $"Время: {f.Time}\r\nСчетчик: {f.Counter}\r\n" +
				$"Число команд: {f.CmdCount}";

			// On a CRC failure the time, counter and command fields are dropped, leaving only the
			// error text and errStat.
			if (!f.CrcOK)
				s = "Ошибка CRC";
			s += "\r\n" + errStat;

			Info_label.Text = s;
			// Example: previous count 3 and new count 4 gives red even with a good CRC; a next
			// call with 4 again gives black.
			Info_label.ForeColor = (f.CrcOK && (crcErrCount == PrevCrcErrCount)) ? Color.Black : Color.Red;

			PrevCrcErrCount = crcErrCount;
		}

		public void SetTools(HardFlash[] tools)
		{
			foreach (var t in tools)
			{
				if (t.DeviceType == 1)
				{
					SHM_groupBox.Visible = true;
					SmAdress = t.Adress;
				}

				// Repeated calls add panels only for new addresses, and tools sharing one address
				// get one panel.
				if (GetModuleControl(t.Adress) == null)
				{
					DramenoModuleControl c = new DramenoModuleControl(t);
					c.Tag = t.Adress;
					Tools_flowLayoutPanel.Controls.Add(c);
				}
			}
		}

		DramenoModuleControl GetModuleControl(int adr)
		{
			// Matches children by the int address kept in Tag; null when none matches.
			var ls = Tools_flowLayoutPanel.Controls.Cast<Control>()
				.Where(c => (c is DramenoModuleControl) && (c.Tag is int))
				.Where(c => ((int)c.Tag) == adr);
			return ls.FirstOrDefault() as DramenoModuleControl;
		}

		public void SetFps(int adr, double fps)
		{
			var m = GetModuleControl(adr);
			if (m != null)
			{
				m.SetFps(fps);
			}
		}

		private void ShMode_button_Click(object sender, EventArgs e)
		{
			ShMode_button.Enabled = false;
			try
			{
				DramenoMPlugin.Active?.ShowShmModeSelector(true);
			}
			finally
			{
				ShMode_button.Enabled = true;
			}
		}

		private void ShmGain_button_Click(object sender, EventArgs e)
		{
			ShmGain_button.Enabled = false;
			try
			{
				// Gain comes from the spinner, limited to 0..7.
				DramenoMPlugin.Active?.SendDramenoCommands(new DramenoCmd[] { new DramenoCmd(36, 1, SmAdress, (int)ShmGain_numericUpDown.Value) });
			}
			finally
			{
				ShmGain_button.Enabled = true;
			}
		}

		public void SetStationStatus(string stat)
		{
			// An empty string hides the group but still clears the label.
			Station_groupBox.Visible = stat.Length > 0;
			StationStatus_label.Text = stat;
		}

		private void DecodeRS_checkBox_CheckedChanged(object sender, EventArgs e)
		{
			Drameno255Frame.DoDecodeRS = DecodeRS_checkBox.Checked;
		}
	}
}
