/*
 * Defines event data carrying a percentage, and a dialog that shows progress in its bar and title.
 * Each update calls GlobalUI.UI.DoEvents after changing the display. Cancel only sets a flag for
 * the caller to poll. StartAutoFill cycles the bar on a timer until the form closes.
 */
using System;
using System.Windows.Forms;
using Brideno;

namespace Brideno
{
	public class ProgressEventArgs : EventArgs
	{
		private int _Percent;

		public int Percent
		{
			get { return _Percent; }
			set { _Percent = value; }
		}

		public ProgressEventArgs(int percent) {
			_Percent = percent;
		}
	}
}

namespace Brideno
{
	/// <summary>
	/// Диалог индикатора процесса вида:
	/// |текст_метка1        |
	/// |текст_метка2        |
	/// |[рогрессБар] [Отмена|
	/// </summary>
	public partial class ProgressIndicatorDlg : Form
	{
		/// <summary>
		/// Base caption kept apart so SetValue rebuilds the title instead of piling up percent
		/// suffixes.
		/// </summary>
		string Capton;
		bool _CancelationPending = false;
		/// <summary>
		/// Starts at -1 so a first SetValue(0) is not skipped as a repeat.
		/// </summary>
		int LastPercent = -1;
		int AutoFillValue = 0;
		public bool CancelationPending
		{
			get { return _CancelationPending; }
			set { _CancelationPending = value; }
		}

		public bool ShowPercents
		{
			get { return _ShowPercents; }
			set { _ShowPercents = value; }
		} bool _ShowPercents = true;

		public ProgressIndicatorDlg(string caption)
		{
			InitializeComponent();
			Capton = this.Text = caption;
			Info_label.Text = "";
		}

		public void SetInfoText(string txt)
		{
			Info_label.Text = txt;
			GlobalUI.UI.DoEvents();

		}

		/// <summary>
		/// Repeats and values outside the bar's range are ignored; 50 makes the title "caption -
		/// 50%".
		/// </summary>
		public void SetValue(int percent)
		{
			if (LastPercent != percent && percent >= ProgressBar.Minimum && percent <= ProgressBar.Maximum)
            {
				ProgressBar.Value = LastPercent = percent;
				this.Text = Capton;
				if(ShowPercents)
					this.Text += " - " + percent.ToString() + "%";
				GlobalUI.UI.DoEvents();
			}
		}

		public void SetCaption(string caption)
		{
			Capton = this.Text = caption;
			GlobalUI.UI.DoEvents();
		}

		public void StartAutoFill(int time)
		{
			// With 5 added per tick, 20 ticks cover the bar once: time 2000 gives a 100 ms
			// interval.
			AutoFillTimer.Interval = time / 20;
			AutoFillTimer.Start();
			GlobalUI.UI.DoEvents();
		}

		private void AutoFillTimer_Tick(object sender, EventArgs e)
		{
			// Wraps after passing 100: 95, 100, then 105 resets to 0.
			AutoFillValue += 5;
			if (AutoFillValue > 100)
				AutoFillValue = 0;
			SetValue(AutoFillValue);
		}

		public void OnProgress(object sender, ProgressEventArgs e)
		{
			SetValue(e.Percent);
		}

		private void Cancel_button_Click(object sender, EventArgs e)
		{
			_CancelationPending = true;
			Cancel_button.Enabled = false;
		}

		private void ProgressIndicatorDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Keeps the timer from updating a closed form.
			AutoFillTimer.Stop();
		}

		private void Label_Click(object sender, EventArgs e)
		{

		}

	}
}
