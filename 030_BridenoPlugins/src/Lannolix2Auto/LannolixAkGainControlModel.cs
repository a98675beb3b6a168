/*
 * Tracks the gain settings of an acoustic module from incoming registrator data and sends gain
 * commands back when the user changes them. SetData reads the gain channels and writes KU1, KU2,
 * TwoKU and IsMKS8 while holding SuspendCmd, so the KU and TwoKU setters send nothing through
 * Send2KUCmd. Send2KUCmd and MKS8_checkBox_CheckedChanged build VulcanComandB strings from the
 * gains and stamp LastCmdTime. For one second after that stamp, SetData ignores frames. Init sets
 * TwoKuSupported, disables the control and stores the plugin used for the acoustic delta.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins.Lannolix2Auto
{
	public class LannolixAkGainControlModel : INotifyPropertyChanged
	{
		/// <summary>
		/// A value of -1 means no gain has been read since the last command; SetData fills it and
		/// Send2KUCmd resets both gains.
		/// </summary>
		private int Gain1 = -1;

		private int Gain2 = -1;

		private bool _TwoKuSupported;

		/// <summary>
		/// Starts true so that no command is sent before LannolixAkGainControl_Load clears it.
		/// </summary>
		private bool SuspendCmd = true;

		/// <summary>
		/// Starts at construction time, so SetData also ignores frames during the first second.
		/// </summary>
		private DateTime LastCmdTime = DateTime.Now;

		private decimal _KU1;

		private decimal _KU2;

		private bool _IsEnabled;

		private bool _IsMKS8;

		private bool _TwoKU;

		private bool _MKS8_checkBoxEnabled;

		private bool _KU_2_checkBoxEnabled;

		private Lannolix2AutoStatus Plugin;

		public bool TwoKuSupported
		{
			get
			{
				return _TwoKuSupported;
			}
			set
			{
				_TwoKuSupported = value;
				OnPropertyChanged();
			}
		}

		public decimal KU1
		{
			get
			{
				return _KU1;
			}
			set
			{
				_KU1 = value;
				KU_ValueChanged();
				OnPropertyChanged();
			}
		}

		public decimal KU2
		{
			get
			{
				return _KU2;
			}
			set
			{
				_KU2 = value;
				KU_ValueChanged();
				OnPropertyChanged();
			}
		}

		public bool IsEnabled
		{
			get
			{
				return _IsEnabled;
			}
			set
			{
				_IsEnabled = value;
				OnPropertyChanged();
			}
		}

		public bool IsMKS8
		{
			get
			{
				return _IsMKS8;
			}
			set
			{
				_IsMKS8 = value;
				MKS8_checkBox_CheckedChanged();
				OnPropertyChanged();
			}
		}

		public bool TwoKU
		{
			get
			{
				return _TwoKU;
			}
			set
			{
				_TwoKU = value;
				KU_2_checkBox_CheckedChanged();
				OnPropertyChanged();
			}
		}

		public bool MKS8_checkBoxEnabled
		{
			get
			{
				return _MKS8_checkBoxEnabled;
			}
			set
			{
				_MKS8_checkBoxEnabled = value;
				OnPropertyChanged();
			}
		}

		public bool KU_2_checkBoxEnabled
		{
			get
			{
				return _KU_2_checkBoxEnabled;
			}
			set
			{
				_KU_2_checkBoxEnabled = value;
				OnPropertyChanged();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public LannolixAkGainControlModel()
		{
		}

		public void Init(Lannolix2AutoStatus plugin, bool twoKuSupported)
		{
			TwoKuSupported = twoKuSupported;
			IsEnabled = false;
			Plugin = plugin;
		}

		public void LannolixAkGainControl_Load()
		{
			SuspendCmd = false;
		}

		public void SetData(RegData rd, RegistredData data)
		{
			// Frames within one second of the last command are dropped before any field or
			// IsEnabled changes.
			if ((DateTime.Now - LastCmdTime).TotalSeconds < 1.0)
			{
				return;
			}
			Dictionary<string, double> chanels = data.Chanels;
			if (chanels.ContainsKey("k_mak_err") && chanels.ContainsKey("k_mak_err1") && chanels.ContainsKey("k_mak_ku") && chanels.ContainsKey("k_mak_gain") && chanels.ContainsKey("k_mak_wn"))
			{
				int gainChannel = (int)data.Chanels["k_mak_gain"];
				int ku = (int)data.Chanels["k_mak_ku"];
				int waveNumber = (int)data.Chanels["k_mak_wn"];
				// isMks8 is derived from the wave-number channel: true for 3 or 7.
				bool isMks8 = waveNumber == 3 || waveNumber == 7;
				// True only when both error channels are at their base values, 176 and 160.
				// Example: 177 and 160, or 177 and 159, skip the frame.
				bool errOk = (int)data.Chanels["k_mak_err"] == 176 && (int)data.Chanels["k_mak_err1"] == 160;
				// Two-gain mode is signalled by a high byte of 254 in DataB[16], for example
				// 0xFE12.
				bool twoKu = rd.DataB[16] >> 8 == 254;
				bool gainsComplete = false;
				if (errOk)
				{
					// In two-gain mode each frame carries one gain, chosen by k_mak_gain 0 or 1,
					// so both must arrive before KU1 and KU2 are set; single mode needs only
					// Gain1.
					if (twoKu)
					{
						if (gainChannel == 0)
						{
							Gain1 = ku;
						}
						if (gainChannel == 1)
						{
							Gain2 = ku;
						}
					}
					else
					{
						Gain1 = ku;
					}
					// While SuspendCmd is set, writing frame values into KU1, KU2 and TwoKU does
					// not trigger Send2KUCmd.
					SuspendCmd = true;
					if (twoKu && TwoKuSupported && Gain1 != -1 && Gain2 != -1)
					{
						KU1 = Gain1;
						KU2 = Gain2;
						gainsComplete = true;
					}
					if (!twoKu && Gain1 != -1)
					{
						KU1 = Gain1;
						gainsComplete = true;
					}
					bool twoKuChanged = TwoKU != twoKu;
					TwoKU = twoKu;
					if (twoKuChanged)
					{
						UpdateAcousticViewForm();
					}
					// The MKS8 flag follows the frame only in single-gain mode. Its handler sends
					// a command even while SuspendCmd is set.
					if (isMks8 != IsMKS8 && !twoKu)
					{
						IsMKS8 = isMks8;
					}
					SuspendCmd = false;
				}
				// The control is enabled only when this frame completed the gain set; a frame
				// failing errOk disables it.
				IsEnabled = gainsComplete;
			}
		}
		
		/// <summary>
		/// Does nothing when disconnected or suspended. Gains become bare hex digits, for example
		/// KU1 = 10 gives A. With TwoKuSupported it first sends the two-gain on or off command. In
		/// single mode it then waits 500 ms and sends KU1, ORing in 0x30 for MKS8 so that 10
		/// becomes 0x3A. Finally it clears both cached gains.
		/// </summary>
		private void Send2KUCmd()
		{
			if (!Registrator.CurrentConnected || SuspendCmd)
			{
				return;
			}
			IsEnabled = false;
			int ku1Code = (int)KU1;
			string ku1Hex = ku1Code.ToString("X1");
			int num2 = (int)KU2;
			string ku2Hex = num2.ToString("X1");
			if (TwoKuSupported)
			{
				RegCommand regCommand;
				if (!TwoKU)
				{
					regCommand = new RegCommand("VulcanComandB 0xC6 0x2 0x0 0x0 0x00 0x1 0xF 0x2 0x00 0x3 0x00 0xFF 0x02");
				}
				else
				{
					regCommand = new RegCommand($"VulcanComandB 0xC6 0x2 0x0 0x0 0x00 0x1 0xF 0x2 0x01 0x3 {ku1Hex} 0x4 {ku2Hex} 0x5 0x00 0xFF 0x03");
				}
				Registrator.Current.PerformComand(regCommand, null);
			}
			if (!TwoKU)
			{
				if (IsMKS8)
				{
					string str = "0x";
					num2 = (ku1Code | 0x30);
					ku1Hex = str + num2.ToString("X1");
				}
				System.Threading.Thread.Sleep(500);
				RegCommand regCommand2 = new RegCommand($"VulcanComandB 0xC6 0x2 0x0 0x0 0x06 0x1 0x6B 0x02 {ku1Hex} 0x03 0x00 0xFF 0x02");
				Registrator.Current.PerformComand(regCommand2, null);
			}
			UpdateAcousticViewForm();
			LastCmdTime = DateTime.Now;
			Gain2 = (Gain1 = -1);
		}

		/// <summary>
		/// Shows or hides waves 2 and 3 in the active acoustic window to match TwoKU; if there is
		/// no window, nothing happens.
		/// </summary>
		private void UpdateAcousticViewForm()
		{
			IAcousticViewWindow activeAcousticWindow = GlobalUI.ActiveAcousticWindow;
			if (activeAcousticWindow != null)
			{
				activeAcousticWindow.SetWaveOnOff(2, TwoKU);
				activeAcousticWindow.SetWaveOnOff(3, TwoKU);
			}
		}

		private void KU_ValueChanged()
		{
			Send2KUCmd();
		}

		private void KU_2_checkBox_CheckedChanged()
		{
			// Switching to two gains with KU2 still zero copies KU1 into it. That setter already
			// calls Send2KUCmd, so a second send follows.
			if (TwoKU && KU2 == decimal.Zero)
			{
				KU2 = KU1;
			}
			Send2KUCmd();
			MKS8_checkBoxEnabled = !TwoKU;
		}
		
		/// <summary>
		/// Turning MKS8 on first leaves two-gain mode, which sends through TwoKU's own handler, and
		/// waits 500 ms. It then sends KU1 with 0x30 ORed in; when turning MKS8 off, KU1 is sent
		/// unchanged. The plugin's acoustic delta becomes 4 for MKS8 and 2 otherwise.
		/// </summary>
		private void MKS8_checkBox_CheckedChanged()
		{
			IsEnabled = false;
			KU_2_checkBoxEnabled = !IsMKS8;
			int ku1Code = (int)KU1;
			if (IsMKS8)
			{
				if (TwoKU)
				{
					TwoKU = false;
					System.Threading.Thread.Sleep(500);
				}
				string ku1Hex = "0x" + (ku1Code | 0x30).ToString("X1");
				RegCommand regCommand = new RegCommand($"VulcanComandB 0xC6 0x2 0x0 0x0 0x06 0x1 0x6B 0x02 {ku1Hex} 0x03 0x00 0xFF 0x02");
				Registrator.Current.PerformComand(regCommand, null);
			}
			else
			{
				string tmp = ku1Code.ToString("X1");
				RegCommand regCommand2 = new RegCommand($"VulcanComandB 0xC6 0x2 0x0 0x0 0x06 0x1 0x6B 0x02 {tmp} 0x03 0x00 0xFF 0x02");
				Registrator.Current.PerformComand(regCommand2, null);
			}
			if (Plugin != null)
			{
				Plugin.SetAcDelta(IsMKS8 ? 4 : 2);
			}
			UpdateAcousticViewForm();
			LastCmdTime = DateTime.Now;
		}
	}
}
