/*
 * Holds the state behind a control panel and turns it into a request packet stored in
 * KronosPlugin.RequestBytes. Each settable property stores its value, runs its handler and then
 * raises PropertyChanged. The handlers either copy the value into KronosPlugin.CFG or recompute
 * ModeCode, and the ones that affect the packet rebuild it through UpdateBytes. ModeCode is set by
 * the radio-button properties, by the open, close and stop buttons, and by TurnOff. SetMode
 * switches which panel is visible, and SetFrame fills the readout labels from an incoming frame.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Brideno.Plugins.Kronos
{
	public class KronosPluginControlModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Last mode passed to SetMode; TurnOff and SetMode compare against it.
		/// </summary>
		public KronosPluginMode Mode;

		/// <summary>
		/// Third ushort of the request packet. The off radio button, the stop button and TurnOff
		/// outside KSP set it to 0. The mode radio buttons set 1, 2, 17 or 18, open sets 9 and
		/// close sets 4.
		/// </summary>
		private ushort ModeCode;

		/// <summary>
		/// Copy of R_ZK3_numericUpDownValue set by its handler; ZK_Const returns it while the KSP
		/// radio button is checked.
		/// </summary>
		public decimal ZK3;

		/// <summary>
		/// Copy of R_ZK12_numericUpDownValue set by its handler; ZK_Const returns it while only the
		/// EK radio button is checked.
		/// </summary>
		public decimal ZK12;

		private bool _KSP_panelVisible;

		private bool _SKU_panelVisible;

		private bool _OFF_radioButtonChecked;

		private string _SKU_Mode_labelText = "Режим";

		private decimal _SKU_U_numericUpDownValue;

		private decimal _SKU_I_numericUpDownValue;

		private bool _NoDiv_checkBoxChecked;

		private decimal _I_trackBarValue;

		private decimal _R_ZK3_numericUpDownValue;

		private decimal _R_ZK12_numericUpDownValue;

		private string _GenI_labelText = "--";

		private string _GenU_labelText = "--";

		private string _KS_labelText;

		private string _PS_labelText;

		/// <summary>
		/// Starts true; SetFrame clears it whenever a frame has User set.
		/// </summary>
		private bool _KSP_panelEnabled = true;

		private string _SelectedI_labelText;

		private bool _KSP_radioButtonChecked;

		private bool _EK_radioButtonChecked;

		private bool _KSP60_Null_radioButtonChecked;

		private bool _EK38_NUll_radioButtonChecked;

		private bool _Set_I_panelVisible;

		public bool KSP_panelVisible
		{
			get
			{
				return _KSP_panelVisible;
			}
			set
			{
				_KSP_panelVisible = value;
				OnPropertyChanged();
			}
		}

		public bool SKU_panelVisible
		{
			get
			{
				return _SKU_panelVisible;
			}
			set
			{
				_SKU_panelVisible = value;
				OnPropertyChanged();
			}
		}

		public bool OFF_radioButtonChecked
		{
			get
			{
				return _OFF_radioButtonChecked;
			}
			set
			{
				_OFF_radioButtonChecked = value;
				// Every radio-button setter recomputes ModeCode from all five flags, not just this
				// one, and rebuilds the packet.
				Mode_radioButton_CheckedChanged();
				OnPropertyChanged();
			}
		}

		public string SKU_Mode_labelText
		{
			get
			{
				return _SKU_Mode_labelText;
			}
			set
			{
				_SKU_Mode_labelText = value;
				OnPropertyChanged();
			}
		}

		public decimal SKU_U_numericUpDownValue
		{
			get
			{
				return _SKU_U_numericUpDownValue;
			}
			set
			{
				_SKU_U_numericUpDownValue = value;
				// Only persists the value to config; the packet is not rebuilt, and SendGekatCmd
				// reads the value when a button is pressed.
				SKU_U_numericUpDown_ValueChanged();
				OnPropertyChanged();
			}
		}

		public decimal SKU_I_numericUpDownValue
		{
			get
			{
				return _SKU_I_numericUpDownValue;
			}
			set
			{
				_SKU_I_numericUpDownValue = value;
				SKU_I_numericUpDown_ValueChanged();
				OnPropertyChanged();
			}
		}

		public bool NoDiv_checkBoxChecked
		{
			get
			{
				return _NoDiv_checkBoxChecked;
			}
			set
			{
				_NoDiv_checkBoxChecked = value;
				// Unlike the other handlers this one stores the flag in CFG without calling
				// SaveCfg, but it does rebuild the packet.
				NoDiv_checkBox_CheckedChanged();
				OnPropertyChanged();
			}
		}

		public decimal I_trackBarValue
		{
			get
			{
				return _I_trackBarValue;
			}
			set
			{
				_I_trackBarValue = value;
				I_trackBar_Scroll();
				OnPropertyChanged();
			}
		}

		public decimal R_ZK3_numericUpDownValue
		{
			get
			{
				return _R_ZK3_numericUpDownValue;
			}
			set
			{
				_R_ZK3_numericUpDownValue = value;
				R_ZK3_numericUpDown_ValueChanged();
				OnPropertyChanged();
			}
		}

		public decimal R_ZK12_numericUpDownValue
		{
			get
			{
				return _R_ZK12_numericUpDownValue;
			}
			set
			{
				_R_ZK12_numericUpDownValue = value;
				R_ZK12_numericUpDown_ValueChanged();
				OnPropertyChanged();
			}
		}

		public string GenI_labelText
		{
			get
			{
				return _GenI_labelText;
			}
			set
			{
				_GenI_labelText = value;
				OnPropertyChanged();
			}
		}

		public string GenU_labelText
		{
			get
			{
				return _GenU_labelText;
			}
			set
			{
				_GenU_labelText = value;
				OnPropertyChanged();
			}
		}

		public string KS_labelText
		{
			get
			{
				return _KS_labelText;
			}
			set
			{
				_KS_labelText = value;
				OnPropertyChanged();
			}
		}

		public string PS_labelText
		{
			get
			{
				return _PS_labelText;
			}
			set
			{
				_PS_labelText = value;
				OnPropertyChanged();
			}
		}

		public bool KSP_panelEnabled
		{
			get
			{
				return _KSP_panelEnabled;
			}
			set
			{
				_KSP_panelEnabled = value;
				OnPropertyChanged();
			}
		}

		public string SelectedI_labelText
		{
			get
			{
				return _SelectedI_labelText;
			}
			set
			{
				_SelectedI_labelText = value;
				OnPropertyChanged();
			}
		}

		public bool KSP_radioButtonChecked
		{
			get
			{
				return _KSP_radioButtonChecked;
			}
			set
			{
				_KSP_radioButtonChecked = value;
				Mode_radioButton_CheckedChanged();
				OnPropertyChanged();
			}
		}

		public bool EK_radioButtonChecked
		{
			get
			{
				return _EK_radioButtonChecked;
			}
			set
			{
				_EK_radioButtonChecked = value;
				Mode_radioButton_CheckedChanged();
				OnPropertyChanged();
			}
		}

		public bool KSP60_Null_radioButtonChecked
		{
			get
			{
				return _KSP60_Null_radioButtonChecked;
			}
			set
			{
				_KSP60_Null_radioButtonChecked = value;
				Mode_radioButton_CheckedChanged();
				OnPropertyChanged();
			}
		}

		public bool EK38_NUll_radioButtonChecked
		{
			get
			{
				return _EK38_NUll_radioButtonChecked;
			}
			set
			{
				_EK38_NUll_radioButtonChecked = value;
				Mode_radioButton_CheckedChanged();
				OnPropertyChanged();
			}
		}

		public bool Set_I_panelVisible
		{
			get
			{
				return _Set_I_panelVisible;
			}
			set
			{
				_Set_I_panelVisible = value;
				OnPropertyChanged();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Needs KronosPlugin.CFG loaded. The first UpdateBytes runs with ModeCode 0 and a zero
		/// current. The later setters push the config values through their handlers, which write
		/// them back into CFG and save. The trackbar setter then rebuilds the packet with the
		/// stored current.
		/// </summary>
		public KronosPluginControlModel()
		{
			SKU_Mode_labelText = "";
			UpdateBytes();
			OFF_radioButtonChecked = true;
			SKU_U_numericUpDownValue = KronosPlugin.CFG.SKU_U;
			SKU_I_numericUpDownValue = KronosPlugin.CFG.SKU_I;
			NoDiv_checkBoxChecked = KronosPlugin.CFG.NoDiv;
			I_trackBarValue = KronosPlugin.CFG.KronosI;
			R_ZK3_numericUpDownValue = KronosPlugin.CFG.ZK3;
			R_ZK12_numericUpDownValue = KronosPlugin.CFG.ZK12;
		}

		/// <summary>
		/// Panels change only when the mode actually changes: both are hidden, then the one for KSP
		/// or SKU is shown, and any other mode leaves both hidden. Mode is stored even when
		/// unchanged.
		/// </summary>
		public void SetMode(KronosPluginMode mode)
		{
			if (mode != Mode)
			{
				KSP_panelVisible = (SKU_panelVisible = false);
				switch (mode)
				{
				case KronosPluginMode.KSP:
					KSP_panelVisible = true;
					break;
				case KronosPluginMode.SKU:
					SKU_panelVisible = true;
					break;
				}
			}
			Mode = mode;
		}

		/// <summary>
		/// In KSP mode, the off radio button's handler zeroes ModeCode and rebuilds the packet. In
		/// any other mode ModeCode is zeroed directly. UpdateBytes then runs in both cases.
		/// </summary>
		public void TurnOff()
		{
			if (Mode == KronosPluginMode.KSP)
			{
				OFF_radioButtonChecked = true;
			}
			else
			{
				ModeCode = 0;
			}
			UpdateBytes();
		}

		private void UpdateBytes()
		{
			KronosPlugin.RequestBytes = GetQueryBytes();
		}

		public void SetFrame(KronosFrame f)
		{
			GenI_labelText = f.I + " мА";
			GenU_labelText = ((decimal)f.U / 10m).ToString() + " В";
			KS_labelText = ((decimal)f.KS).ToString() + " мВ";
			PS_labelText = ((decimal)f.PS).ToString() + " мВ";
			KSP_panelEnabled = !f.User;
		}

		private void I_trackBar_Scroll()
		{
			// The trackbar value is truncated to int for the config, then saved before the label
			// and packet are updated.
			KronosPlugin.CFG.KronosI = (int)I_trackBarValue;
			KronosPlugin.SaveCfg();
			SelectedI_labelText = I_trackBarValue.ToString();
			UpdateBytes();
		}

		/// <summary>
		/// The cast truncates, so 12.7 becomes 12; a value outside 0..65535 throws
		/// OverflowException.
		/// </summary>
		private ushort ItoSet => (ushort)I_trackBarValue;

		private ushort BanDiv => (ushort)(NoDiv_checkBoxChecked ? 1 : 0);

		/// <summary>
		/// Builds eight bytes: the constant 3, ItoSet, ModeCode and BanDiv, each a little-endian
		/// ushort. For example, current 100, ModeCode 1 and NoDiv set give 03 00 64 00 01 00 01 00.
		/// </summary>
		private byte[] GetQueryBytes()
		{
			MemoryStream memoryStream = new MemoryStream();
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			binaryWriter.Write((ushort)3);
			binaryWriter.Write(ItoSet);
			binaryWriter.Write(ModeCode);
			binaryWriter.Write(BanDiv);
			return memoryStream.ToArray();
		}

		private void NoDiv_checkBox_CheckedChanged()
		{
			KronosPlugin.CFG.NoDiv = NoDiv_checkBoxChecked;
			UpdateBytes();
		}

		private void Mode_radioButton_CheckedChanged()
		{
			// The checks have no else, so when several flags are true the last true one wins; with
			// none true ModeCode keeps its previous value.
			if (OFF_radioButtonChecked)
			{
				ModeCode = 0;
			}
			if (KSP_radioButtonChecked)
			{
				ModeCode = 1;
			}
			if (EK_radioButtonChecked)
			{
				ModeCode = 2;
			}
			if (KSP60_Null_radioButtonChecked)
			{
				ModeCode = 17;
			}
			if (EK38_NUll_radioButtonChecked)
			{
				ModeCode = 18;
			}
			// The current-setting panel is shown only for the KSP and EK radio buttons.
			Set_I_panelVisible = (KSP_radioButtonChecked || EK_radioButtonChecked);
			UpdateBytes();
		}

		/// <summary>
		/// Sends the SKU voltage and current as a WriteGekatParamW command, with both set to zero
		/// when off is true. It then blocks the calling thread for 500 ms and rebuilds the packet.
		/// </summary>
		private void SendGekatCmd(bool off)
		{
			int voltage = (int)SKU_U_numericUpDownValue;
			int current = (int)SKU_I_numericUpDownValue;
			if (off)
			{
				voltage = (current = 0);
			}
			// Frequency stays 400 unless the current registrator is a VulcanRegistrator, which
			// supplies it from its config.
			int actorFreq = 400;
			if (Registrator.Current is VulcanRegistrator)
			{
				actorFreq = ((VulcanRegistrator)Registrator.Current).CurrentConfig.GetActorFreq();
			}
			global::Brideno.Registrators.AktorGekatControler485.GetWriteCmdBytes(voltage, current, false, global::Brideno.Registrators.AktorGekatMode.Kronos, actorFreq);
			Registrator.SendRegComand(new RegCommand(RegCommandType.WriteGekatParamW, new decimal[2] { voltage, current }), this);
			System.Threading.Thread.Sleep(500);
			UpdateBytes();
		}
		
		/// <summary>
		/// Returns true only when a VulcanRegistrator is connected and its LastUSet is nonzero. If
		/// LastUSet is zero it first shows an error box; with no connection or another registrator
		/// type it returns false silently.
		/// </summary>
		private async Task<bool> CheckV3Power()
		{
			if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
			{
				if ((Registrator.Current as VulcanRegistrator).LastUSet == 0m)
				{
					await GlobalUI.UI.ShowErrorMessageBoxAsync("Для управления рычагами необходимо включить питание прибора (на Вулкане)", "СКУ-58");
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		public async Task SKU_Open_button_Click()
		{
			if (await CheckV3Power())
			{
				// ModeCode is set before SendGekatCmd, so the packet rebuilt inside it already
				// carries the open code 9.
				ModeCode = 9;
				SendGekatCmd(false);
				UpdateBytes();
				SKU_Mode_labelText = "Раскрытие";
			}
		}

		public async Task SKU_Close_button_Click()
		{
			if (await CheckV3Power())
			{
				// Same sequence as open, but with close code 4.
				ModeCode = 4;
				SendGekatCmd(false);
				UpdateBytes();
				SKU_Mode_labelText = "Закрытие";
			}
		}

		/// <summary>
		/// Stop skips the power check, zeroes ModeCode and sends zero voltage and current.
		/// </summary>
		public void SKU_Stop_button_Click()
		{
			ModeCode = 0;
			SendGekatCmd(true);
			UpdateBytes();
			SKU_Mode_labelText = "";
		}

		public void KronosPluginControl_Load()
		{
			UpdateBytes();
		}

		private void SKU_U_numericUpDown_ValueChanged()
		{
			KronosPlugin.CFG.SKU_U = (int)SKU_U_numericUpDownValue;
			KronosPlugin.SaveCfg();
		}

		private void SKU_I_numericUpDown_ValueChanged()
		{
			KronosPlugin.CFG.SKU_I = (int)SKU_I_numericUpDownValue;
			KronosPlugin.SaveCfg();
		}

		private void R_ZK3_numericUpDown_ValueChanged()
		{
			// The value goes both to CFG and to ZK3, so ZK_Const can read it without going through
			// the config.
			ZK3 = (KronosPlugin.CFG.ZK3 = R_ZK3_numericUpDownValue);
			KronosPlugin.SaveCfg();
		}

		private void R_ZK12_numericUpDown_ValueChanged()
		{
			ZK12 = (KronosPlugin.CFG.ZK12 = R_ZK12_numericUpDownValue);
			KronosPlugin.SaveCfg();
		}

		/// <summary>
		/// KSP takes priority over EK when both are checked; with neither checked the result is 0.
		/// </summary>
		public decimal ZK_Const
		{
			get
			{
				if (KSP_radioButtonChecked)
				{
					return ZK3;
				}
				if (EK_radioButtonChecked)
				{
					return ZK12;
				}
				return 0m;
			}
		}
	}
}
