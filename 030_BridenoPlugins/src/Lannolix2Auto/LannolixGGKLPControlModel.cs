/*
 * Mirrors a module's stabilization, amplitude and division-mode settings and sends them as
 * registrator commands. SetLastData copies the k_ggklp channels from a data frame into the
 * properties and then sets Inited. Before Inited is set, mode and stabilization changes send
 * nothing, while the Test setter sends at any time. SendState packs both stabilization bits and
 * both amplitudes into one command. SendCmd drops every command when no registrator is connected.
 */
using Brideno.Registration;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins.Lannolix2Auto
{
	public class LannolixGGKLPControlModel : INotifyPropertyChanged
	{
		private bool _Test;

		private bool _MZ_Stab;

		private bool _BZ_Stab;

		/// <summary>
		/// Amplitudes start at 75; a null amplitude means unknown and makes SendState send nothing.
		/// </summary>
		private int? _MZ_AMP = 75;

		private int? _BZ_AMP = 75;

		private bool _ModeDiv4;

		private bool _ModeDiv2;

		private bool _ModeFull;

		private bool _MZ_AMP_numericUpDownEnabled = true;

		private bool _BZ_AMP_numericUpDownEnabled = true;
		
		/// <summary>
		/// Set by SetLastData even when it is passed null.
		/// </summary>
		private bool Inited;

		public bool Test
		{
			get
			{
				return _Test;
			}
			set
			{
				_Test = value;
				Test_checkBox_CheckedChanged();
				OnPropertyChanged();
			}
		}

		public bool MZ_Stab
		{
			get
			{
				return _MZ_Stab;
			}
			set
			{
				_MZ_Stab = value;
				MZ_Stab_checkBox_CheckedChanged();
				OnPropertyChanged();
			}
		}

		public bool BZ_Stab
		{
			get
			{
				return _BZ_Stab;
			}
			set
			{
				_BZ_Stab = value;
				BZ_Stab_checkBox_CheckedChanged();
				OnPropertyChanged();
			}
		}

		public int? MZ_AMP
		{
			get
			{
				return _MZ_AMP;
			}
			set
			{
				_MZ_AMP = value;
				OnPropertyChanged();
			}
		}

		public int? BZ_AMP
		{
			get
			{
				return _BZ_AMP;
			}
			set
			{
				_BZ_AMP = value;
				OnPropertyChanged();
			}
		}

		public bool ModeDiv4
		{
			get
			{
				return _ModeDiv4;
			}
			// The field is stored before the command is sent, so ModeDivCheckedChanged reads the
			// new value of this property.
			set
			{
				if (value != _ModeDiv4)
				{
					_ModeDiv4 = value;
					ModeDivCheckedChanged();
				}
				_ModeDiv4 = value;
				OnPropertyChanged();
			}
		}

		public bool ModeDiv2
		{
			get
			{
				return _ModeDiv2;
			}
			set
			{
				// Only a real change triggers a command; setting the same value again just raises
				// PropertyChanged.
				if (value != _ModeDiv2)
				{
					_ModeDiv2 = value;
					ModeDivCheckedChanged();
				}
				_ModeDiv2 = value;
				OnPropertyChanged();
			}
		}

		public bool ModeFull
		{
			get
			{
				return _ModeFull;
			}
			set
			{
				if (value != _ModeFull)
				{
					_ModeFull = value;
					ModeDivCheckedChanged();
				}
				_ModeFull = value;
				OnPropertyChanged();
			}
		}

		public bool MZ_AMP_numericUpDownEnabled
		{
			get
			{
				return _MZ_AMP_numericUpDownEnabled;
			}
			set
			{
				_MZ_AMP_numericUpDownEnabled = value;
				OnPropertyChanged();
			}
		}

		public bool BZ_AMP_numericUpDownEnabled
		{
			get
			{
				return _BZ_AMP_numericUpDownEnabled;
			}
			set
			{
				_BZ_AMP_numericUpDownEnabled = value;
				OnPropertyChanged();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public void SetLastData(RegistredData lastData)
		{
			if (lastData != null)
			{
				if (lastData.Chanels.ContainsKey("k_ggklp_stab"))
				{
					int stabBits = (int)lastData.Chanels["k_ggklp_stab"];
					// Bit 0 is MZ and bit 1 is BZ, so 3 sets both and 2 sets only BZ. On calls
					// after the first, Inited is already true and each assignment sends the full
					// state.
					MZ_Stab = (stabBits & 1) == 1;
					BZ_Stab = ((stabBits >> 1) & 1) == 1;
				}
				int? mzAmp = GetNumVal("k_ggklp_amp1", lastData);
				if (mzAmp.HasValue)
				{
					MZ_AMP = mzAmp;
				}
				int? bzAmp = GetNumVal("k_ggklp_amp2", lastData);
				if (bzAmp.HasValue)
				{
					BZ_AMP = bzAmp;
				}
				if (lastData.Chanels.ContainsKey("k_ggklp_mode"))
				{
					// Codes 0, 1 and 2 set Div4, Div2 and Full respectively. The other two flags
					// are not cleared here, and any other code changes nothing.
					int modeCode = (int)lastData.Chanels["k_ggklp_mode"];
					if (modeCode == 0)
					{
						ModeDiv4 = true;
					}
					if (modeCode == 1)
					{
						ModeDiv2 = true;
					}
					if (modeCode == 2)
					{
						ModeFull = true;
					}
				}
			}
			Inited = true;
		}

		private int? GetNumVal(string ch, RegistredData data)
		{
			if (data.Chanels.ContainsKey(ch))
			{
				return (int)data.Chanels[ch];
			}
			return null;
		}

		private void ModeDivCheckedChanged()
		{
			if (!Inited)
			{
				return;
			}
			// Full outranks Div2 and Div4 is the fallback, so with both Div2 and Full set the code
			// sent is 2.
			int modeCode = 0;
			if (ModeDiv2)
			{
				modeCode = 1;
			}
			if (ModeFull)
			{
				modeCode = 2;
			}
			string cmd = "LannolixCmd 0x1000 " + modeCode;
			SendCmd(cmd);
		}

		private void SendCmd(string cmd)
		{
			if (Registrator.CurrentConnected)
			{
				Registrator.Current.PerformComand(new RegCommand(cmd), null);
			}
		}

		private void SetPrm_button_Click(object sender, EventArgs e)
		{
			SendState();
		}

		public void SendState()
		{
			if (!MZ_AMP.HasValue || !BZ_AMP.HasValue)
			{
				return;
			}
			int mzAmp = MZ_AMP.Value;
			int bzAmp = BZ_AMP.Value;
			int stabBits = 0;
			if (MZ_Stab)
			{
				stabBits |= 1;
			}
			if (BZ_Stab)
			{
				stabBits |= 2;
			}
			// Values are written in decimal, so MZ stabilization with amplitudes 75 and 80 gives
			// "0x2 1 0x3 75 0x4 80".
			string cmd = "VulcanComandB 0xC6 0x2 0x0 0x0 0x52 0x1 0xB3 0x2 " + stabBits + " 0x3 " + mzAmp + " 0x4 " + bzAmp + " 0x5 0x00 0xFF 0x03";
			SendCmd(cmd);
		}

		private void Test_checkBox_CheckedChanged()
		{
			string cmd = "LannolixCmd ";
			if (Test)
			{
				cmd += "0xA852";
			}
			else
			{
				cmd += "0xA952";
			}
			SendCmd(cmd);
		}

		private void MZ_Stab_checkBox_CheckedChanged()
		{
			// An amplitude field is editable only while its stabilization is off.
			MZ_AMP_numericUpDownEnabled = !MZ_Stab;
			if (Inited)
			{
				SendState();
			}
		}

		private void BZ_Stab_checkBox_CheckedChanged()
		{
			BZ_AMP_numericUpDownEnabled = !BZ_Stab;
			if (Inited)
			{
				SendState();
			}
		}
	}
}
