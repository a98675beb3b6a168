/*
 * Runs a device made of modules. Per-module parameters are loaded from an XML file beside the
 * planshet, and the saved assembly of the planshet decides which modules are selected. From the
 * selected modules the code builds the channel list, the cycle and the driver file names in
 * PriborConfig, and sends the parameter string and cycle as registrator commands. Activate loads
 * the parameters. RegistratorConnected and AfterSetAsm then reset the gain, send the assembly and
 * rebuild the config. UI handlers change one module's parameters and resend the whole assembly
 * string. Static fields hold the active instance and the last created side panel and gain control.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using System.IO;



namespace Brideno.Plugins
{
	using Spectr = Brideno.Registration.Spectr;
	public class MeltelinAsm : BasePlugin
	{
		#region Типы управления реле

		/// <summary>
		/// Each entry pairs a relay code with a ToolPowerMode. CurrentMeltelinPowerType finds the
		/// entry whose Rele equals PriborConfig.Rele, and ChangePowerType copies Rele and Mode back
		/// into the config.
		/// </summary>
		public static MeltelinPowerType[] PowerTypes = new MeltelinPowerType[]{
			 new MeltelinPowerType("Зарядку Li-ion аккумуляторов;", 402926152, "Power Btt=5V,Bin0=1,Bin1=0",ToolPowerMode.AC_50HZ),
			 new MeltelinPowerType("Внешнее GPS питание;", 402663937, "Power Btt=5V,Bin0=1,Bin1=1",ToolPowerMode.DC),
		};

		public MeltelinPowerType CurrentMeltelinPowerType
		{
			get
			{
				// Null when the stored relay code matches none of the entries.
				return MeltelinAsm.PowerTypes.FirstOrDefault(a => a.Rele == this.PriborConfig.Rele);
			}
		}
		#endregion


		/// <summary>
		/// True here, and virtual so a derived plugin can report otherwise.
		/// </summary>
		public virtual bool SupurtPowerType { get { return true; } }


		/// <summary>
		/// Shared by all instances and replaced by each GetAcControl call, so SetAcGainControlState
		/// reaches only the most recently created control.
		/// </summary>
		private static MeltelinAcGainControl acGainControl = null;

		public override object GetAcControl(object param)
		{
			acGainControl = new MeltelinAcGainControl { MeltelinAsm = this };

			return acGainControl;
		}



		/// <summary>
		/// Returns true only when the dialog is confirmed with a power type selected. Cancelling,
		/// or confirming with no selection, returns false and leaves the config unchanged.
		/// </summary>
		public override async System.Threading.Tasks.Task<bool> BeforeConnectToRegistrator(Registration.Planshet plt, PriborConfig cfg)
		{
			base.BeforeConnectToRegistrator(plt, cfg);

			LornelioSelectPowerModeForm pwrSelForm = new LornelioSelectPowerModeForm(CurrentMeltelinPowerType, true);

			if (pwrSelForm.ShowDialog() == DialogResult.OK && pwrSelForm.SelectedPower != null)
			{
				ChangePowerType(pwrSelForm.SelectedPower);
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Выбрать тип источника питания прибора перед подключением к регистратору.
		/// </summary>
		public void ChangePowerType(MeltelinPowerType t)
		{
			// Reference comparison with the entry found by relay code, so choosing the current
			// type skips saving and reconnecting.
			if (CurrentMeltelinPowerType != t)
			{
				this.PriborConfig.Rele = t.Rele;
				this.PriborConfig.PowerMode = t.Mode;

				PriborConfig.Save();

				// Closing an open connection means the next connection uses the saved relay and
				// power mode.
				if (Registrator.CurrentConnected)
				{
					Registrator.Current.Close(null);
				}
			}
		}


		public override void RegDataReceived(RegData raw)
		{
			raw.Counter = -1;
		}


		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			// Packets without new data update nothing, including the panel and the cycle channel.
			if (raw.HasNewData == false)
			{
				return;
			}

			// The static panel can outlive its form, so a disposed panel is skipped rather than
			// called.
			if (sidePanel != null && sidePanel.IsDisposed == false)
			{
				foreach (var ctrl in sidePanel.GetOpenCloseControls())
				{
					ctrl.SetData(data);
				}
			}


			foreach (MeltelinAsmItemParam p in this.MeltelinParams.AsmItemParams.Items.Where(i => i.OpenClose))
			{
				//Вулькан (сапфир)
				if (p.OpenCloseLevChanel != null && p.OpenCloseMotorChanel != null
					&& data.Chanels.ContainsKey(p.OpenCloseLevChanel) && data.Chanels.ContainsKey(p.OpenCloseMotorChanel))
				{
					// Lever and motor values are cast through int, so any fraction is dropped
					// before the value is compared with the enum states.
					MeltelinLevState levState = (MeltelinLevState)(int)data.Chanels[p.OpenCloseLevChanel];
					MeltelinMotorSate motorState = (MeltelinMotorSate)(int)data.Chanels[p.OpenCloseMotorChanel];


					// A pending close or open is cleared once the lever reports the target state,
					// and a stop is cleared once the motor reports OFF. Each clear resends the
					// assembly so the device gets the reset flags.
					if (p.Closing && levState == MeltelinLevState.Close)//закрывали
					{
						p.ResetOpenClose();
						SendAsmToVulcan();
					}
					else if (p.Opening && levState == MeltelinLevState.Open)//открывали, уже открылось
					{
						p.ResetOpenClose();
						SendAsmToVulcan();
					}
					else if (p.StopngMotor && motorState == MeltelinMotorSate.OFF)//остановка
					{
						p.ResetOpenClose();
						SendAsmToVulcan();
					}
				}
			}

			// Publishes the cycle divided by 1000 under the channel name returned by the lookup,
			// for example a DeviceCicle of 250 gives 0.25.
			Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(75408), PriborConfig.DeviceCicle / 1000d);
		}


		/// <summary>
		/// Пересчитать каналы, цикл и драйвер прибора по текущей сборке.
		/// </summary>
		private void UpdateAsmConfig(Registration.Planshet plt, PriborConfig cfg)
		{
			Registration.Asm asm = CurrentAsm(this.Planshet);
			if (asm == null)
			{
				return;
			}

			// When any selected module is acoustic, every module's channels start one word later,
			// at offset 1 instead of 0.
			int channelOffset = 0;
			ChanelInfoCollection chanels = new ChanelInfoCollection();
			int framesize = 0;
			int cycle = 0;

			bool hasAc = HasAc();
			if (hasAc)
			{
				channelOffset = 1;
			}
			string acDriver = null;

			// Only PltAsmEntry items of the selection take part, in selection order.
			List<PltAsmEntry> l = asm.Selected.Where(i => (object)i is PltAsmEntry).Cast<PltAsmEntry>().ToList();


			PltAsmEntry lastEntry = null;
			// The first module flagged LastPosition is moved to the end, as SendAsm does. This way
			// the channel offsets follow the same module order as the sent parameter string.
			foreach (PltAsmEntry pe in l)
			{
				MeltelinAsmItemParam p = this.MeltelinParams.AsmItemParams.GetItem(pe.Planshet.Name) as MeltelinAsmItemParam;
				if (p.LastPosition)
				{
					lastEntry = pe;
					break;
				}
			}
			if (lastEntry != null)
			{
				l.Remove(lastEntry);
				l.Insert(l.Count, lastEntry);
			}

			foreach (PltAsmEntry pe in l)
			{
				MeltelinAsmItemParam p = this.MeltelinParams.AsmItemParams.GetItem(pe.Planshet.Name) as MeltelinAsmItemParam;

				if (p.IsAcoustic)//если акустика
				{
					hasAc = true;
				}

				if (p.AcDriver != null && p.AcDriver.Trim().Length > 0)
				{
					acDriver = p.AcDriver;
				}

				// The high-speed time replaces the normal time, and both the cycle and the frame
				// size add up over the modules.
				int time = p.Time;
				if (p.HiSpeedMode)
				{
					time = p.TimeHiSpeed;
				}

				cycle += time;
				framesize += p.FrameSizeWords;

				// The module's channels are cloned, so renumbering ChanelSource below leaves the
				// module planshet itself unchanged.
				ChanelInfoCollection moduleChanels = pe.Planshet.Channels.CloneXml() as ChanelInfoCollection;
				foreach (ChanelInfo ci in moduleChanels)
				{
					// A source is a two-character prefix followed by a number, and only the number
					// is shifted. With an offset of 3, a prefix followed by 5 becomes the same
					// prefix followed by 8. A tail that is not a number, or a source of two
					// characters or fewer, stays as it is.
					if (ci.ChanelSource.Length > 2)
					{
						string source = ci.ChanelSource;
						string ss = source.Substring(0, 2);
						int lll = 0;
						string ch = source.Substring(2, source.Length - 2);
						if (int.TryParse(ch, out lll))
						{
							ci.ChanelSource = ss + (lll + channelOffset).ToString();
						}
					}
				}

				// Spectra and acoustics of the assembly planshet are matched to the module's
				// entries by name. Names missing from the assembly planshet are skipped.
				foreach (Spectr sp in pe.Planshet.Spectrs)
				{
					Spectr sp2 = plt.Spectrs.FirstOrDefault(s => s.Name == sp.Name);
					if (sp2 != null)
					{
						sp2.SpectrStart = sp.SpectrStart + channelOffset;
					}
				}

				foreach (Acoustic ar in pe.Planshet.Acoustics)
				{
					Acoustic ar2 = plt.Acoustics.FirstOrDefault(s => s.Name == ar.Name);
					if (ar2 != null)
					{
						ar2.WaveStartChannel = ar.WaveStartChannel + channelOffset;
					}
				}

				chanels.AddRange(moduleChanels);
				// Each module takes FrameSizeWords plus one word. From offset 1, a 10-word module
				// makes the next module start at 12.
				channelOffset += p.FrameSizeWords + 1;
			}

			// The cycle is the sum of the module times, but it is never shorter than
			// MeltelinParams.Cycle.
			if (cycle < this.MeltelinParams.Cycle)
			{
				cycle = this.MeltelinParams.Cycle;
			}

			// The same cycle that is stored in DeviceCicle just below is sent to the device.
			SendCycle(cycle);

			cfg.DeviceCicle = cycle;

			// The config channel list is replaced entirely by the rebuilt list.
			cfg.Chanels.Clear();
			cfg.Chanels.AddRange(chanels);

			cfg.V3Mode = VulkanMode.Standard;

			// The driver name is chosen by precedence. The base suffix is used by default, and a
			// different suffix once the frame exceeds 256 words. The acoustic suffix wins over
			// both when hasAc is set, either from HasAc or from any acoustic module in the loop. A
			// non-empty AcDriver wins over everything, and when several modules have one, the last
			// module in order wins.
			string driver = this.BaseDriver + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(140396);
			if (framesize > 256)
			{
				driver = this.BaseDriver + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(140408);
			}

			if (hasAc)//если ведется запись акустики........
			{
				cfg.V3Mode = VulkanMode.Acoustic;
				driver = this.BaseDriver + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(140422);
			}

			if (acDriver != null)
			{
				driver = acDriver;
				cfg.V3Mode = VulkanMode.Acoustic;
			}

			// Both device files are named from the chosen driver plus fixed suffixes, then the
			// config is saved.
			cfg.V3DriverB = driver + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(75186);
			cfg.V6BitFile = driver + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(30812);

			cfg.Save();
		}



		/// <summary>
		/// Root of every driver name built in UpdateAsmConfig. A derived plugin can override it.
		/// </summary>
		protected virtual string BaseDriver
		{
			get
			{
				return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(140378);
			}
		}



		/// <summary>
		/// Static like acGainControl: each GetSidePanelControl replaces it, and ChannelsCalculated
		/// and SetSidePanelAcGainState talk only to the latest panel.
		/// </summary>
		private static MeltelinControl sidePanel = null;

		public override object GetSidePanelControl()
		{
			sidePanel = new MeltelinControl(this);

			return sidePanel;
		}



		/// <summary>
		/// Параметры текущего прибора.
		/// </summary>
		public MeltelinParams MeltelinParams
		{
			get
			{
				return this.meltelinParams;
			}
			set
			{
				this.meltelinParams = value;
			}
		}
		MeltelinParams meltelinParams = null;
		public static MeltelinAsm CurrentMeltelinAsm;




		#region MeltelinAsmItemParams


		private string PrmsFilePath
		{
			get
			{
				// The parameter file sits in the planshet's directory under a fixed name.
				return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.Planshet.FileName), HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(140348));
			}
		}

		/// <summary>
		/// Прочитать сборки и загрузить параметры для них.
		/// </summary>
		public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
		{
			// Set before base.Activate, so the static points at this instance during the rest of
			// activation.
			CurrentMeltelinAsm = this;

			base.Activate(argument, plt, cfg);

			LoadParams();

			// An existing panel is rebound to the newly activated instance instead of being
			// recreated.
			if (sidePanel != null && sidePanel.IsDisposed == false)
			{
				sidePanel.MeltelinAsm = this;
			}
		}

		public override void RegistratorConnected()
		{
			base.RegistratorConnected();

			// The order is: gain code to zero, then the assembly string, then the config rebuild,
			// which also sends the cycle.
			ResetAcGain();

			SendAsm(this.Planshet, 0);

			UpdateAsmConfig(this.Planshet, this.PriborConfig);
		}

		public override void StartRegistring()
		{
			base.StartRegistring();

			// Resent at the start of registration so the device holds the current module
			// parameters.
			SendAsm(this.Planshet, 0);
		}





		/// <summary>
		/// Найти сохраненный файл шаблона к текущиму набору модулей.
		/// </summary>
		/// <param name="plt"></param>
		/// <returns></returns>
		private Registration.Asm CurrentAsm(Registration.Planshet plt)
		{
			// Returns null when the planshet is not an assembly or its file is absent, and every
			// caller treats null as nothing to do. The file is read from disk again on each call.
			if (plt.IsAssembly)
			{
				string path = Path.Combine(Path.GetDirectoryName(plt.FileName), plt.AssemblyFile + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(20722));

				if (File.Exists(path))
				{
					return XmlSerrializedObject.FromFile<Registration.Asm>(path);
				}

			}
			return null;
		}


		/// <summary>
		/// Выбранные модули текущей сборки.
		/// </summary>
		public List<MeltelinAsmItemParam> SelecteModules()
		{
			// Modules without a parameter entry are left out, and the order follows the saved
			// selection.
			List<MeltelinAsmItemParam> list = new List<MeltelinAsmItemParam>();
			Registration.Asm a = CurrentAsm(this.Planshet);
			if (a != null)
			{
				foreach (Registration.PltAsmEntry pae in a.Selected.Where(i => (object)i is PltAsmEntry).Cast<PltAsmEntry>())
				{
					MeltelinAsmItemParam p = this.MeltelinParams.AsmItemParams.GetItem(pae.Planshet.Name) as MeltelinAsmItemParam;
					if (p != null)
					{
						list.Add(p);
					}
				}
			}
			return list;
		}

		public bool HasAc()
		{
			CurrentAsm(this.Planshet);
			foreach (MeltelinAsmItemParam p in SelecteModules())
			{
				if (p.IsAcoustic)
				{
					return true;
				}
			}
			return false;
		}

		public bool HasMode()
		{
			CurrentAsm(this.Planshet);
			foreach (MeltelinAsmItemParam p in SelecteModules())
			{
				if (p.HasMode)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns TwoAcKU of the first acoustic module in selection order, or false when no module
		/// is acoustic.
		/// </summary>
		public bool Ac2KU()
		{
			CurrentAsm(this.Planshet);
			foreach (MeltelinAsmItemParam p in SelecteModules())
			{
				if (p.IsAcoustic)
				{
					return p.TwoAcKU;
				}
			}
			return false;
		}


		/// <summary>
		/// Загрузить параметры.
		/// </summary>
		public void LoadParams()
		{
			if (System.IO.File.Exists(this.PrmsFilePath))
			{
				this.MeltelinParams = XmlSerrializedObject.FromFile<MeltelinParams>(this.PrmsFilePath);
			}
			else
			{
				// A new parameter set gets the target path as FileName, so a later Save writes it
				// where LoadParams reads it.
				MeltelinParams prms = new MeltelinParams();
				prms.FileName = this.PrmsFilePath;
				this.MeltelinParams = prms;
			}

			// Open, close and stop requests never survive a reload.
			foreach (MeltelinAsmItemParam p in this.MeltelinParams.AsmItemParams.Items)
			{
				p.ResetOpenClose();
			}


			Registration.Asm a = this.CurrentAsm(this.Planshet);

			if (a != null)
			{
				// Every available module, not just selected ones, gets a default entry when it has
				// none, so later GetItem lookups by module name find it. These entries are not
				// saved here.
				foreach (Registration.PltAsmEntry pae in a.Available.Where(i => (object)i is PltAsmEntry).Cast<PltAsmEntry>())
				{
					if (this.MeltelinParams.AsmItemParams.GetItem(pae.Planshet.Name) == null)
					{
						MeltelinAsmItemParam p = new MeltelinAsmItemParam() { Name = pae.Planshet.Name };
						this.MeltelinParams.AsmItemParams.GetList().Add(p);
					}
				}
			}
		}


		public override void AfterSetAsm(Registration.Planshet plt, PriborConfig cfg, Registration.Asm asm)
		{
			base.AfterSetAsm(plt, cfg, asm);

			ResetAcGain();

			UpdateAsmConfig(plt, cfg);

			// With a connected VulcanRegistrator, the side panel is updated, the new V3Mode is
			// copied, and the driver is reloaded by file name without extension.
			if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
			{
				VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
				SendUpdateSidePanel();
				v.CurrentConfig.V3Mode = this.PriborConfig.V3Mode;
				v.ReloadDriver(System.IO.Path.GetFileNameWithoutExtension(this.PriborConfig.V3DriverB));
			}

			// Pauses of 100 ms block the calling thread between the driver reload, the assembly
			// command and the cycle command. The cycle is sent again after being sent once in
			// UpdateAsmConfig.
			System.Threading.Thread.Sleep(100);

			SendAsm(plt, 0);

			System.Threading.Thread.Sleep(100);

			SendCycle(CalculateCycleOnDl());
		}


		/// <summary>
		/// Отправить длительность цикла.
		/// </summary>
		private void SendCycle(int cycle)
		{
			// The command is a fixed prefix followed by the cycle in decimal.
			Registrator.SendRegComand(new RegCommand(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(41788) + cycle.ToString()), this);
		}

		public void SendAsmToVulcan(int oneTimeCmd = 0)
		{
			SendAsm(this.Planshet, oneTimeCmd);
		}

		/// <summary>
		/// Отправить параметры модулей сборки.
		/// </summary>
		private void SendAsm(Registration.Planshet plt, int oneTimeCmd = 0)
		{
			Registration.Asm a = CurrentAsm(plt);
			if (a == null)
			{
				return;
			}

			List<MeltelinAsmItemParam> l = new List<MeltelinAsmItemParam>();
			foreach (Registration.PltAsmEntry pae in a.Selected.Where(i => (object)i is PltAsmEntry).Cast<PltAsmEntry>())
			{
				MeltelinAsmItemParam p = this.MeltelinParams.AsmItemParams.GetItem(pae.Planshet.Name) as MeltelinAsmItemParam;
				if (p != null)
				{
					l.Add(p);
				}
			}

			// The command is a fixed prefix followed by each module's GetPrmString, with the
			// LastPosition module last.
			string cmdStr = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(41980);

			MeltelinAsmItemParam lastItem = l.FirstOrDefault(i => i.LastPosition);
			if (lastItem != null)
			{
				l.Remove(lastItem);
				l.Insert(l.Count, lastItem);
			}

			foreach (var item in l)
			{
				cmdStr += item.GetPrmString();
			}

			// A nonzero oneTimeCmd is appended after a fixed separator, while zero sends the plain
			// parameter string.
			if (oneTimeCmd != 0)
			{
				cmdStr = cmdStr + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(442) + oneTimeCmd.ToString();
			}

			Registrator.SendRegComand(new RegCommand(cmdStr), this);

			// Every assembly send blocks the caller for 200 ms after queuing the command.
			System.Threading.Thread.Sleep(200);
		}




		#endregion




		#region Даные из управляющей формы

		private void ResetAcGain()
		{
			// Only the first acoustic module is reset, and nothing is sent. Callers send the
			// assembly afterwards.
			MeltelinAsmItemParam p = SelecteModules().FirstOrDefault(i => i.IsAcoustic);
			if (p != null)
			{
				p.AcGainCode = 0;
			}
		}

		public void SetAcGain(int gainCode)
		{
			MeltelinAsmItemParam p = SelecteModules().FirstOrDefault(i => i.IsAcoustic);
			if (p != null)
			{
				p.AcGainCode = gainCode;
				SendAsmToVulcan();
			}
		}

		public void SetSidePanelAcGainState(int g1, int g2)
		{
			// Unlike ChannelsCalculated, this checks only for null, not for disposal.
			if (sidePanel != null)
			{
				sidePanel.SetAcGainState(g1, g2);
			}
		}

		public void SetAcGainControlState(int g1, int g2)
		{
			if (acGainControl != null)
			{
				acGainControl.SetAcGainState(g1, g2);
			}
		}


		#endregion







		#region Работа с главными параметрами.

		public void ShowParams()
		{
			if (this.MeltelinParams == null)
			{
				return;
			}

			// The dialog edits a clone, so Cancel leaves the parameters untouched. On OK the
			// edited object replaces them and is saved.
			ConfigForm f = new ConfigForm(MeltelinParams.CloneXml());

			if (f.ShowDialog() == DialogResult.OK)
			{
				this.MeltelinParams = f.SelectedObject as MeltelinParams;

				this.MeltelinParams.Save();
			}
		}
		#endregion


		#region STI

		public void STIAction(bool on, string name)
		{
			MeltelinAsmItemParam p = this.MeltelinParams.AsmItemParams.GetItem(name) as MeltelinAsmItemParam;
			if (p != null)
			{
				// Exactly one of STI_ON and STI_OFF is set, and the change takes effect through
				// the resent assembly string.
				if (on)
				{
					p.STI_ON = true;
					p.STI_OFF = false;
				}
				else
				{
					p.STI_ON = false;
					p.STI_OFF = true;
				}
				SendAsmToVulcan();
				return;
			}
		}

		#endregion



		#region Изменения времени модуля
		/// <summary>
		/// Same sum as in UpdateAsmConfig, with MeltelinParams.Cycle as the floor. Times of 40 and
		/// 60 with a floor of 200 give 200, and times of 150 and 80 give 230. Without an assembly
		/// the floor alone is returned.
		/// </summary>
		private int CalculateCycleOnDl()
		{
			Brideno.Registration.Asm a = CurrentAsm(this.Planshet);
			if (a == null)
			{
				return this.MeltelinParams.Cycle;
			}

			int cycle = 0;
			foreach (Registration.PltAsmEntry pae in a.Selected.Where(i => (object)i is PltAsmEntry).Cast<PltAsmEntry>())
			{
				MeltelinAsmItemParam ap = this.MeltelinParams.AsmItemParams.GetItem(pae.Planshet.Name) as MeltelinAsmItemParam;
				if (ap.HiSpeedMode)
				{
					cycle += ap.TimeHiSpeed;
				}
				else
				{
					cycle += ap.Time;
				}
			}

			if (cycle < this.MeltelinParams.Cycle)
			{
				return this.MeltelinParams.Cycle;
			}

			return cycle;
		}

		/// <summary>
		/// Изменить точность выполнения модулей
		/// </summary>
		public void ChangeItemSpeed(bool hiSpeed, string name)
		{
			MeltelinAsmItemParam p = this.MeltelinParams.AsmItemParams.GetItem(name) as MeltelinAsmItemParam;
			// Saves the parameters, resends the assembly, then recomputes and sends the cycle.
			// DeviceCicle changes in memory only, because PriborConfig is not saved here.
			p.HiSpeedMode = hiSpeed;
			this.MeltelinParams.Save();
			SendAsmToVulcan();
			int cicle = CalculateCycleOnDl();
			this.PriborConfig.DeviceCicle = cicle;
			SendCycle(cicle);
		}

		/// <summary>
		/// Sets a module's request code, answer size in bytes and poll times (normal and high
		/// speed) and saves the parameters; an unknown name changes nothing.
		/// </summary>
		public void ChangeItemParams(string name, int byteCount, int time, int timeHiSpeed, int requestCode)
		{
			MeltelinAsmItemParam p = this.MeltelinParams.AsmItemParams.GetItem(name) as MeltelinAsmItemParam;
			if (p == null)
				return;
			p.ByteCount = byteCount;
			p.Time = time;
			p.TimeHiSpeed = timeHiSpeed;
			p.RequestCode = requestCode;
			this.MeltelinParams.Save();
		}

		/// <summary>
		/// Rebuilds the assembly planshet from its modules and applies it again, as after a new
		/// assembly is chosen.
		/// </summary>
		public void RebuildAsm()
		{
			Registration.Asm asm = CurrentAsm(this.Planshet);
			if (asm == null)
				return;
			asm.UpDatePlanshets(true);
			SendNewPlanshet(asm.CreatePlanshet(this.Planshet));
			// The planshet from WcfDataProvider is used when it is present, otherwise the current
			// one is kept.
			this.Planshet = WcfDataProvider.Plt ?? this.Planshet;
			this.PriborConfig = null;
			AfterSetAsm(this.Planshet, this.PriborConfig, asm);
		}
		#endregion




		#region Работа с заслонкой

		internal void OpenCloseAction(MeltelinOpenCloseAction action, string name)
		{
			// Unknown names are ignored. Cancel stops the motor, and ChannelsCalculated clears the
			// pending flag once the device reports the target state.
			MeltelinAsmItemParam p = this.MeltelinParams.AsmItemParams.GetItem(name) as MeltelinAsmItemParam;

			if (p != null)
			{
				switch (action)
				{
					case MeltelinOpenCloseAction.Open:
						p.Open();
						break;
					case MeltelinOpenCloseAction.Close:
						p.Close();
						break;
					case MeltelinOpenCloseAction.Cancel:
						p.StopMotor();
						break;
					default:
						break;
				}

				SendAsmToVulcan();
				return;
			}
		}


		#endregion
	}
}
