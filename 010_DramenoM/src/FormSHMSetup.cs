/*
 * Lets the user pick one of three measurement modes and its settings. The constructor loads a
 * DramenoShModeDesc into the radio buttons and combo boxes, and SelectedMode builds a new one from
 * them. Switching modes enables only the group box for that mode. OK and Cancel set DialogResult
 * and close the form, after which the caller reads SelectedMode.
 */
using System;
using System.Windows.Forms;

namespace DramenoM
{
	public partial class DramenoSHMModeSelectorForm : Form
	{
		public DramenoSHMModeSelectorForm(DramenoShModeDesc mode)
		{
			InitializeComponent();

			// Clears all three so only the matching case stays checked; a Mode outside the switch
			// leaves none checked, which Mode still reports as Ac.
			AC_radioButton.Checked = NoiseWave_radioButton.Checked = NoiseSpec_radioButton.Checked = false;

			switch (mode.Mode)
			{
				case DramenoShMode.Ac:
					AC_radioButton.Checked = true;
					break;
				case DramenoShMode.NoiseWave:
					NoiseWave_radioButton.Checked = true;
					break;
				case DramenoShMode.NoiseSpec:
					NoiseSpec_radioButton.Checked = true;
					break;
			}

			SetComboboxVal(NoiseFreq_comboBox, mode.NoiseFreq);
			SetComboboxVal(NoisePoints_comboBox, mode.NoisePoints);
			SetComboboxVal(AcTime_comboBox, mode.AcTime);
			SetComboboxVal(AcDelta_comboBox, mode.AcDelta);
			// WinFunc is a position in the window-function list, so a value outside 0–6 throws
			// here.
			WinFunc_comboBox.SelectedIndex = mode.WinFunc;            


		}

		/// <summary>
		/// Matches by string form, e.g. 102400 selects index 1 of the frequency list; an unmatched
		/// value falls back to the first item, so the int.Parse getters still see a listed number.
		/// </summary>
		void SetComboboxVal(ComboBox cb, object val)
		{
			for (int i = 0; i < cb.Items.Count; i++)
				if (cb.Items[i].ToString() == val.ToString())
				{
					cb.SelectedIndex = i;
					return;
				}

			cb.SelectedIndex = 0;
		}

		public DramenoShModeDesc SelectedMode
		{
			get
			{
				return new DramenoShModeDesc()
				{
					Mode = Mode,
					AcDelta = AcDelta,
					AcTime = AcTime,
					NoiseFreq = this.NoiseFreq,
					NoisePoints = NoisePoints,
					WinFunc = WinFunc_comboBox.SelectedIndex
				};
			}
		}

		public DramenoShMode Mode
		{
			get
			{
				if (AC_radioButton.Checked)
					return DramenoShMode.Ac;

				if (NoiseWave_radioButton.Checked)
					return DramenoShMode.NoiseWave;

				if (NoiseSpec_radioButton.Checked)
					return DramenoShMode.NoiseSpec;

				// Reached only when no button is checked.
				return DramenoShMode.Ac;
			}
		}

		public int NoiseFreq
		{
			get { return int.Parse(NoiseFreq_comboBox.Text); }
		}

		public int NoisePoints
		{
			get { return int.Parse(NoisePoints_comboBox.Text); }
		}

		public int AcTime
		{
			get
			{
				return int.Parse(AcTime_comboBox.Text);                                
			}
		}

		public int AcDelta
		{
			get
			{
				return int.Parse(AcDelta_comboBox.Text);                
			}
		}


		private void OK_button_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void Cancel_button_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Wired to all three radio buttons; both noise modes share the noise settings group.
		/// </summary>
		private void AC_radioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (AC_radioButton.Checked)
			{
				AC_groupBox.Enabled = true;
				Noise_groupBox.Enabled = false;
			}
			else
			{
				AC_groupBox.Enabled = false;
				Noise_groupBox.Enabled = true;
			}
				
		}
	}


	[Serializable]
	public class DramenoShModeDesc
	{
		public DramenoShMode Mode { get; set; } = DramenoShMode.Ac;

		public int NoiseFreq { get; set; } = 102400;

		public int NoisePoints { get; set; } = 2048;

		public int AcTime { get; set; } = 2;

		public int AcDelta { get; set; } = 2;

		public int WinFunc { get; set; }
	}
}
