/*
 * Controls a measuring device through the driver object held in v3. Connect picks the driver
 * class, loads the A and B driver files, and pushes gains, thresholds and the relay word. It then
 * starts Exchange, a background loop that polls channel data, voltage, current and relay state and
 * forwards each frame as RegData. Commands from the UI or from scripts go through PerformComand,
 * which keeps CurrentGain/CurrentPorog, the per-driver saved settings and the hardware in step.
 * The oscilloscope mode, the gain auto-setting and driver reloads raise SuspendExchange so the
 * polling loop leaves the hardware alone while drivers are swapped. They then reload the working
 * driver and resend every gain and threshold. Close zeroes the supply, clears the relay and drops
 * v3.
 */
using Brideno.Standard.Properties;
using Brideno.Registrators;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Brideno
{
	/// <summary>
	/// Registrator built around a single Vulkan3Base instance. Most state here (current gains,
	/// thresholds, drivers, relay word, last supply settings) mirrors what was last sent to the
	/// device, so it can be resent after any driver reload.
	/// </summary>
	public class VulcanRegistrator : VulcanRegistratorBase
	{
		/// <summary>
		/// Строки защиты прошивок Вулкана, заданные при запуске программы (Reg3AppHelper.DoStartActions).
		/// </summary>
		public static string[] Protection { get; private set; }

		/// <summary>
		/// Each call replaces the whole array, keeping p1, p2 and p3 at indices 0, 1 and 2.
		/// </summary>
		public static void SetProtection(string p1, string p2, string p3)
		{
			Protection = new[] { p1, p2, p3 };
		}

		/// <summary>
		/// The hardware driver object. It is null before Connect, after a failed Connect and after
		/// Close, so members such as GetSN, MaxVoltage and GetPowerBoardVersion fall back to
		/// defaults when it is null.
		/// </summary>
		private Vulkan3Base v3;
		public bool NeenToGetDataB = false;
		public DepthSource DepthSource;
		/// <summary>
		/// Passed to LoadDriver and SetParam whenever the working driver is restored after
		/// oscilloscope mode, auto-gain or a reload.
		/// </summary>
		public short CurrentParamB = 0;
		/// <summary>
		/// Taken from the config at Connect and sent as the first Rele command; GetRecordInfo
		/// reports it in hex.
		/// </summary>
		public int CurrentRele = 0;
		/// <summary>
		/// CurrentU and CurrentI are overwritten by Exchange with the last polled supply readings
		/// on every frame.
		/// </summary>
		public int CurrentU = 0;
		public int CurrentI = 0;
		public int CurrentRevers = 0;
		/// <summary>
		/// True from OSC until OnOSCClose finishes. AutoGain refuses to start while it is set, and
		/// Exchange copies it into each frame's IsOscData.
		/// </summary>
		private bool OSCOn;
		// The oscillogram of the last received frame (channel B), which the gain auto-setting watches.
		private ushort[] xp => LastReceivedDataFrame?.DataB;
		/// <summary>
		/// Set by the CancelWait command and cleared at the start of WaitKB and WaitUI. It is read
		/// with Volatile.Read so that a set from another thread is seen by the waiting loop.
		/// </summary>
		private bool CancelWait;
		/// <summary>
		/// CurrentDriverA and CurrentDriverB hold full paths of the working drivers. CurrentDriverB
		/// also keys the saved gain/threshold state.
		/// </summary>
		public string CurrentDriverA = "";
		public string CurrentDriverB = "";

		/// <summary>
		/// Sorts v3a*.bit files in the driver folder newest first by last write time. When
		/// V6DepthSensorType is nonzero it picks among names containing "china" (case-insensitive),
		/// and when it is zero among the rest. Example: with v3a_1.bit and v3a_china.bit present
		/// and type 0, the result is "v3a_1.bit". If nothing matches, FirstOrDefault gives null and
		/// Path.GetFileName returns null.
		/// </summary>
		public static string GetV3ADriver()
		{
			List<string> affList = Directory.GetFiles(RegPaths.DrvPath, "v3a*.bit").OrderByDescending(f => new FileInfo(f).LastWriteTime).ToList();
			var files = affList.Where(f => Path.GetFileNameWithoutExtension(f).ToLower().Contains("china"));
			var affFiles = affList.Where(f => !Path.GetFileNameWithoutExtension(f).ToLower().Contains("china"));

			if (Reg3Config.Instance.V6DepthSensorType == 0)
			{
				return Path.GetFileName(affFiles.FirstOrDefault());
			}
			else
			{
				return Path.GetFileName(files.FirstOrDefault());
			}
		}

		#region Реле
		/// <summary>
		/// Formats the relay word of the last frame as 8 hex digits grouped in byte pairs.
		/// Inserting at 6, 4 and 2 works from the right, so earlier insert positions stay valid.
		/// Example: Rele 0x1A2B gives "00001A2B", then "00 00 1A 2B". Before any frame arrives it
		/// returns an empty string.
		/// </summary>
		public override string CurrentGetReleStr
		{
			get
			{
				if (LastReceivedDataFrame != null)
				{
					string s = String.Format("{0:X8}", LastReceivedDataFrame.Rele);

					for (int i = 6; i > 0; i -= 2)
					{
						s = s.Insert(i, " ");
					}
					return s;
				}
				return "";
			}
		}

		#endregion

		/// <summary>
		/// Returns an empty string when no device object exists.
		/// </summary>
		public virtual string GetPowerBoardVersion()
		{
			if (v3 != null)
			{
				return v3.GetPowerBoardVersion();
			}
			return "";
		}

		/// <summary>
		/// Reads 22 bytes through vendor request 0xA2 into a fresh buffer. v3 must be a V3x64; for
		/// any other type the as-cast gives null and the call throws.
		/// </summary>
		public byte[] ReadSN()
		{
			byte[] SnArr = new byte[22];
			(v3 as V3x64).vendor_request(0xa2, 0, 0, 22, SnArr, V3x64.TransferDirection.DIR_FROM_DEVICE, "ReadSN");

			return SnArr;
		}

		/// <summary>
		/// Copies the live values into the config arrays from index 0 and saves the config. The
		/// config arrays must be at least as long as the live ones, or CopyTo throws.
		/// </summary>
		public void SaveCurrentGainPorog()
		{
			CurrentPorog.CopyTo(CurrentConfig.Porogs, 0);
			CurrentGain.CopyTo(CurrentConfig.Gains, 0);
			CurrentConfig.Save();
		}

		/// <summary>
		/// Writes the live gains and thresholds to an XML file next to the drivers, named after the
		/// B driver. Example: CurrentDriverB "...\abc.bit" gives "abc.bit.xml" in DrvPath. The
		/// state object holds the live arrays themselves, not copies.
		/// </summary>
		public void SaveCurrentGainPorogDrv()
		{
			GainPorogState pState = new GainPorogState();
			pState.Gains = CurrentGain;
			pState.Porogs = CurrentPorog;
			string fileName = Path.Combine(RegPaths.DrvPath, Path.GetFileNameWithoutExtension(CurrentDriverB) + ".bit.xml");
			pState.SaveAsXml(fileName);
		}

		public override string RegistratorName
		{
			get { return "Vulcan".Loc("Вулкан", "VEBER"); }
		}

		/// <summary>
		/// After the base stores the new pulse count, the centimetres per encoder pulse are
		/// recomputed as 100 / SkIn1M and pushed to the device; SkIn1M 500 gives 0.2 cm. When
		/// saveDepth is set, the depth read before the change is applied again, so the shown depth
		/// does not jump. SkIn1M must be nonzero, because decimal division by zero throws.
		/// </summary>
		public override void SetSkIn1M(decimal sk, bool saveDepth)
		{
			base.SetSkIn1M(sk, saveDepth);

			if (v3 != null)
			{
				int prevDepth = v3.CurrentDepth.CM;
				v3.CurrentDepth.cm_in_sk = (float)(100.0M / SkIn1M);
				v3.SetDepthStruct(v3.CurrentDepth);
				if (saveDepth)
				{
					v3.SetNewDepth(prevDepth, true);
				}
			}
		}

		/// <summary>
		/// A null array or a length mismatch counts as unequal. So a null snapshot always reads as
		/// a changed frame in AutoGain's polling.
		/// </summary>
		private bool ArrEquals(ushort[] ar1, ushort[] ar2)
		{
			if (ar1 == null || ar2 == null || ar1.Length != ar2.Length)
			{
				return false;
			}
			for (int i = 0; i < ar2.Length; i++)
			{
				if (ar1[i] != ar2[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Takes a snapshot copy, so later comparisons see the old samples even if a newer frame
		/// arrives.
		/// </summary>
		private ushort[] CloneArr(ushort[] data)
		{
			if (data == null)
			{
				return null;
			}

			ushort[] arr = new ushort[data.Length];
			data.CopyTo(arr, 0);
			return arr;
		}

		/// <summary>
		/// Raises one gain from 0.1 in 0.01 steps under the oscilloscope driver until the channel B
		/// peak reaches the target level, then sets the chosen threshold. On any error, gain and
		/// threshold are restored and the exception rethrown. The finally block always reloads the
		/// working driver if the oscilloscope driver was loaded. Returns at once when auto-gain is
		/// disabled in the config.
		/// </summary>
		public async Task AutoGain()
		{
			if (!CurrentConfig.AutoGainEnabled)
			{
				return;
			}

			bool oscDrvLoaded = false;
			bool pr = Progress.Show("Автонастройка усиления");
			// gainNum is 1-based. porogNum comes from a threshold name such as "2+" (giving 3),
			// and a '+' in that name picks the positive peak instead of the negative one.
			int gainNum = CurrentConfig.AutoGainGainNum;
			int porogNum = GetPorogNum(CurrentConfig.AutoGainPorogNum);
			bool positiveSig = CurrentConfig.AutoGainPorogNum.Contains('+');
			decimal gl = CurrentConfig.AutoGainGainLevel;
			// Saved before anything changes, so the catch block can put both values back.
			float prevGain = CurrentGain[gainNum - 1];
			float prevPorog = CurrentPorog[porogNum - 1];
			try
			{
				if (this.OSCOn)
				{
					throw new Exception("Необходимо выйти из режима осциллографа");
				}
				// Writing 0.1 into CurrentGain makes the resend loop below start this channel from
				// 0.1 along with the unchanged others.
				float gain = CurrentGain[gainNum - 1] = 0.1f;
				// Target peak in ADC counts on an 8192 scale: a gain level of 2.5 gives (int)(8192
				// * 2.5 / 5) = 4096.
				int maxAcp = (int)(8192 * gl / 5M);
				// The polling loop is paused and given 200 ms to settle before the driver is
				// replaced.
				SuspendExchange = true;
				Thread.Sleep(200);
				// Spectrum mode is switched to Acoustic for the oscilloscope driver; the finally
				// block restores the configured mode.
				if (CurrentConfig.V3Mode == VulkanMode.Spectrum)
				{
					v3.SetVgMode(VulkanMode.Acoustic);
				}
				await v3.LoadDriver(RegPaths.DrvPath + "v3a.bit", RegPaths.DrvPath + "osc0.bit", 0);
				// Tells the finally block that the working driver must be reloaded.
				oscDrvLoaded = true;

				for (int i = 1; i <= CurrentGain.Length; i++)
				{
					PerformComand(new RegCommand(RegCommandType.Gain, i, (decimal)CurrentGain[i - 1]));
				}

				for (int i = 1; i <= CurrentPorog.Length; i++)
				{
					PerformComand(new RegCommand(RegCommandType.Porog, i, (decimal)CurrentPorog[i - 1]));
				}

				// The watched threshold is zeroed while the gain is tuned.
				Registrator.SendRegComand(new RegCommand(RegCommandType.Porog, porogNum, 0));

				// Polling resumes and a second passes, so frames from the new driver arrive before
				// the first snapshot.
				this.SuspendExchange = false;
				Thread.Sleep(1000);
				RegistratorUIHelper.DoEvents();

				ushort[] prevArr = this.CloneArr(xp);

				Thread.Sleep(1000);

				Progress.SetCaption("Настройка усиления");

				// count tallies polls that saw no new frame. It is never reset, so 21 such polls
				// over the whole loop end with the "no signal" error.
				int count = 0;
				while (true)
				{
					Thread.Sleep(50);
					if (count > 20)
					{
						throw new Exception("Нет сигнала");
					}
					if (!ArrEquals(prevArr, xp) && xp != null)
					{
						prevArr = this.CloneArr(xp);
						Progress.SetValue((decimal)gain, 10);
						if (Progress.Canceling)
						{
							throw new Exception("Действие отменено");
						}
						// Casting to short makes samples above 32767 negative, for example 0xFFF0
						// becomes -16, so Min finds negative peaks.
						short[] sArr = xp.Select(d => (short)d).ToArray<short>();

						// Positive mode takes the largest sample; negative mode takes the
						// magnitude of the smallest, so -4100 gives 4100.
						int ampl = positiveSig ? sArr.Max(d => d) : Math.Abs(sArr.Min(d => d));

						if (ampl >= maxAcp)
						{
							break;
						}
						gain += 0.01f;
						// Starting at 0.1, the 10 cap allows at most about 990 steps before giving
						// up.
						if (gain >= 10)
						{
							throw new Exception("Недостаточный уровень сигнала, либо нет сигнала от прибора");
						}
						// Rounded to two decimals because repeated 0.01f additions drift in float.
						Registrator.SendRegComand(new RegCommand(RegCommandType.Gain, gainNum, Math.Round((decimal)gain, 2)));
						RegistratorUIHelper.DoEvents();
					}
					else
					{
						count++;
					}
				}
				// Reached only on break, so the configured threshold level is applied only after
				// the target peak was hit.
				Registrator.SendRegComand(new RegCommand(RegCommandType.Porog, porogNum, CurrentConfig.AutoGainPorogLevel));
			}
			catch
			{
				//восстанавлевливаем усиление и порог при ошибке
				Registrator.SendRegComand(new RegCommand(RegCommandType.Porog, porogNum, (decimal)prevPorog));
				Registrator.SendRegComand(new RegCommand(RegCommandType.Gain, gainNum, (decimal)prevGain));
				throw;
			}
			finally
			{
				// Here the gains and thresholds go straight to v3 rather than through
				// PerformComand, so the saved per-driver settings are not rewritten.
				v3.SetVgMode(CurrentConfig.V3Mode);
				if (oscDrvLoaded)
				{
					SuspendExchange = true;
					Thread.Sleep(1000);
					await v3.LoadDriver(CurrentDriverA, CurrentDriverB, CurrentParamB);
					v3.SetParam((ushort)CurrentParamB);
					for (int i = 1; i <= CurrentGain.Length; i++)
					{
						v3.SetGain(i, CurrentGain[i - 1]);
					}

					for (int i = 1; i <= CurrentPorog.Length; i++)
					{
						v3.SetPorog(i, CurrentPorog[i - 1]);
					}
					SuspendExchange = false;
				}
				// Only the caller that opened the progress window (Show returned true) closes it.
				if (pr)
				{
					Progress.Close();
				}
			}

		}
		public override void STI()
		{
			RegistratorUIHelper.STI();
		}

		/// <summary>
		/// Checks run in this order and the first matching type wins. A v3 that matches none of
		/// them, including null, falls back to the base name.
		/// </summary>
		public override string GetTypeName()
		{
			if (v3 is Vulkan4)
			{
				return "V4";
			}
			else if (v3 is V3x64)
			{
				return "V3";
			}
			else if (v3 is Vulkan3)
			{
				return "V3_OLD_DRV";
			}
			return base.GetTypeName();
		}
		public override string GetSN()
		{
			if (v3 != null)
			{
				return v3.V3_SN.ToString();
			}
			return "";
		}



		/// <summary>
		/// Builds the record header. POW_VER appears only while a device object exists. Gains
		/// become GAIN_1 upwards, and thresholds are named by GetPorogName, so six thresholds give
		/// PRG_1+ through PRG_3-. RELE is uppercase hex, so 26 becomes "1A".
		/// </summary>
		public override LasInfoCollection GetRecordInfo()
		{
			LasInfoCollection res = new LasInfoCollection();

			res.Add(new LasInfo("R_TYPE", string.Empty, "VULCAN", "Registrator type".Loc("Тип регистратора")));

			if (v3 != null)
			{
				res.Add(new LasInfo("POW_VER", string.Empty, "0x" + v3.VER.ToString("X2"), "Power supply version".Loc("Версия платы питания")));
			}

			for (int i = 0; i < CurrentGain.Length; i++)
			{
				res.Add(new LasInfo("GAIN_" + (i + 1).ToString(), string.Empty, CurrentGain[i].ToString(), "Gain".Loc("Усиление") + " №" + (i + 1).ToString()));
			}

			for (int i = 0; i < CurrentPorog.Length; i++)
			{
				res.Add(new LasInfo("PRG_" + GetPorogName(i + 1), string.Empty, CurrentPorog[i].ToString(), "Threshold  ".Loc("Порог ") + GetPorogName(i + 1)));
			}

			res.Add(new LasInfo("LAST_CMD", string.Empty, this.LastDeviceCommand, "Last command".Loc("Последняя команда")));
			res.Add(new LasInfo("RELE", string.Empty, Convert.ToString(this.CurrentRele, 16).ToUpper(), "Relay".Loc("Состояние реле")));
			res.Add(new LasInfo("DRV", string.Empty, GetDriverDescription(this.CurrentDriverB), "Driver".Loc("Драйвер")));
			res.Add(new LasInfo("SkIn1M", string.Empty, this.SkIn1M.ToString(), "SK in 1 M".Loc("Импульсов ШК на 1 метр")));
			res.Add(new LasInfo("REG_SN", string.Empty, this.GetSN().ToString(), "Vulcan Serial number".Loc("№ регистратора")));

			return res;
		}

		public decimal LastUSet { get; set; }

		public decimal LastISet { get; set; }

		/// <summary>
		/// Uses the device limit only while connected; otherwise 150 here and 500 for MaxI.
		/// </summary>
		public override int MaxVoltage
		{
			get
			{
				if (v3 != null && v3.Connected)
				{
					return v3.MaxVoltage;
				}
				return 150;
			}
		}
		public override int MaxI
		{
			get
			{
				if (v3 != null && v3.Connected)
				{
					return v3.MaxI;
				}
				return 500;
			}
		}
		public Vulkan3Base GetVulkan3Base()
		{
			return v3;
		}

		public int LastGetRele { get; set; }

		public IVoltageAutoControl VoltageAutoControl { get; set; }

		public override bool VoltageAutoControlWorking
		{
			get
			{
				// False when no controller is attached.
				return this.VoltageAutoControl != null && this.VoltageAutoControl.Working;
			}
		}

		/// <summary>
		/// Each get builds a new object, but the gain and threshold arrays in it are the live
		/// arrays, not copies.
		/// </summary>
		public override AdditionalRegistratorData AdditionalData
		{
			get
			{
				return
					new AdditionalRegistratorData
					{
						_CurrentGain = this.CurrentGain,
						_CurrentPorog = this.CurrentPorog,
						CurrentDriverA = this.CurrentDriverA,
						CurrentDriverB = this.CurrentDriverB,
						CurrentParamB = this.CurrentParamB,
						CurrentRele = this.CurrentRele,
						CurrentRevers = this.CurrentRevers,
						Type = RegistratorType.Vulcan3,
						Status = this.ReceiveStatus,
						U = this.CurrentU,
						I = this.CurrentI
					};
			}
		}

		/// <summary>
		/// The same 8192 scale AutoGain uses for its target peak.
		/// </summary>
		public override float MaxAcValue
		{
			get
			{
				return 8192;
			}
		}

		#region — Гейн —
		/// <summary>
		/// V3AcGainNumber is 1-based; 0 means no gain is bound and yields 0.
		/// </summary>
		public override decimal CurrentAcGain
		{
			get
			{
				if (this.CurrentConfig.V3AcGainNumber == 0)
				{
					return 0;
				}
				return (decimal)CurrentGain[this.CurrentConfig.V3AcGainNumber - 1];
			}
		}
		#endregion


		public override object GetGainControl()
		{
			return this.RegistratorUIHelper.GetGainControl();
		}

		public virtual bool UIEnabled
		{
			get
			{
				// Reports enabled when no device object exists.
				return this.v3 == null || this.v3.UI_Enabled;
			}
		}

		#region — Питание —
		public object GetVoltageControl()
		{
			return this.RegistratorUIHelper.GetVoltageControl();
		}

		public override void VoltageSet(object param)
		{
			this.RegistratorUIHelper.VoltageSet();
		}

		public void UpdateGainPorogOnTest()
		{
			this.RegistratorUIHelper.UpdateGainPorogOnTest();
		}
		#endregion

		public override void PriborTest(object param)
		{
			this.RegistratorUIHelper.PriborTest(param);
		}

		#region — Осциллографирование —
		public virtual int OSCMInMks
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Maps channel 1, 2 or 3 to threshold pair (1,2), (3,4) or (5,6) and resends both values
		/// of the pair unless a value is 0 or 5, pausing 200 ms after each. Other channels skip the
		/// thresholds. The time base is sent packed into both bytes: mks 4 gives 4 | (4 &lt;&lt; 8)
		/// = 0x0404. Returns whether any threshold was resent.
		/// </summary>
		public virtual bool SetOscMode(int ch, int mks)
		{
			bool portDone = false;
			int porogNum = 0;
			switch (ch)
			{
				case 1:
					porogNum = 1;
					break;
				case 2:
					porogNum = 3;
					break;
				case 3:
					porogNum = 5;
					break;
			}
			if (porogNum > 0)
			{
				if (ch > 0 && porogNum <= CurrentPorog.Length && ch <= CurrentGain.Length)
				{
					decimal porog1 = (decimal)CurrentPorog[porogNum - 1];
					decimal porog2 = (decimal)CurrentPorog[porogNum];
					decimal gain = (decimal)CurrentGain[ch - 1];

					if (porog1 != 0 && porog1 != 5)
					{
						this.PerformComand(new RegCommand(RegCommandType.Porog, porogNum, porog1));
						portDone = true;
						System.Threading.Thread.Sleep(200);
					}
					if (porog2 != 0 && porog2 != 5)
					{
						this.PerformComand(new RegCommand(RegCommandType.Porog, porogNum + 1, porog2));
						portDone = true;
						System.Threading.Thread.Sleep(200);
					}
				}
			}
			Registrator.SendParam(mks | (mks << 8), 0xA6, mks);
			return portDone;
		}

		/// <summary>
		/// Undoes OSC by restoring the configured mode, the working drivers, CurrentParamB and
		/// every gain and threshold. Exchange and OSCOn are released only after the reload
		/// completes without an exception.
		/// </summary>
		public virtual async Task OnOSCClose(object sender, EventArgs e)
		{
			this.OnTextMessage(ComLoc.OSCDriverRusuming);
			this.SuspendExchange = true;
			Thread.Sleep(200);

			string drvInfo = ComLoc.OSCDriverRusuming + " (" + Path.GetFileName(CurrentDriverB) + ")";

			bool pr = Progress.ShowActive(drvInfo);
			try
			{
				v3.SetVgMode(CurrentConfig.V3Mode);
				await v3.LoadDriver(this.CurrentDriverA, CurrentDriverB, CurrentParamB);
				v3.SetParam((ushort)CurrentParamB);
				for (int i = 1; i <= CurrentGain.Length; i++)
				{
					v3.SetGain(i, CurrentGain[i - 1]);
				}

				for (int i = 1; i <= CurrentPorog.Length; i++)
				{
					v3.SetPorog(i, CurrentPorog[i - 1]);
				}
			}
			finally
			{
				if (pr)
				{
					Progress.Close();
				}
			}
			this.SuspendExchange = false;
			this.OSCOn = false;
		}

		/// <summary>
		/// Closes open windows and returns if not connected. OSCOn is set before the oscilloscope
		/// driver loads, so Exchange tags frames and AutoGain is blocked. Gains and thresholds are
		/// resent through PerformComand, so they also reach the saved per-driver state. The UI
		/// helper gets control only after polling resumes.
		/// </summary>
		public override async Task OSC(object param)
		{
			await base.OSC(param);

			CloseAllWindows();
			if (!this.Connected)
			{
				return;
			}
			this.OnTextMessage(ComLoc.OSCDriverLoading);
			this.SuspendExchange = true;
			System.Threading.Thread.Sleep(200);

			this.OSCOn = true;
			bool pr = Progress.ShowActive(ComLoc.OSCDriverLoading);
			try
			{
				if (CurrentConfig.V3Mode == VulkanMode.Spectrum)
				{
					v3.SetVgMode(VulkanMode.Acoustic);
				}

				await this.v3.LoadDriver(RegPaths.DrvPath + "v3a.bit", RegPaths.DrvPath + "osc0.bit", 0);

				for (int i = 1; i <= this.CurrentGain.Length; i++)
				{
					PerformComand(new RegCommand(RegCommandType.Gain, i, (decimal)this.CurrentGain[i - 1]));
				}
				for (int i = 1; i <= this.CurrentPorog.Length; i++)
				{
					PerformComand(new RegCommand(RegCommandType.Porog, i, (decimal)this.CurrentPorog[i - 1]));
				}
			}
			finally
			{
				if (pr)
				{
					Progress.Close();
				}
			}
			this.SuspendExchange = false;
			RegistratorUIHelper.OSC(param);
		}

		public static void M1(object o1, object o2, object o3)
		{
		}
		#endregion

		/// <summary>
		/// Selection order is Linux runtime first, then V3x64 if present, then Vulkan4 if present,
		/// and otherwise Vulkan3. Each is created with ImmMode.Off and 100 / SkIn1M centimetres per
		/// pulse.
		/// </summary>
		protected virtual Vulkan3Base GetVulkan3Base(VulkanMode mode)
		{
			if (RegPaths.IsLinuxRuntime)
			{
				return new Vulkan4_Linux(ImmMode.Off, mode, (float)(100.0M / SkIn1M));
			}

			if (V3x64.V3DevicePresent())
			{
				return new V3x64(ImmMode.Off, mode, (float)(100.0M / SkIn1M));
			}

			if (Vulkan4.V3DevicePresent())
			{
				return new Vulkan4(ImmMode.Off, mode, (float)(100.0M / SkIn1M));
			}

			return new Vulkan3(ImmMode.Off, mode, (float)(100.0M / SkIn1M));


		}

		/// <summary>
		/// Keeps the caller's SuspendExchange value and restores it in finally. It waits a second
		/// for polling to stop, applies the mode, and loads the current drivers. Saved state for
		/// CurrentDriverB then replaces the live arrays before every value is resent.
		/// </summary>
		public override async Task ReloadDriver()
		{
			bool old = this.SuspendExchange;
			try
			{
				this.SuspendExchange = true;
				await Task.Delay(1000);
				v3.SetVgMode(this.CurrentConfig.V3Mode);
				v3.CurrentMode = this.CurrentConfig.V3Mode;
				await v3.LoadDriver(this.CurrentDriverA, CurrentDriverB, CurrentParamB);

				if (this.UserDeviceSettings != null)
				{
					this.UserDeviceSettings.RestoreGainPorogsDrvState(CurrentDriverB);
					UserDeviceSettings.Gains.CopyTo(this.CurrentGain, 0);
					UserDeviceSettings.Porogs.CopyTo(this.CurrentPorog, 0);
				}

				for (int i = 1; i <= this.CurrentGain.Length; i++)
				{
					Registrator.SendRegComand(new RegCommand(RegCommandType.Gain, i, (decimal)this.CurrentGain[i - 1]), this);
				}

				for (int i = 1; i <= this.CurrentPorog.Length; i++)
				{
					Registrator.SendRegComand(new RegCommand(RegCommandType.Porog, i, (decimal)this.CurrentPorog[i - 1]), this);
				}
			}
			finally
			{
				this.SuspendExchange = old;
			}
		}

		/// <summary>
		/// Normalises the name to a .bit file: "abc.xml" or "dir\abc" becomes "abc.bit". v3
		/// resolves it to a full path before the reload.
		/// </summary>
		public virtual async Task ReloadDriver(string b_drv)
		{
			this.OnTextMessage("Перезагрузка драйвера: " + b_drv);
			string drvName = Path.GetFileNameWithoutExtension(b_drv) + ".bit";
			CurrentDriverB = v3.GetFullDrvPath(drvName);
			await ReloadDriver();
		}

		#region — Подключение —
		/// <summary>
		/// Connection order is: live arrays from config, driver object, driver paths, saved
		/// per-driver values, OpenV3, limit clamping, relay/gain/threshold commands, optional extra
		/// commands, depth reverse, then polling. Any exception closes and drops v3, is logged and
		/// shown as a message. It is not rethrown, so callers see failure only through Connected
		/// staying false.
		/// </summary>
		public override async Task Connect(PriborConfig config, object param)
		{
			bool pr = await Progress.ShowAsync("Подключение к Вулкану");
			try
			{
				await base.Connect(config, param);

				this.CurrentConfig = config;
				// An empty driver name aborts before any hardware is touched.
				if (config.V3DriverB.Trim().Length == 0)
				{
					throw new Exception("Не указан драйвер Вулкана");
				}

				PriborName = Path.GetFileNameWithoutExtension(config.Name);

				#region Усиления и пороги
				// New arrays sized from the config, so a different device config can change their
				// lengths.
				this.CurrentPorog = new float[config.Porogs.Length];
				this.CurrentGain = new float[config.Gains.Length];
				config.Porogs.CopyTo(this.CurrentPorog, 0);
				config.Gains.CopyTo(this.CurrentGain, 0);
				#endregion
				this.v3 = this.GetVulkan3Base(config.V3Mode);
				this.v3.TextMessage += new EventHandler<TextMessageEventArgs>(this.V3_TextMessage);

				string drvA = Path.Combine(RegPaths.DrvPath, VulcanRegistrator.GetV3ADriver());
				string drvB = this.v3.GetFullDrvPath(config.V3DriverB);

				this.v3.LoadVEND_AX = config.LoadVEND_AX;
				this.v3.VEND_AX_File = config.VEND_AX_File;
				this.v3.CurrentDepth.CmBetweenMm = CmBetweenMM;

				// Values restored for this driver overwrite the config copy. A threshold whose
				// config or saved-state value is 5 or 0.25, or a gain whose value is 0, is then
				// forced into both the live and the saved arrays. Saved-state arrays must be at
				// least as long as the config's.
				if (this.UserDeviceSettings != null)
				{
					UserDeviceSettings.RestoreGainPorogsDrvState(config.V3DriverB);
					UserDeviceSettings.Porogs.CopyTo(CurrentPorog, 0);
					UserDeviceSettings.Gains.CopyTo(CurrentGain, 0);

					this.v3.SetDepthStruct(this.v3.CurrentDepth);
					GainPorogState state = UserDeviceSettings.LoadStatesFromXml(config.V3DriverB);
					for (int i = 0; i < config.Porogs.Length; i++)
					{
						float porog = config.Porogs[i];
						if (state != null)
						{
							porog = state.Porogs[i];
						}
						if (porog == 5 || porog == 0.25f)
						{
							UserDeviceSettings.Porogs[i] = CurrentPorog[i] = porog;
						}
					}
					for (int i = 0; i < config.Gains.Length; i++)
					{
						float gain = config.Gains[i];
						if (state != null)
						{
							gain = state.Gains[i];
						}
						if (gain == 0)
						{
							UserDeviceSettings.Gains[i] = CurrentGain[i] = gain;
						}
					}
				}

				this.CurrentDriverB = drvB;
				this.CurrentDriverA = drvA;

				this.CurrentParamB = config.V3StartParam;
				this.CurrentRele = config.Rele;
				OnTextMessage("Connecting to Vulcan".Loc("Подключение к Вулкану", "VEBER- ə qoşulma") + ": " + config.Name);

				// The training subclass shows a warning before opening the device.
				if (this is VulcanTrainRegistrator)
				{
					string warning = "Training mode enabled".Loc("Включен режим 'Тренажер Вулкана'. Для работы с Вулканом измените тип регистратора в настройках программы.");
					await GlobalUI.UI.ShowWarningMessageBoxAsync(warning, RegPaths.Reg3VerTitle);
				}

				// Each warning gathered while opening is shown in turn.
				await v3.OpenV3(CurrentDriverA, CurrentDriverB, CurrentParamB, CurrentPorog, CurrentGain, CurrentRele);
				foreach (string msg in v3.WarningMessages)
				{
					await GlobalUI.UI.ShowErrorMessageBoxAsync(msg, "Vulcan");
				}

				// With VEND_AX loading requested and the fallback driver class in use, the user is
				// told the USB driver needs updating. The exception then takes the catch path,
				// which closes v3.
				if (config.LoadVEND_AX && v3 is Vulkan3)
				{
					string error = "Для работы с данным прибором необходимо обновить USB драйвер Вулкана.\r\nДрайвер можно загрузить по адресу: 'http://device-vendor.example'";
					await GlobalUI.UI.ShowErrorMessageBoxAsync(error, "Вулкан");
					throw new Exception("Необходимо обновить USB драйвер Вулкана");
				}

				// Stored supply settings are clamped to this device's limits.
				if (this.UserDeviceSettings != null)
				{
					if (this.UserDeviceSettings.VulkanU > v3.MaxVoltage)
					{
						this.UserDeviceSettings.VulkanU = v3.MaxVoltage;
					}
					if (this.UserDeviceSettings.VulkanI > v3.MaxI)
					{
						this.UserDeviceSettings.VulkanI = v3.MaxI;
					}
				}

				// Set before the commands below, because PerformComand returns early while not
				// connected.
				this._Connected = true;
				await this.PerformComandAsync(new RegCommand(RegCommandType.Rele, CurrentRele));
				for (int i = 1; i <= this.CurrentGain.Length; i++)
				{
					this.PerformComand(new RegCommand(RegCommandType.Gain, i, (decimal)this.CurrentGain[i - 1]));
				}

				for (int i = 1; i <= this.CurrentPorog.Length; i++)
				{
					this.PerformComand(new RegCommand(RegCommandType.Porog, i, (decimal)this.CurrentPorog[i - 1]));
				}
				// The extra driver is loaded through the same "LoadPrm name" string command as in
				// OnStartRegistration.
				if (config.LoadAddDriverAfterMain)
				{
					this.PerformComand(new RegCommand("LoadPrm " + config.V3AddDriver));
				}
				if (config.VulcanCommandAfterDriverLoad != null && config.VulcanCommandAfterDriverLoad.Trim().Length > 0)
				{
					this.PerformComand(new RegCommand(config.VulcanCommandAfterDriverLoad));
				}
				//Реверс
				if (this.DepthReverse)
				{
					v3.SetDepthReverse(1);
				}

				this.OnTextMessage("Vulcan Connected".Loc("Вулкан подключен", "VEBER qoşulub"));
				// Polling starts only after the whole setup succeeded.
				this.StartExchange();
			}
			catch (Exception exp)
			{
				if (v3 != null)
				{
					v3.CloseV3();
				}
				v3 = null;
				Logger.LogError(exp, "Не удалось подключиться к Вулкану-3");
				string msg = "Can not connect to Vulcan-3".Loc("Не удалось подключиться к Вулкану-3", "Veberə qoşulma mümkün olmadı") + "\r\n" + exp.Message;
				OnTextMessage(msg, Brideno.NotifyIconType.Error);
				return;
			}
			finally
			{
				if (pr)
				{
					await Progress.CloseAsync();
				}
			}
		}

		private void V3_TextMessage(object sender, TextMessageEventArgs e)
		{
			OnTextMessage(e.Message, e.Icon);
		}
		#endregion

		/// <summary>
		/// Only frames carrying new data are fed to the voltage auto-control, and only while it is
		/// working. It receives the last set voltage, and a UI command is issued when it reports a
		/// change.
		/// </summary>
		protected override void OnDataReceive(RegData data, int framesLost)
		{
			base.OnDataReceive(data, framesLost);

			IVoltageAutoControl avc = this.VoltageAutoControl;
			if (avc != null && data.HasNewData && avc.Working)
			{
				avc.SetData(this.LastUSet, data, this.CurrentConfig);
				if (avc.NeedToSet)
				{
					PerformComand(new RegCommand(RegCommandType.UI, avc.NewU, avc.NewI));
				}
			}
		}

		#region ДТМ-ные команды
		public byte[] SendDepthCmdBuffer {get;set;}

		/// <summary>
		/// Sends the stored buffer with the same request, value and index as the CmdPrm command.
		/// Nothing is sent while the buffer is null.
		/// </summary>
		private void SendDepthCmd()
		{
			if (this.SendDepthCmdBuffer != null)
			{
				Send_CommandB(198, 2, 0, SendDepthCmdBuffer);
			}
		}

		/// <summary>
		/// Minimum depth change in cm between depth commands. The check "&gt; step - 1" on integers
		/// means at least step, so the default 2 sends once depth has moved 2 cm.
		/// </summary>
		public int SendDepthStep { get; set; } = 2;

		public bool DoSendDepthCmd { get; set; }
		#endregion

		#region — Обмен с Вулканом —
		/// <summary>
		/// Runs on the worker thread at highest priority. It sleeps DataReceiveInterval per pass,
		/// checks cancellation before and after the hardware reads, and skips all device access
		/// while SuspendExchange is set. Any exception ends the loop with an error message and is
		/// not rethrown.
		/// </summary>
		public override void Exchange(object param)
		{
			try
			{
				bool has_new_data = false;
				Int16 LastU = 0;
				Int16 LastI = 0;
				DateTime lastParamsReceiveTime = DateTime.Now;

				int cur_rele = 0;
				int counter_1 = 0;

				System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Highest;


				int LastDC = 0;
				while (true)
				{
					System.Threading.Thread.Sleep(DataReceiveInterval);
					if (this.CancellationPending)
					{
						SetCancelationStatus();
						return;
					}
					#region Обмен
					if (!SuspendExchange)
					{
						ushort[] dataA = new ushort[this.v3.NumChA];
						ushort[] dataB = new ushort[this.v3.NumChB];

						if (this.v3 != null)
						{
							this.v3.GetDataA(dataA);
							// Depth commands follow depth changes rather than time: LastDC records
							// the depth at the last send.
							if (this.DoSendDepthCmd)
							{
								int cm = this.v3.CurrentDepth.cm;
								if (Math.Abs(cm - LastDC) > SendDepthStep - 1)
								{
									SendDepthCmd();
									LastDC = cm;
								}
							}
							has_new_data = false;
							this.v3.GetDataB(dataB, ref has_new_data);
							if (this.v3 != null)
							{
								counter_1 = this.v3.GetVgCounter();
							}
						}

						if (this.CancellationPending)
						{
							SetCancelationStatus();
							return;
						}

						// Voltage, current and relay are read at most every 500 ms. Frames in
						// between carry the last values read.
						TimeSpan diff = (DateTime.Now - lastParamsReceiveTime);
						if (diff.TotalMilliseconds > 500)
						{
							v3.GetUI(ref LastU, ref LastI);
							lastParamsReceiveTime = DateTime.Now;

							this.v3.GetRele(ref cur_rele);
							LastGetRele = cur_rele;

							SendIU(LastU, LastI);
						}

						// Channel A elements 8 to 15 become the eight virtual depth channels, so
						// NumChA must be at least 16.
						ushort[] depthArr = new ushort[8];	//массив виртуальных дат-каналов ДТМ
						for (int i = 0; i < 8; i++)
						{
							depthArr[i] = dataA[i + 8];
						}

						RegData rd1 = new RegData(depthArr, dataB, v3.CurrentDepth);
						rd1.Time = DateTime.Now;
						rd1.HasNewData = has_new_data;
						rd1.Counter = counter_1;
						if (rd1.Counter != CurrentCouner)
						{
							ChangeCounter(rd1.Counter);
						}
						rd1.Counter = counter_1;
						rd1.Rele = cur_rele;
						rd1.U = (short)(CurrentU = LastU);
						rd1.I = (short)(CurrentI = LastI);
						rd1.IsOscData = this.OSCOn;

						SendData(rd1);
						// The first frame with a mark after CaptureMark reports CaptureMarkNow
						// with the frame depth in metres. That command then sets the depth in
						// centimetres.
						if (CaptureNextMark)
						{
							if (rd1.Mark.MMPresent)
							{
								CaptureNextMark = false;
								BGWoker.ReportProgress(0, new RegCommand(RegCommandType.CaptureMarkNow, (decimal)rd1.Depth_M));
							}
						}
					}
					#endregion
				}
			}
			catch (Exception ex)
			{
				this.OnTextMessage("Ошибка обмена данными с Вулканом" + ": " + ex.Message, Brideno.NotifyIconType.Error);
			}
		}

		/// <summary>
		/// Starts from the config values and overrides them with the saved state for the current B
		/// driver when one exists. Every gain and threshold is then sent as a command.
		/// </summary>
		public void SetDefaultGainPorogs()
		{
			float[] gains = new float[CurrentConfig.Gains.Length];
			CurrentConfig.Gains.CopyTo(gains, 0);
			float[] porogs = new float[CurrentConfig.Porogs.Length];
			CurrentConfig.Porogs.CopyTo(porogs, 0);
			GainPorogState state = this.UserDeviceSettings?.LoadStatesFromXml(this.CurrentDriverB);

			if (state != null)
			{
				state.Gains.CopyTo(gains, 0);
				state.Porogs.CopyTo(porogs, 0);
			}

			for (int i = 1; i <= gains.Length; i++)
			{
				Registrator.SendRegComand(new RegCommand(RegCommandType.Gain, i, (decimal)gains[i - 1]));
			}

			for (int i = 1; i <= porogs.Length; i++)
			{
				Registrator.SendRegComand(new RegCommand(RegCommandType.Porog, i, (decimal)porogs[i - 1]));
			}
		}

		public virtual int GetReverse()
		{
			return v3.CurrentDepth.Reverse;
		}

		public virtual void Send_CommandB(byte req, short val, short ind, byte[] buf)
		{
			this.v3.Send_CommandB(req, val, ind, buf);
		}

		public virtual void SetParam(ushort param)
		{
			this.v3.SetParam(param);
		}

		public virtual void SetPorog(int n, float val)
		{
			this.v3.SetPorog(n, val);
		}

		/// <summary>
		/// PrevDepth is cleared after the depth is set.
		/// </summary>
		public virtual void SetDepth(int depth, bool now, bool saveMMState)
		{
			this.v3.SetNewDepth(depth, now, saveMMState);
			this.PrevDepth = null;
		}

		public void SetDepth(int depth, bool now)
		{
			this.SetDepth(depth, now, false);
		}

		public virtual int GetDepthMode()
		{
			return v3.CurrentDepth.Mode;
		}

		/// <summary>
		/// The extra driver is loaded before the base starts the registration.
		/// </summary>
		public override void OnStartRegistration()
		{
			PriborConfig c = CurrentConfig;
			if (c.LoadAddDriver)
			{
				PerformComand(new RegCommand("LoadPrm " + c.V3AddDriver));
			}
			base.OnStartRegistration();
		}
		#endregion

		public override PriborCommand[] GetCommands()
		{
			return CurrentConfig.VulcanCommands.ToArray();
		}



		/// <summary>
		/// With a PSU controller attached, values are applied only when its frequency matches the
		/// mode: Gekat needs 0 and Aktor needs above 50; otherwise the call does nothing. Without
		/// one, the shared controller is used, or a new one is created from V3ExtPowerMode (0 picks
		/// the 485 class). Only a controller created here is closed afterwards. Errors become
		/// messages, not exceptions.
		/// </summary>
		protected void SetExternPower(int u, int i, AktorGekatMode mode)
		{
			OnTextMessage("Установка внешнего питания (" + mode.ToString() + ") U = " + u.ToString() + "; i = " + i.ToString());

			if (PSUController != null)
			{
				if (mode == AktorGekatMode.Gekat && PSUController.Freq == 0)
				{
					PSUController.SetUI(u, i);
				}

				if (mode == AktorGekatMode.Aktor && PSUController.Freq > 50)
				{
					PSUController.SetUI(u, i);
				}
			}
			else
			{
				bool lockOpened = false;
				AktorGekatControlerBase contr = AktorGekatControlerBase.CurrentController;
				try
				{
					if (contr == null)
					{
						lockOpened = true;
						contr = Reg3Config.Instance.V3ExtPowerMode == 0 ? new AktorGekatControler485() : new AktorGekatControler485Kairos();
						contr.CurMode = mode;
						contr.ConnectAsync().GetAwaiter().GetResult();
					}
					contr.CurMode = mode;
					contr.SetUI(u, i);
					OnTextMessage("Внешнее питание установлено (" + mode.ToString() + ") U = " + u.ToString() + "; i = " + i.ToString());
				}
				catch (Exception exp)
				{
					OnTextMessage("Не удалось установить внешнее питание:\r\n" + exp.Message);
				}
				finally
				{
					if (contr != null & lockOpened)
					{
						contr.Close();
					}
				}
			}
		}

		/// <summary>
		/// Sends val as a serial frame by modulating the internal supply around the last set
		/// voltage. The frame is a leading add bit (0 here), 8 data bits MSB first, and a parity
		/// bit that makes the count of ones odd. Each bit takes two 100 ms steps: high then low for
		/// 1, low then high for 0. Example val 5: 0, 00000101, parity 1, so 10 bits in about 2 s.
		/// The previous voltage and the previous SuspendExchange are restored afterwards.
		/// </summary>
		private void SendDramenoSti(byte val, float du)
		{
			int add = 0;

			bool oldSuspend = this.SuspendExchange;
			bool pr = Progress.Show("Выполнение команды STI");
			try
			{
				this.SuspendExchange = true;
				float prevU = (float)this.LastUSet;
				float prevI = (float)this.LastISet;

				float positiveU = prevU + du;
				float negativeU = prevU - du;

				// Both excursions must stay within 0 to MaxVoltage, otherwise nothing is sent.
				if (negativeU < 0 || positiveU > v3.MaxVoltage)
				{
					throw new Exception("Недопустимое напряжение для команды STI");
				}

				List<int> bits = new List<int>();
				bits.Add(add);
				int bitCount = add == 0 ? 0 : 1;
				for (int i = 0; i < 8; i++)
				{
					int bit = (val >> (7 - i)) & 1;
					bits.Add(bit);
					if (bit == 1)
					{
						bitCount++;
					}
				}
				bits.Add(bitCount % 2 == 0 ? 1 : 0); //паритет

				string sBits = "";
				foreach (int bit in bits)
				{
					sBits += bit.ToString() + " ";
				}

				OnTextMessage("DramenoSTI:\r\n" + val.ToString() + " [0x" + val.ToString("X2") + "]\r\n" + sBits);
				Progress.SetInfoText(sBits);
				Thread.Sleep(200);
				foreach (int bit in bits)
				{
					float curU = negativeU;
					float altU = positiveU;
					if (bit == 1)
					{
						curU = positiveU;
						altU = negativeU;
					}

					this.v3.SetUI(curU, prevI);
					Thread.Sleep(100);
					this.v3.SetUI(altU, prevI);
					Thread.Sleep(100);
				}
				v3.SetUI(prevU, prevI);
			}
			catch (Exception exp)
			{
				OnTextMessage("Ошибка при выполнении DramenoSTI\r\n" + exp.Message);
			}
			finally
			{
				if (pr)
				{
					Progress.Close();
				}
				this.SuspendExchange = oldSuspend;
			}
		}

		protected virtual void CaptureMark()
		{
			CaptureNextMark = true;
		}

		private bool CaptureNextMark { get; set; }

		#region — Команды —
		/// <summary>
		/// The base runs first; device-specific handling needs a connection. arr is null for string
		/// parameters. Every exception from any case is caught, shown and logged, so callers never
		/// see it.
		/// </summary>
		public override void PerformComand(RegCommand command, object param)
		{
			try
			{
				base.PerformComand(command, param);
				if (!this.Connected)
				{
					return;
				}
				DepthStruct depth;
				decimal[] arr = command.Param as decimal[];
				Int16 val;
				ImmMode imm;

				switch (command.CommandType)
				{
					// The file must be exactly 4096 bytes. It is sent with request 202, with up to
					// two attempts, and an exception in an attempt only counts as a failure. The
					// break inside using leaves the switch.
					case RegCommandType.LoadPrm:
						int fileCunk = 4096;
						string fileName = command.Param as string;
						if (fileName != null)
						{
							string fullFileName = RegPaths.DrvPath + fileName;
							if (File.Exists(fullFileName))
							{
								using (FileStream fs = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
								{
									BinaryReader br = new BinaryReader(fs);
									if (fs.Length != fileCunk)
									{
										this.OnTextMessage("Размер файла '" + fileName + "' не равен " + fileCunk.ToString());
										break;
									}

									byte[] fileBytes = br.ReadBytes(fileCunk);
									bool loadResult = false;
									this.OnTextMessage("Загрузка файла: " + fileName);
									System.Threading.Thread.Sleep(500);
									for (int i = 0; i < 2; i++)
									{
										try
										{
											loadResult = this.v3.Send_CommandB(202, 1, 200, fileBytes);
											if (loadResult)
											{
												break;
											}
										}
										catch { }
									}
									string strRes = loadResult ? "File loaded".Loc("Файл загружен") + ": " : "Не удалось загрузить: ";
									this.OnTextMessage(strRes + fileName, loadResult ? Brideno.NotifyIconType.Info : Brideno.NotifyIconType.Error);
									System.Threading.Thread.Sleep(500);
								}
							}
							else
							{
								this.OnTextMessage("Не найден файл: " + fileName);
							}
						}
						break;

					case RegCommandType.DramenoSTI:
						// arr[0] is the byte to send and arr[1] the voltage swing in volts.
						if (arr != null && arr.Length > 1)
						{
							byte addition_cmd = (byte)arr[0];
							float du = (float)arr[1];
							this.SendDramenoSti(addition_cmd, du);
						}
						break;

					// Each value is split into two little-endian bytes, and each byte is preceded
					// by its position plus 2. A trailer of 0, the value count, 1 and 0 follows.
					// Example arr {0x1234}: 02 34 03 12 00 01 01 00. The log text breaks after
					// every 13 values.
					case RegCommandType.CmdPrm:
						if (arr != null && arr.Length > 0)
						{
							List<byte> buffer = new List<byte>();
							string args = "";
							int lineCounter = 0;
							foreach (var d in arr)
							{
								UInt16 t = (UInt16)d;
								buffer.Add((byte)(t & 0xFF));
								buffer.Add((byte)(t >> 8));
								args += " " + t.ToString() + "[0x" + Convert.ToString(t, 16).ToUpper() + "]";
								if (lineCounter++ >= 12)
								{
									args += "\r\n";
									lineCounter = 0;
								}
							}

							List<byte> buffer1 = new List<byte>();
							for (int i = 0; i < buffer.Count; i++)
							{
								buffer1.Add((byte)(i + 2));
								buffer1.Add(buffer[i]);
							}
							buffer1.Add(0);
							buffer1.Add((byte)arr.Length);
							buffer1.Add(1);
							buffer1.Add(0);
							Send_CommandB(198, 2, 0, buffer1.ToArray());
							if (!CurrentConfig.NotShowCmdMEssages)
							{
								OnTextMessage("cmd_prm:\r\n" + args);
							}
						}
						break;

					case RegCommandType.VulcanComandB:
						// arr holds request, value and index followed by payload bytes; at least
						// four elements are required, so the payload is never empty.
						if (arr != null && arr.Length > 3)
						{
							byte req = (byte)arr[0];
							Int16 value = (Int16)arr[1];
							Int16 index = (Int16)arr[2];

							byte[] b = new byte[arr.Length - 3];
							for (int i = 0; i < b.Length; i++)
							{
								b[i] = (byte)arr[i + 3];
							}
							this.Send_CommandB(req, value, index, b);

							string msg = String.Format("V3 command".Loc("Команда Вулкана") + ":\r\nREQ={0}; VAL={1}; IND={2}\r\n", req, value, index);
							for (int i = 0; i < b.Length; i++)
							{
								msg += "b" + (i + 1).ToString() + "=" + b[i].ToString() + "; ";
							}
							this.OnTextMessage(msg);
						}
						break;

					#region — Питание —
					// Any running controller is stopped, then the UI helper creates a new one,
					// which is started with the config name.
					case RegCommandType.AVC_ON:
						if (this.VoltageAutoControl != null)
						{
							this.VoltageAutoControl.Stop();
						}
						RegistratorUIHelper.CreateVoltageAutoControl();
						this.VoltageAutoControl?.Start(this.CurrentConfig.Name);
						this.OnTextMessage("Автоуправление напряжением включено");
						break;

					case RegCommandType.AVC_OF:
						if (this.VoltageAutoControl != null)
						{
							this.VoltageAutoControl.Stop();
						}
						this.OnTextMessage("Автоуправление напряжением отключено");
						break;

					case RegCommandType.AktorUI:
						{
							// Needs two elements in arr; a shorter array throws and ends in the
							// outer handler. The same holds for GekatUI and TalrezoUI.
							int u = (int)arr[0];
							int i = (int)arr[1];

							SetExternPower(u, i, AktorGekatMode.Aktor);

							this.OnTextMessage(String.Format("U I Set".Loc("Напряжение и ток Актора установлены") + " ({0}В,  {1}мА)", arr[0], arr[1]));
							break;
						}
					case RegCommandType.GekatUI:
						{
							int u = (int)arr[0];
							int i = (int)arr[1];
							SetExternPower(u, i, AktorGekatMode.Gekat);
							this.OnTextMessage(String.Format("U I Set".Loc("Напряжение и ток Геката установлены") + " ({0}В,  {1}мА)", arr[0], arr[1]));
							break;
						}
					case RegCommandType.TalrezoUI:
						{
							int u = (int)arr[0];
							int i = (int)arr[1];

							// With a PSU controller, only a 50 Hz one is set. Otherwise Bluetooth
							// or the other AC source is tried, with the voltage snapped to the
							// closest supported value. Messages show the requested values, not the
							// snapped ones.
							if (PSUController != null)
							{
								if (PSUController.Freq == 50)
								{
									PSUController.SetUI(u, i);
									this.OnTextMessage(String.Format("U I Set".Loc("Напряжение и ток Ясона установлены (Bluetooth)") + " ({0}В,  {1}мА)", arr[0], arr[1]));

								}
							}
							else if (Reg3Config.Instance.V3ACPowerOnBluetooth)
							{
								BluetoothACPower.TryConnectAsync();
								Thread.Sleep(100);
								if (BluetoothACPower.Connected)
								{
									u = BluetoothACPower.GetClosestVoltage(u);
									BluetoothACPower.SetVoltage(u, i);
									this.OnTextMessage(String.Format("U I Set".Loc("Напряжение и ток Ясона установлены (Bluetooth)") + " ({0}В,  {1}мА)", arr[0], arr[1]));
								}
							}
							else
							{
								Talrezo.TryConnectAsync();
								Thread.Sleep(100);
								if (Talrezo.TalrezoConnected)
								{
									u = Talrezo.CurrentTalrezo.Settings.GetClosestVoltage(u);
									Talrezo.CurrentTalrezo.SetVoltage(u, i);

									this.OnTextMessage(String.Format("U I Set".Loc("Напряжение и ток Ясона установлены") + " ({0}В,  {1}мА)", arr[0], arr[1]));
								}
								else
								{
									this.OnTextMessage("Не удалось установить питания Ясона. Нет связи с Ясоном.", Brideno.NotifyIconType.Error);
								}
							}
							break;
						}
					#endregion

					case RegCommandType.Param:
						this.SetParam((ushort)arr[0]);
						this.OnTextMessage(ComLoc.ParamC6Set + " (0x" + Convert.ToString((int)arr[0], 16) + ")");
						break;

					#region — Реле —
					case RegCommandType.Rele:
						{
							int cmd = (int)arr[0];
							// The check result is a bit set. GetReleMessages turns it into
							// prompts, which go into PerformComandParameter when one is passed and
							// are shown otherwise. The relay is set only for a positive result,
							// but the "set" message is logged either way.
							int checkResult = v3.SetReleCheck(cmd);

							var msgs = GetReleMessages(checkResult);
							if (param is PerformComandParameter pcp)
							{
								pcp.Messages.AddRange(msgs);
							}
							else
							{
								foreach (var msg in msgs)
								{
									ShowMessage(msg);
								}
							}

							if (checkResult > 0)
							{
								v3.SetRele(cmd);
							}
							this.OnTextMessage(String.Format("Rele set".Loc("Реле установлено", "Rele quraşdırılıb") + " ({0})", Convert.ToString(cmd, 16).ToUpper()));
							break;
						}
					case RegCommandType.ReleNoCheck:
						{
							int cmd = (int)arr[0];
							this.v3.SetRele(cmd);
							this.OnTextMessage(String.Format("Rele set".Loc("Реле установлено", "Rele quraşdırılıb") + " ({0})", Convert.ToString(cmd, 16).ToUpper()));
							break;
						}
					case RegCommandType.Rele2:
						{
							int cmd = (int)arr[0];
							this.v3.SetRele2(cmd);
							this.OnTextMessage(String.Format("Rele 2 set".Loc("Реле 2 установлено") + " ({0})", Convert.ToString(cmd, 16).ToUpper()));
							break;
						}
					case RegCommandType.ReleUI:
						if (arr.Length == 3)
						{
							int cmd = (int)arr[0];
							Int16 u = (Int16)arr[1];
							Int16 i = (Int16)arr[2];
							this.v3.SetReleUI(cmd, u, i);
							this.OnTextMessage(String.Format("Rele set".Loc("Реле установлено") + " ({0})", Convert.ToString(cmd, 16).ToUpper()));
						}
						break;
					#endregion
					case RegCommandType.UI:
						if (!v3.UI_Enabled)
						{
							OnTextMessage("Внутренний источник питания недоступен");
						}
						else
						{
							// LastUSet/LastISet record the request for IncU/IncI and STI. Values
							// are stored in user settings only when u > 0, so switching off keeps
							// the working values. VulcanCommandAfterSetUI runs once on the step
							// from zero to nonzero voltage.
							float u = (float)arr[0];
							float i = (float)arr[1];
							this.v3.SetUI(u, i);
							bool lastZero = this.LastUSet == 0;
							this.LastUSet = (decimal)u;
							this.LastISet = (decimal)i;

							if (this.UserDeviceSettings != null && u > 0)
							{
								this.UserDeviceSettings.VulkanI = (int)i;
								this.UserDeviceSettings.VulkanU = (int)u;
							}
							this.OnTextMessage(String.Format("U I Set".Loc("Напряжение и ток установлены", "Gərginlik və cərəyan quraşdırılıb") + " ({0}В,  {1}мА)", arr[0], arr[1]));

							if (u > 0 && this.CurrentConfig.VulcanCommandAfterSetUI.Trim().Length > 0 && lastZero)
							{
								RegistratorUIHelper.DoEvents();
								System.Threading.Thread.Sleep(500);
								PerformComand(new RegCommand(this.CurrentConfig.VulcanCommandAfterSetUI));
							}
						}
						break;

					case RegCommandType.UIN:
						if (!v3.UI_Enabled)
						{
							OnTextMessage("Внутренний источник питания недоступен");
						}
						else
						{
							// Same as UI but records nothing, neither LastUSet nor user settings.
							float u = (float)arr[0];
							float i = (float)arr[1];
							this.v3.SetUI(u, i);
							this.OnTextMessage(String.Format("U I Set".Loc("Напряжение и ток установлены", "Gərginlik və cərəyan quraşdırılıb") + " ({0}В,  {1}мА)", arr[0], arr[1]));
						}
						break;

					case RegCommandType.IncU:
						{
							// Relative step from the last set voltage: 100 plus 5 gives UI 105
							// with the last current. Results outside 0 to MaxVoltage are ignored.
							int dU = (int)arr[0];
							int nU = (int)LastUSet + dU;
							if (nU >= 0 && nU <= v3.MaxVoltage)
							{
								RegCommand cmd = new RegCommand(RegCommandType.UI, nU, LastISet);
								PerformComand(cmd);
							}
							break;
						}

					case RegCommandType.IncI:
						{
							int dI = (int)arr[0];
							int nI = (int)LastISet + dI;
							if (nI >= 0 && nI <= v3.MaxI)
							{
								RegCommand cmd = new RegCommand(RegCommandType.UI, LastUSet, nI);
								PerformComand(cmd);
							}
							break;
						}


					case RegCommandType.UI_ACP:
						// Raw unit and converter values are passed straight to the device.
						UInt16 unit = (UInt16)arr[0];
						UInt16 uic = (UInt16)arr[1];
						this.v3.SetUI_ACP(unit, uic);
						OnTextMessage(String.Format("U I Set".Loc("Напряжение и ток установлены (АЦП)") + " ({0},  {1})", arr[0], arr[1]));
						break;

					case RegCommandType.WaitU:
						val = (Int16)arr[0];
						this.WaitUI(val, command.CommandType);
						break;
					case RegCommandType.WaitI:
						val = (Int16)arr[0];
						this.WaitUI(val, command.CommandType);
						break;
					case RegCommandType.WaitKB:
						if (arr.Length == 2)
						{
							int kbNumber = (int)arr[0];
							int kbValue = (int)arr[1];
							WaitKB(kbNumber, kbValue);
						}
						break;
					case RegCommandType.CancelWait:
						CancelWait = true;
						break;
					case RegCommandType.Porog:
						this.OnTextMessage(String.Format(ComLoc.PorogNSet + " ({1} В)", GetPorogName((int)arr[0]), arr[1]));
						// arr[0] is the 1-based threshold number. The whole array is copied into
						// the user settings and saved under the current B driver.
						this.CurrentPorog[(int)arr[0] - 1] = (float)arr[1];
						this.v3.SetPorog((int)arr[0], (float)arr[1]);
						if (this.UserDeviceSettings != null)
						{
							this.CurrentPorog.CopyTo(this.UserDeviceSettings.Porogs, 0);
							this.UserDeviceSettings.SaveGainPorogsDrvState(this.CurrentDriverB);
						}
						break;

					case RegCommandType.Gain:
						int gainNumber = (int)arr[0];
						float gain = (float)arr[1];
						// Only gains 1 to 3 are kept in the live array, but the device gets the
						// value for any number.
						if (gainNumber >= 1 && gainNumber <= 3)
						{
							this.CurrentGain[gainNumber - 1] = gain;
						}
						this.v3.SetGain(gainNumber, gain);
						if (this.UserDeviceSettings != null)
						{
							this.CurrentGain.CopyTo(this.UserDeviceSettings.Gains, 0);
							this.UserDeviceSettings.SaveGainPorogsDrvState(this.CurrentDriverB);
						}
						this.OnTextMessage(String.Format(ComLoc.GainNSet + " ({1})", gainNumber, gain.ToString("0.00")));
						break;
					case RegCommandType.AcGain:
						// The bound gain number from the config is 1-based; unlike Gain, this
						// copies to the user settings without saving the per-driver state.
						int acGainNumber = CurrentConfig.V3AcGainNumber;
						float gain1 = (float)arr[0];
						this.CurrentGain[acGainNumber - 1] = gain1;
						this.v3.SetGain(acGainNumber, gain1);
						if (this.UserDeviceSettings != null)
						{
							this.CurrentGain.CopyTo(this.UserDeviceSettings.Gains, 0);
						}
						this.OnTextMessage(String.Format(ComLoc.GainNSet + " ({1})", acGainNumber, gain1));
						break;
					case RegCommandType.ResetGains:
						// Resends the first three gains through the Gain case, which also saves
						// them.
						for (int i = 1; i <= 3; i++)
						{
							this.PerformComand(new RegCommand(RegCommandType.Gain, i, (decimal)this.CurrentGain[i - 1]));
						}
						break;
					case RegCommandType.CaptureMark:
						this.CaptureMark();
						this.OnTextMessage("Захват следующей метки");
						break;

					case RegCommandType.CaptureMarkNow:
						if (arr.Length >= 1)
						{
							// Metres become centimetres: 12.34 gives 1234.
							this.SetDepth((int)(arr[0] * 100), true);
							this.OnTextMessage(String.Format("Метка захвачена ({0} м)", arr[0]));
						}
						break;

					case RegCommandType.ShiftDepth:
						if (arr.Length != 0)
						{
							this.ResetSpeed();
							// Relative shift: last depth 15000 cm plus 1.5 m gives 15150 cm, and
							// the mark state is kept.
							int newDepth = this.LastDepthReceived + (int)(arr[0] * 100);
							this.SetDepth(newDepth, true, true);
							this.OnTextMessage(String.Format(ComLoc.DepthSet + " ( {0} М )", newDepth / (decimal)100));
						}
						break;

					case RegCommandType.Depth:
						this.ResetSpeed();
						this.SetDepth((int)(arr[0] * 100), true);
						this.OnTextMessage(String.Format("Depth was Set".Loc("Глубина установлена", "Dərinlik qurulub") + " ( {0} М )", arr[0]));
						break;

					case RegCommandType.DepthByMM:
						// Same conversion as Depth, but passes false for now.
						this.SetDepth((int)(arr[0] * 100), false);
						this.OnTextMessage(String.Format("Depth by MM was Set".Loc("Глубина по ММ установлена ", "MM üzrə dərinlik təyin edilib") + " ( {0} М )", arr[0]));
						break;

					case RegCommandType.CurrentGainPorogInfo:
						// Any nonzero value turns depth reverse on and is passed to the device
						// unchanged.
						int rv = (int)arr[0];
						this.DepthReverse = rv != 0;

						this.v3.SetDepthReverse(rv);
						this.OnTextMessage(ComLoc.ReversSet + " (" + rv.ToString() + ")");
						break;

					case RegCommandType.ImmMode:
						imm = (ImmMode)(int)arr[0];
						this.v3.SetDepthMode((int)imm);
						if (imm != ImmMode.Off)
						{
							// The immersion speed is set only when a mode other than Off is
							// chosen, and always as a positive value.
							this.v3.SetImmSpeed((int)Math.Abs(Reg3Config.Instance.ImDepthSpeed));
						}
						break;

					case RegCommandType.KMStep:
						// KMStep and MetrMM change one field of the current depth structure and
						// push the whole structure back.
						depth = this.v3.CurrentDepth;
						depth.cm_in_sk = (float)arr[0];
						this.v3.SetDepthStruct(depth);
						this.OnTextMessage(ComLoc.KMStepSet);
						break;

					case RegCommandType.MetrMM:
						depth = this.v3.CurrentDepth;
						depth.cm_between_mm = (int)arr[0];
						this.v3.SetDepthStruct(depth);
						this.OnTextMessage(ComLoc.MMDistanceSet);
						break;

					case RegCommandType.StringCommand:
						if (command.Param is string)
						{
							// The string is parsed into a sequence. Each command runs with the
							// same param, so relay prompts from all of them collect in one list.
							VulcanCommandSequence commands = new VulcanCommandSequence(command.Param as string);
							foreach (RegCommand cmd in commands.Commands)
							{
								PerformComand(cmd, param);
							}
						}
						break;

					case RegCommandType.Sleep:
						if (arr != null && arr.Length > 0)
						{
							// Pending UI events are processed before and after the pause, whose
							// length in milliseconds is arr[0].
							RegistratorUIHelper.DoEvents();
							System.Threading.Thread.Sleep((int)arr[0]);
							RegistratorUIHelper.DoEvents();
						}
						break;
					default:
						this.OnTextMessage("Unknown command");
						break;
				}
			}
			catch (Exception ex)
			{
				this.OnTextMessage("Ошибка при выполнении команды" + "\r\n" + ex.Message, Brideno.NotifyIconType.Error);
				Logger.LogError(ex, "Ошибка при выполнении команды");
			}
		}

		/// <summary>
		/// Blocks until channel B element num (1-based) equals val, CancelWait is set, or the
		/// connection drops. There is no timeout. It polls every 500 ms and shows elapsed time as
		/// m:ss.
		/// </summary>
		protected void WaitKB(int num, int val)
		{
			bool cancel = false;
			CancelWait = false;
			DateTime startWait = DateTime.Now;
			while (true)
			{
				cancel = Volatile.Read(ref CancelWait);
				if (cancel || (xp != null && (num >= 1 && num <= xp.Length) && xp[num - 1] == val))
				{
					break;
				}
				if (!this.Connected)
				{
					return;
				}
				RegistratorUIHelper.DoEvents();
				System.Threading.Thread.Sleep(500);
				TimeSpan diff = (DateTime.Now - startWait);
				this.OnTextMessage("Ожидание KB" + num.ToString() + "=" + val.ToString() +
					" (" + diff.Minutes.ToString() + ":" + diff.Seconds.ToString("00") + ")");
			}
		}

		/// <summary>
		/// Finishes after more than three readings within tolerance, which need not be consecutive
		/// because count is never reset. Voltage must be within 2 V and current within 9 mA: for
		/// 100 V, readings from 98 to 102 count. Ends early on cancel or disconnect.
		/// </summary>
		protected void WaitUI(Int16 dest, RegCommandType cmd)
		{
			bool cancel = false;
			CancelWait = false;
			string msg = "";

			if (cmd == RegCommandType.WaitU)
			{
				msg = "U = " + dest.ToString() + " В";
			}
			else
			{
				msg = "I = " + dest.ToString() + " мА";
			}

			this.OnTextMessage("Ожидание " + msg);
			DateTime startWait = DateTime.Now;
			System.Threading.Thread.Sleep(200);
			int count = 0;
			while (true)
			{
				cancel = Volatile.Read(ref CancelWait);
				if (cancel)
				{
					break;
				}

				Int16 pU = 0;
				Int16 pI = 0;
				v3.GetUI(ref pU, ref pI);

				if (cmd == RegCommandType.WaitU)
				{
					if (Math.Abs(pU - dest) < 3)
					{
						count++;
					}
				}
				else if (cmd == RegCommandType.WaitI)
				{
					if (Math.Abs(pI - dest) < 10)
					{
						count++;
					}
				}
				else
				{
					return;
				}
				if (count > 3)
				{
					break;
				}
				if (!this.Connected)
				{
					return;
				}
				RegistratorUIHelper.DoEvents();
				System.Threading.Thread.Sleep(500);
				TimeSpan diff = (DateTime.Now - startWait);
				this.OnTextMessage("Ожидание" + " " + msg + " (" + diff.Minutes.ToString() + ":" + diff.Seconds.ToString("00") + ")");
			}
			this.OnTextMessage(msg);
		}

		private bool TryTurnOffAktorGekat(AktorGekatMode mode)
		{
			AktorGekatControlerBase curr = AktorGekatControlerBase.CurrentController;
			// Only a connected shared controller in the given mode is asked to turn off.
			return curr != null && curr.Connected && curr.CurMode == mode && curr.TryTurnOff(true);
		}

		private string GetTurnOffPowerText(string powerName)
		{
			return ("Turn OFF " + powerName + " Power supply").Loc("Выключите источник питания " + powerName + ", если включен");
		}

		/// <summary>
		/// Bit 0x1 stands for the Aktor source, 0x2 for the 50 Hz source and 0x4 for the Gekat
		/// source. For each set bit the source is turned off if possible, and otherwise a prompt is
		/// added. Example: 0x5 tries Aktor and Gekat. In the 0x2 case with the Kairos 50 Hz config,
		/// the prompt is shown directly instead of being returned.
		/// </summary>
		protected List<string> GetReleMessages(int action)
		{
			List<string> res = new List<string>();

			if ((action & 0x1) > 0 && !TryTurnOffAktorGekat(AktorGekatMode.Aktor))
			{
				res.Add(GetTurnOffPowerText("Actor".Loc("Актор")));
			}
			if ((action & 0x2) > 0)
			{
				if (CurrentConfig.IsKairosAs50HzPower())
				{
					if (!TryTurnOffAktorGekat(AktorGekatMode.Aktor))
					{
						ShowMessage(GetTurnOffPowerText("Actor".Loc("Актор")));
					}
				}
				else if (!Talrezo.TryTurnOFFTalrezoPower(true) && !BluetoothACPower.TryTurnPowerOFF(true))
				{
					res.Add(GetTurnOffPowerText("50 Hz".Loc("50 Гц")));
				}
			}
			if ((action & 0x4) > 0 && !TryTurnOffAktorGekat(AktorGekatMode.Gekat))
			{
				res.Add(GetTurnOffPowerText("Gekat".Loc("Гекат")));
			}
			return res;
		}

		protected void ShowMessage(string msg)
		{
			// Suppressed while message windows are globally disabled.
			if (Registrator.IgnoreAllMessageWindows)
			{
				return;
			}
			GlobalUI.UI.ShowWarningMessageBox(msg, RegistratorName);
		}
		#endregion

		#region — Соответствие Энкодер - Порог —

		/// <summary>
		/// Inverse of GetPorogName on the trimmed name: "2+" gives 3, and an unknown name gives 0.
		/// </summary>
		public static int GetPorogNum(string name)
		{
			for (int i = 1; i <= 6; i++)
			{
				if (name.Trim() == GetPorogName(i))
				{
					return i;
				}
			}
			return 0;
		}

		/// <summary>
		/// Threshold n belongs to encoder channel (n + 1) / 2; odd numbers are the "+" side and
		/// even numbers the "-" side. Anything outside 1 to 6 gives an empty string.
		/// </summary>
		public static string GetPorogName(int n)
		{
			switch (n)
			{
				case 1:
					return "1+";
				case 2:
					return "1-";
				case 3:
					return "2+";
				case 4:
					return "2-";
				case 5:
					return "3+";
				case 6:
					return "3-";
				default:
					return "";
			}
		}
		#endregion

		public override PriborCommandCollecton GetCommandsCollection()
		{
			// Keeps commands shown always or only for this registrator type.
			PriborCommand[] v3comms = CurrentConfig.VulcanCommands.Where(c => c.Visibility == PriborCommandVisibility.Always || c.Visibility == PriborCommandVisibility.V3Only).ToArray();
			PriborCommandCollecton res = new PriborCommandCollecton();
			res.AddRange(v3comms);
			return res;
		}

		#region — Управление прибором —
		public override bool DeviceControlSuported
		{
			get { return true; }
		}
		#endregion

		#region — Осциллографирование —
		public override bool OSCSuported
		{
			get { return true; }
		}
		#endregion

		#region — Тестирование прибора —
		public override bool DeviceTestSuported
		{
			get { return true; }
		}
		#endregion

		#region — Управление напряжением —
		public override bool VoltageControlSuported
		{
			get { return true; }
		}
		#endregion


		private void CloseAllWindows()
		{
			RegistratorUIHelper.CloseAllWindows();
			if (this.VoltageAutoControl != null)//закрытие окна автоуправления напряжением
			{
				this.VoltageAutoControl.Stop();
			}
		}


		#region — 	Отключение —
		/// <summary>
		/// Polling is suspended, the internal supply and any connected PSU are set to zero, and the
		/// relay is cleared while still connected so the command runs. Then the device is closed.
		/// Any failure is reported as a message, and v3 is dropped in every case before the base
		/// closes.
		/// </summary>
		public override async Task Close(object param)
		{
			CloseAllWindows(); //закрытие всех окон

			if (v3 != null)
			{
				try
				{
					this.SuspendExchange = true;
					await Task.Delay(200);
					v3.SetUI(0, 0);
					if (PSUController != null && PSUController.Connected)
					{
						await PSUController.SetUI(0, 0);
					}
					await PerformComandAsync(new RegCommand(RegCommandType.Rele, 0x0));
					v3?.CloseV3();
				}
				catch
				{
					string error = "Не удалось завершить работу с Вулканом. Выключите/включите Вулкан и перезапустите программу регистрации.";
					OnTextMessage(error, Brideno.NotifyIconType.Error);
				}
				finally
				{
					v3 = null;
				}
			}
			await base.Close(param);
			this._Connected = false;
		}
		#endregion


		#region — Питание —
		public override bool IsExternalPower()
		{
			int rele = CurrentConfig.Rele;
			// True only in DC mode with the relay's low two bits marking external supply;
			// IsExternalPowerMode checks the same.
			return (CurrentConfig.PowerMode == ToolPowerMode.DC) &&
				GetV3ReleIntExtMode(rele) == ReleIntExtMode.Ext;
		}

		public virtual bool IsExternalPowerMode()
		{
			return (this.CurrentConfig.PowerMode == ToolPowerMode.DC && GetV3ReleIntExtMode(CurrentConfig.Rele) == ReleIntExtMode.Ext);
		}

		public override bool CanSwitchSupplyRele()
		{
			int rele = CurrentConfig.Rele;
			return (CurrentConfig.PowerMode == ToolPowerMode.DC) &&
				GetV3ReleIntExtMode(rele) != ReleIntExtMode.None;
		}

		public override string GetSupplyReleSwitchCommandName()
		{
			if (IsExternalPower())
			{
				return "Switch to internal supply".Loc("Переключить на внутренний источник", "Daxili mənbəyə keçin");
			}
			else
			{
				return "Switch to external supply".Loc("Переключить на внешний источник", "Xarici mənbəyə keçin");
			}
		}

		public override string GetSupplyModeName()
		{
			int rele = CurrentConfig.Rele;
			if (GetV3ReleIntExtMode(rele) == ReleIntExtMode.Int)
			{
				return "Internal supply".Loc("Внутренний источник", "Daxili mənbə");
			}
			else if (GetV3ReleIntExtMode(rele) == ReleIntExtMode.Ext)
			{
				return "External supply".Loc("Внешний источник", "Xarici mənbə");
			}
			return "";
		}


		public enum ReleIntExtMode
		{
			None = 0x0,
			Int = 0x1,
			Ext = 0x2,
		}

		private ReleIntExtMode GetV3ReleIntExtMode(int rele)
		{
			// Only the low two bits matter: 1 is internal, 2 is external, and 0 or 3 give None.
			switch (rele & 0x3)
			{
				case 0x0:
					return ReleIntExtMode.None;
				case 0x1:
					return ReleIntExtMode.Int;
				case 0x2:
					return ReleIntExtMode.Ext;
			}
			return ReleIntExtMode.None;
		}

		/// <summary>
		/// Swaps internal and external in the low two bits and leaves the others alone: 0x1A
		/// (external) gives 0x19. Returns -1 when neither is set.
		/// </summary>
		protected int SwitchRele(int rele)
		{
			if (GetV3ReleIntExtMode(rele) == ReleIntExtMode.Ext)
			{
				return (rele & ~0x3) | 0x1;
			}
			else if (GetV3ReleIntExtMode(rele) == ReleIntExtMode.Int)
			{
				return (rele & ~0x3) | 0x2;
			}
			return -1;
		}

		public override async Task SwitchPowerSupplyMode()
		{
			int rele = CurrentConfig.Rele;
			if (CanSwitchSupplyRele())
			{
				int newRele = SwitchRele(rele);
				if (newRele != -1)
				{
					// The supply is switched off before the relay moves. The new relay word is
					// then saved in the config so it survives reconnects.
					await this.PerformComandAsync(new RegCommand(RegCommandType.UI, 0, 0));
					await this.PerformComandAsync(new RegCommand(RegCommandType.Rele, newRele));
					CurrentConfig.Rele = newRele;
					CurrentConfig.Save();
				}
			}
		}
		#endregion

		/// <summary>
		/// Passed as the command parameter so relay prompts are collected here instead of being
		/// shown.
		/// </summary>
		public class PerformComandParameter
		{
			public List<string> Messages { get; set; } = new List<string>();
		}
	}
}
