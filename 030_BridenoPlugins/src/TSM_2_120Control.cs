/*
 * Switches a plugin between full and noise modes. The visible run or stop button, a mode label and
 * the gains subcontrol all follow the chosen mode. The by-time checkbox reads and writes the
 * shared Reg3Config singleton. Run and stop each update the mode, call SelectMode on the plugin,
 * then send two registrator commands one second apart.
 */
using System;

using System.Windows.Forms;

namespace Brideno.Plugins
{

	public  partial class TSM_2_120Control : UserControl
	{
		public TSM_2_120 TSM_2_120;
        
		public TSM_2_120Control(TSM_2_120 plugin)
		{
			string lbltext;
			InitializeComponent();
			this.TSM_2_120 = plugin;
			// CheckedChanged is already wired by InitializeComponent, so a true value here also
			// runs OnCheckBoxByTimeClick, which sets RegByTimeStretchToDepth to true.
			checkBoxByTime.Checked = (Reg3Config.Instance.RegByTimeMode == RegByTimeMode.AutoOneFile);
			if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
			{
				// Only sent to a connected VulcanRegistrator: a Preamp command carrying 4 and the
				// configured NoiseGain converted to decimal.
				Registrator.SendRegComand(new RegCommand(RegCommandType.Preamp, new decimal[] { 4, (decimal)((TSM_2_120_Config)TSM_2_120.Config).NoiseGain }), this);
			}
			if (TSM_2_120.FullMode)
			{
				buttonRun.Visible = false;
				ShowFullMode();
			}
			else
			{
				ShowNoiseMode();
				btStop.Visible = false;
			}
			if (!TSM_2_120.FullMode)
				lbltext = Utils.Loc("", "", null);
			else
				lbltext = Utils.Loc("", "", null);
			label_state.Text = Utils.Loc("" + lbltext + "", "" + lbltext + "", null);
		}

		/// <summary>
		/// Run is disabled for as long as registering is reported true.
		/// </summary>
		public void SetRegistring(bool reg)
		{
			buttonRun.Enabled = !reg;
		}

		private void ShowFullMode()
		{
			// Writes the mode back to the plugin so the plugin's flag matches the UI.
			TSM_2_120.FullMode = true;
			label_mode.Text = Utils.Loc("", "", null);
			tsM_2_120_Gains_Control1.SetFullMode();
		}

		private void ShowNoiseMode()
		{
			TSM_2_120.FullMode = false;
			label_mode.Text = Utils.Loc("", "", null);
			tsM_2_120_Gains_Control1.SetNoiseMode();
		}
        
		void OnButtonRunClick(object sender, EventArgs e)
		{
            buttonRun.Visible = false;
            btStop.Visible = true;
            ShowFullMode();
            // FullMode is already true when SelectMode runs.
            this.TSM_2_120.SelectMode();
            panelStateIndication.Visible = true;
            Registrator.SendRegComand(new RegCommand(""), null);
            // Blocks the UI thread for one second between the two commands.
            System.Threading.Thread.Sleep(1000);
            Registrator.SendRegComand(new RegCommand(""), null);
        }

		void OnCheckBoxByTimeClick(object sender, EventArgs e)
		{
			if (!checkBoxByTime.Checked)
			{
				// Switching to Manual leaves RegByTimeStretchToDepth as it was.
				Reg3Config.Instance.RegByTimeMode = RegByTimeMode.Manual;
			}
			else
			{
				Reg3Config.Instance.RegByTimeMode = RegByTimeMode.AutoOneFile;
				Reg3Config.Instance.RegByTimeStretchToDepth = true;
			}
        }
		private void btStop_Click(object sender, EventArgs e)
		{
            btStop.Visible = false;
            buttonRun.Visible = true;
            ShowNoiseMode();
            this.TSM_2_120.SelectMode();
            panelStateIndication.Visible = true;
            Registrator.SendRegComand(new RegCommand(""), null);
            System.Threading.Thread.Sleep(1000);
            Registrator.SendRegComand(new RegCommand(""), null);
        }
    }
}
