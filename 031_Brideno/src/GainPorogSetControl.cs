/*
 * Shows six Porog and three Gain track bars whose integer positions are values times 100, with
 * read-only text boxes showing each value divided by 100. SetTrackBars pushes values in and the
 * Porogs and Gain properties read them back, finding bars by their control names. Changes leave
 * the control through PorogGainChanged, carrying a 1-based channel taken from the last digit of
 * the bar's name. A position set in code fires ValueChanged too, so SetTrackBars also raises the
 * event for each bar it moves.
 */
using System;
using System.Windows.Forms;

namespace Brideno
{
	public partial class GainPorogSetControl : UserControl
	{
		public GainPorogSetControl()
		{
			InitializeComponent();
			// Fills the text boxes from the designer's starting positions, so a Porog bar at 500
			// shows 5.
			TrackBarsToEditBoxes();
		}

		void TrackBarsToEditBoxes()
		{
			// Uses the current culture's format, so 125 shows as 1.25 or 1,25.
			Porog_0_textBox.Text = ((float)Porog_trackBar_0.Value / 100).ToString();
			Porog_1_textBox.Text = ((float)Porog_trackBar_1.Value / 100).ToString();
			Porog_2_textBox.Text = ((float)Porog_trackBar_2.Value / 100).ToString();
			Porog_3_textBox.Text = ((float)Porog_trackBar_3.Value / 100).ToString();
			Porog_4_textBox.Text = ((float)Porog_trackBar_4.Value / 100).ToString();
			Porog_5_textBox.Text = ((float)Porog_trackBar_5.Value / 100).ToString();

			Gain_0_textBox.Text = ((float)Gain_trackBar_0.Value / 100).ToString();
			Gain_1_textBox.Text = ((float)Gain_trackBar_1.Value / 100).ToString();
			Gain_2_textBox.Text = ((float)Gain_trackBar_2.Value / 100).ToString();
		}

		/// <summary>
		/// Hides a Porog bar whose configured value is exactly 5.0 or 0.25, and a Gain bar whose
		/// value is 0; indices with no bar of that name are skipped.
		/// </summary>
		public void SetTracksVisibility(PriborConfig cfg)
		{
			for (int i = 0; i < cfg.Porogs.Length; i++)
			{
				float v = cfg.Porogs[i];
				bool visible = v != 5.0f && v != 0.25f;
				string n = "Porog_trackBar_" + i.ToString();
				TrackBar tb = Porog_groupBox.Controls[n] as TrackBar;
				if (tb != null)
					tb.Visible = visible;
			}

			for (int i = 0; i < cfg.Gains.Length; i++)
			{
				bool visible = cfg.Gains[i] != 0;
				string n = "Gain_trackBar_" + i.ToString();
				TrackBar tb = Gain_groupBox.Controls[n] as TrackBar;
				if (tb != null)
					tb.Visible = visible;
			}
		}

		/// <summary>
		/// Math.Round sends midpoints to the even number; an out-of-range result is dropped and the
		/// bar keeps its old position, as with porog 6.0 giving 600 against a maximum of 500.
		/// </summary>
		void SetTBValue(TrackBar tb, float v)
		{
			int n = (int)Math.Round(v, 0);
			if(n<=tb.Maximum && n>=tb.Minimum)
			 tb.Value = n;
		}

		/// <summary>
		/// The arrays need at least six porog and three gain entries, or indexing throws.
		/// </summary>
		public void SetTrackBars(float[] gain, float[] porog)
		{
			SetTBValue(Porog_trackBar_0 , porog[0] * 100);
			SetTBValue(Porog_trackBar_1 , porog[1] * 100);
			SetTBValue(Porog_trackBar_2 , porog[2] * 100);
			SetTBValue(Porog_trackBar_3 , porog[3] * 100);
			SetTBValue(Porog_trackBar_4 , porog[4] * 100);
			SetTBValue(Porog_trackBar_5 , porog[5] * 100);
			SetTBValue(Gain_trackBar_0  , gain[0] * 100);
			SetTBValue(Gain_trackBar_1  , gain[1] * 100);
			SetTBValue(Gain_trackBar_2  , gain[2] * 100);

			TrackBarsToEditBoxes();
		}


		public event EventHandler<PorogGainChangedEventArgs> PorogGainChanged;

		/// <summary>
		/// Returns six values; a bar not found by name leaves 0, and 250 reads as 2.5.
		/// </summary>
		public double[] Porogs
		{
			get
			{
				double[] res = new double[6];
				for (int i = 0; i < res.Length; i++)
				{
					string n = "Porog_trackBar_" + i.ToString();
					TrackBar v = Porog_groupBox.Controls[n] as TrackBar;
					if (v != null)
						res[i] = (double)v.Value / 100.0f;
				}
				return res;
			}
		}

		public double[] Gain
		{
			get
			{
				double[] res = new double[3];
				for (int i = 0; i < res.Length; i++)
				{
					string n = "Gain_trackBar_" + i.ToString();
					TrackBar v = Gain_groupBox.Controls[n] as TrackBar;
					if (v != null)
						res[i] = (double)v.Value / 100.0f;
				}
				return res;
			}
		}

		/// <summary>
		/// Dragging raises the event on each ValueChanged and once more here on release.
		/// </summary>
		private void Porogs_trackBar_MouseUp(object sender, MouseEventArgs e)
		{
			ChangePorog(sender);
		}

		private void Gains_trackBar_MouseUp(object sender, MouseEventArgs e)
		{
			ChangeGain(sender);
		}

		/// <summary>
		/// Shared by all nine bars and refreshes every text box.
		/// </summary>
		private void Porog_trackBar_1_Scroll(object sender, EventArgs e)
		{
			TrackBarsToEditBoxes();
		}

		private void Porogs_trackBar_ValueChanged(object sender, EventArgs e)
		{
			ChangePorog(sender);
		}

		private void Gain_trackBar_0_ValueChanged(object sender, EventArgs e)
		{
			ChangeGain(sender);
		}

		void ChangePorog(object sender)
		{
			TrackBar tb = sender as TrackBar;
			// Needs a single-digit suffix: "Porog_trackBar_3" gives channel 4.
			int ch = int.Parse(tb.Name.Substring(tb.Name.Length - 1)) + 1;
			double p = tb.Value / 100.0;
			if (PorogGainChanged != null)
				PorogGainChanged(this, new PorogGainChangedEventArgs(ch, p, PorogGainChangedType.Porog));
		}

		void ChangeGain(object sender)
		{
			TrackBar tb = sender as TrackBar;
			int ch = int.Parse(tb.Name.Substring(tb.Name.Length - 1)) + 1;
			double p = tb.Value / 100.0;
			if (PorogGainChanged != null)
				PorogGainChanged(this, new PorogGainChangedEventArgs(ch, p, PorogGainChangedType.Gain));
		}

	}
}
