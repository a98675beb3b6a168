/*
 * Decodes a tool string's telemetry and prepares it for registration, display and calibration
 * storage. ExtractRegData passes each raw frame to ParseDramenoFrames. That method unpacks the
 * byte payload, splits it into 255-byte frames and reassembles HD frames. HardFlash frames
 * describe a tool and its calibration. Tool data frames are copied into a shared 40000-word block
 * at a per-type offset. Each Plt data frame emits a snapshot of that block, and ExtractRegData
 * holds snapshots for one call so it can spread their depths. ChannelsCalculated derives rate and
 * inclination channels and feeds the stationary noise writer. SetShMode sends mode commands, waits
 * for acknowledgements that ParseDramenoFrames records, and rearranges the acoustic display.
 */
using Brideno.Registration;
using DramenoM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	using Spectr = Brideno.Registration.Spectr;
	/// <summary>
	/// Static fields (Tools, counters, the side control, CurrentMode) are shared by every instance
	/// of this class. Instance fields hold the per-plugin parsing and display state.
	/// </summary>
	public class DramenoMPlugin : BasePlugin
	{
		/// <summary>
		/// Points to the instance most recently passed through Activate.
		/// </summary>
		public static DramenoMPlugin Active;
		/// <summary>
		/// Maps curve name to constant name to value. SetConsts fills it from calibration data, and
		/// ChannelsCalculated reads the "Incl" entry. It is not keyed by device or file, so the Plt
		/// and Dozima "Tf" constants land in the same inner dictionary.
		/// </summary>
		public static Dictionary<string, Dictionary<string, double>> ReadedConsts;
		/// <summary>
		/// Holds the previous raw "Time" and "gk" values, which are differenced to produce "dgk".
		/// </summary>
		protected double PrevGKTime;
		protected double PrevGK;
		/// <summary>
		/// The value of DataB[31] from the previous ChannelsCalculated call, stored even on calls
		/// without new data.
		/// </summary>
		protected int PrevCounter;
		protected RegistredData LastegistredData;
		/// <summary>
		/// Set true by the constructor and by RegistratorConnected. The first call with new data
		/// clears it and runs SetCommandscValues once.
		/// </summary>
		protected bool FirstDataFrame;
		private NoiseStayLasWriter noiseStayWriter;
		private int noiseStayPrevDepth;
		private DateTime noiseStayLastTime;
		private DateTime noiseStayFirstTime;
		/// <summary>
		/// Number of seconds the depth must stay unchanged before noise samples are handed to the
		/// stay writer (5, set in the constructor).
		/// </summary>
		private int noiseStayTimeDividerSec;
		/// <summary>
		/// Cleared when the mode selector is shown. Set again on connect and on every HardFlash
		/// frame, so a re-announced tool brings the selector back.
		/// </summary>
		public static bool FirstShmFrame;
		/// <summary>
		/// Snapshot of dramenoCmdCount taken just before a command is sent. A later change in the
		/// count is one of the conditions for acknowledgement.
		/// </summary>
		private int binaryPrevCmdF;
		/// <summary>
		/// Reentrancy guard for SendDramenoCommands, whose wait loop pumps UI messages through
		/// Application.DoEvents.
		/// </summary>
		private bool sendDramenoCommandInProgress;
		public static DramenoShModeDesc CurrentMode;
		private bool isRecording;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
		{
			// FillTools uses Dictionary.Add, which throws on an existing key, so Activate is
			// expected to run once per instance.
			base.Activate(argument, plt, cfg);
			Active = this;
			DramenoDataHeader.TwoBytesAdress = false;
			FillTools();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void FillTools()
		{
			// Each value is the word offset in toolDataBlock where that tool type's data is
			// copied. InsNoise and RpkNL share 20300, so data from both types lands in the same
			// words.
			ToolDataAdr.Add((int)DramenoM.ToolType.Plt, 20000);
			ToolDataAdr.Add((int)DramenoM.ToolType.InsAk, 20100);
			ToolDataAdr.Add((int)DramenoM.ToolType.InsNejtron, 20200);
			ToolDataAdr.Add((int)DramenoM.ToolType.InsNoise, 20300);
			ToolDataAdr.Add((int)DramenoM.ToolType.Dozima, 20400);
			ToolDataAdr.Add((int)DramenoM.ToolType.Ign43, 20500);
			ToolDataAdr.Add((int)DramenoM.ToolType.Reserved, 20600);
			ToolDataAdr.Add((int)DramenoM.ToolType.Ign44, 22000);
			ToolDataAdr.Add((int)DramenoM.ToolType.Acoustics, 31000);
			ToolDataAdr.Add((int)DramenoM.ToolType.RpkNL, 20300);

			// When a HardFlash frame arrives, these descriptors are filtered by tool type and
			// attached to the new HardFlash.
			Commands.Add(new DramenoCmdDesc((int)DramenoM.ToolType.Plt, "Задержка от НАЧАЛА ПРОФИЛЯ", 64, 0, 4095, 3));
			Commands.Add(new DramenoCmdDesc((int)DramenoM.ToolType.Plt, "Включить канал F3 ", 66, 0, 100, 1));
			Commands.Add(new DramenoCmdDesc((int)DramenoM.ToolType.InsAk, "Длина волны F3", 33, 0, 1, 1, "Коллимированный", "Направленный"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void SetConst(HardFlash hf)
		{
			// Only Plt, Dozima and InsNoise calibration blocks are decoded. Any other device type
			// stores no constants.
			switch (hf.DeviceType)
			{
				case (int)DramenoM.ToolType.Plt:
					SetPltConst(hf.ClbFlash, hf.DeviceNumber);
					break;

				case (int)DramenoM.ToolType.Dozima:
					SetDozimaConst(hf.ClbFlash, hf.DeviceNumber);
					break;

				case (int)DramenoM.ToolType.InsNoise:
					SetInsNoiseConst(hf.ClbFlash, hf.DeviceNumber);
					break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private DateTime? ReadDate(BinaryReader br)
		{
			// All four bytes are always consumed, even when they do not form a valid date, so the
			// reader stays aligned with the fields that follow.
			byte day = br.ReadByte();
			byte mon = br.ReadByte();
			short year = br.ReadInt16();
			try
			{
				// The DateTime constructor throws on an impossible date, for example day 31 with
				// month 2. The empty catch turns that into null.
				return new DateTime(year, mon, day);
			}
			catch { }
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetConsts(string name, string num, string curve, string[] cntNames, double[] vals)
		{
			ConstantsCollection col;
			// Creates the inner dictionary first so the Brideno.Utils.Set calls below always have
			// a target.
			if (!ReadedConsts.ContainsKey(curve))
			{
				ReadedConsts.Add(curve, new Dictionary<string, double>());
			}
			// One XML file per calibration name holds the constants of every device number. It is
			// loaded and saved again on each call, so one Plt block causes nine load/save cycles.
			string path = RegPaths.ConstPath + name + "ConstCommon.xml";
			if (File.Exists(path))
			{
				col = ConstantsCollection.FromFile(path);
			}
			else
			{
				col = new ConstantsCollection();
			}

			CurveConstants cur = new CurveConstants(curve);
			// cntNames and vals are parallel arrays, and vals must be at least as long as
			// cntNames.
			for (int i = 0; i < cntNames.Length; i++)
			{
				cur.Collection.Add(new Constant(cntNames[i], vals[i]));
				Brideno.Utils.Set(ReadedConsts[curve], cntNames[i], vals[i]);
			}
			// Files the curve's constants under the device number, so different serial numbers
			// keep separate sets in the same file.
			col.SetCurveConstants(num, cur);
			col.Save(path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetInsNoiseConst(byte[] clb, string deviceNumber)
		{
			string fileName = "InsNoise";
			// BinaryReader throws EndOfStreamException on a short block. ParseDramenoFrames
			// catches it and reports the message, and nothing is stored.
			BinaryReader br = new BinaryReader(new MemoryStream(clb));

			// Layout: a skipped 16-bit word, then a date and K0..K1, then a date and K2..K3. That
			// makes 26 bytes in all.
			br.ReadInt16();
			var dateK01 = ReadDate(br);
			var k0 = br.ReadSingle();
			var k1 = br.ReadSingle();
			var dateK23 = ReadDate(br);
			var k2 = br.ReadSingle();
			var k3 = br.ReadSingle();

			// Constants are stored only when both dates decode, for example not when either date
			// reads as day 31 of month 2.
			if (dateK01 != null && dateK23 != null)
			{
				SetConsts(fileName, deviceNumber, "PkIns", new string[] { "K0", "K1", "K2", "K3" }, new double[] { k0, k1, k2, k3 });
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetDozimaConst(byte[] clb, string deviceNumber)
		{
			string fileName = "Dozima";
			BinaryReader br = new BinaryReader(new MemoryStream(clb));

			// Same first 26 bytes as the InsNoise block, followed by a date and three Tf values,
			// 42 bytes in total.
			br.ReadInt16();
			var dateK01 = ReadDate(br);
			var k0 = br.ReadSingle();
			var k1 = br.ReadSingle();
			var dateK23 = ReadDate(br);
			var k2 = br.ReadSingle();
			var k3 = br.ReadSingle();
			if (dateK01 != null && dateK23 != null)
			{
				SetConsts(fileName, deviceNumber, "Pk0", new string[] { "K0", "K1", "K2", "K3" }, new double[] { k0, k1, k2, k3 });
			}

			// The Tf group is judged by its own date, independently of the K group above.
			var dateTf = ReadDate(br);
			var tf0 = br.ReadSingle();
			var tf1 = br.ReadSingle();
			var tf2 = br.ReadSingle();
			if (dateTf != null)
			{
				SetConsts(fileName, deviceNumber, "Tf", new string[] { "T0", "T1", "T2" }, new double[] { tf0, tf1, tf2 });
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetPltConst(byte[] clb, string deviceNumber)
		{
			string fileName = "Plt";
			BinaryReader br = new BinaryReader(new MemoryStream(clb));

			// Layout: word, date with 2 floats, then date groups of 3 (Tf), 3 (Gk), 6 (A,B), 3
			// (C), 6 (inclinometer) and 14 (P with two skipped) floats. These are followed by 24
			// skipped floats and a word, 276 bytes in all. Dates are read only to advance the
			// reader.
			br.ReadInt16();
			ReadDate(br);
			br.ReadSingle();
			var prevGk = br.ReadSingle();

			ReadDate(br);
			var tf0 = br.ReadSingle();
			var tf1 = br.ReadSingle();
			var tf2 = br.ReadSingle();

			ReadDate(br);
			var gk0 = br.ReadSingle();
			var gk1 = br.ReadSingle();
			var gk2 = br.ReadSingle();

			ReadDate(br);
			var a0 = br.ReadSingle();
			var a1 = br.ReadSingle();
			var a2 = br.ReadSingle();
			var b0 = br.ReadSingle();
			var b1 = br.ReadSingle();
			var b2 = br.ReadSingle();

			ReadDate(br);
			var c0 = br.ReadSingle();
			var c1 = br.ReadSingle();
			var c2 = br.ReadSingle();

			ReadDate(br);
			var x0 = br.ReadSingle();
			var x1 = br.ReadSingle();
			var y0 = br.ReadSingle();
			var y1 = br.ReadSingle();
			var z0 = br.ReadSingle();
			var z1 = br.ReadSingle();

			ReadDate(br);
			var p0 = br.ReadSingle();
			var p1 = br.ReadSingle();
			var p2 = br.ReadSingle();
			var p3 = br.ReadSingle();
			// These two floats are skipped, so the twelve P constants come from fourteen stored
			// values.
			br.ReadSingle();
			var p4 = br.ReadSingle();
			var p5 = br.ReadSingle();
			var p6 = br.ReadSingle();
			var p7 = br.ReadSingle();
			br.ReadSingle();
			var p8 = br.ReadSingle();
			var p9 = br.ReadSingle();
			var p10 = br.ReadSingle();
			var p11 = br.ReadSingle();

			for (int i = 0; i < 24; i++)
			{
				br.ReadSingle();
			}
			br.ReadInt16();

			// Every store happens after the whole block is read, so any read failure stores none
			// of the Plt constants. Here, unlike the other tools, dates do not gate storage.
			SetConsts(fileName, deviceNumber, "PrevGk", new string[] { "PrevGk0" }, new double[] { prevGk });
			SetConsts(fileName, deviceNumber, "Pk", new string[] { "P0", "P1", "P2", "P3", "P4", "P5", "P6", "P7", "P8", "P9", "P10", "P11" },
				new double[] { p0, p1, p2, p3, p4, p5, p6, p7, p8, p9, p10, p11 });
			SetConsts(fileName, deviceNumber, "Gk", new string[] { "Gk0", "Gk1", "Gk2" }, new double[] { gk0, gk1, gk2 });
			SetConsts(fileName, deviceNumber, "Tf", new string[] { "Tf0", "Tf1", "Tf2" }, new double[] { tf0, tf1, tf2 });
			SetConsts(fileName, deviceNumber, "PltA", new string[] { "A0", "A1", "A2" }, new double[] { a0, a1, a2 });
			SetConsts(fileName, deviceNumber, "PltB", new string[] { "B0", "B1", "B2" }, new double[] { b0, b1, b2 });
			SetConsts(fileName, deviceNumber, "PltC", new string[] { "C0", "C1", "C2" }, new double[] { c0, c1, c2 });
			SetConsts(fileName, deviceNumber, "Incl", new string[] { "X0", "X1", "Y0", "Y1", "Z0", "Z1" }, new double[] { x0, x1, y0, y1, z0, z1 });
			// "InclRaw" receives the same six values as "Incl". Only "Incl" is used by
			// ChannelsCalculated.
			SetConsts(fileName, deviceNumber, "InclRaw", new string[] { "X0", "X1", "Y0", "Y1", "Z0", "Z1" }, new double[] { x0, x1, y0, y1, z0, z1 });
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowShmModeSelector(bool canCancel = true)
		{
			string storeKey = "DramenoSHMModeSelectorForm.Mode";
			// Starts from the last confirmed mode, or from a default descriptor if none was
			// stored.
			DramenoShModeDesc mode = UserSettings.Get(storeKey) as DramenoShModeDesc;
			if (mode == null)
			{
				mode = new DramenoShModeDesc();
			}
			// Clamps the stored mode into the dialog's range: NoiseFreq at most 51200 and
			// NoisePoints at most 2048. An Ac mode opens as NoiseSpec, so the dialog never starts
			// in Ac.
			if (mode.NoiseFreq > 51200)
			{
				mode.NoiseFreq = 51200;
			}
			if (mode.NoisePoints > 2048)
			{
				mode.NoisePoints = 2048;
			}
			if (mode.Mode == DramenoShMode.Ac)
			{
				mode.Mode = DramenoShMode.NoiseSpec;
			}
			DramenoSHMModeSelectorForm sel = new DramenoSHMModeSelectorForm(mode);
			// FirstPartialFrame passes false, so that dialog can only be closed by choosing a
			// mode.
			sel.Cancel_button.Enabled = canCancel;
			// Only a confirmed choice is sent to the tool and stored. A cancel leaves the current
			// mode untouched.
			if (sel.ShowDialog() == DialogResult.OK)
			{
				SetShMode(sel.SelectedMode);
				UserSettings.Set(storeKey, sel.SelectedMode);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			var chk = data.Chanels;
			// The counter is read before the HasNewData check and stored in PrevCounter on every
			// call.
			int counter = raw.DataB[31];
			if (raw.HasNewData)
			{
				LastegistredData = data;
				if (FirstDataFrame)
				{
					FirstDataFrame = false;
					SetCommandscValues();
				}
				if (chk.ContainsKey("Time") && chk.ContainsKey("gk"))
				{
					// "gk" and "Time" wrap at 16 bits, so a negative difference is unwrapped by
					// adding 65535. Example: gk goes from 65500 to 20, giving -65480 + 65535 = 55.
					// With dTime 1000, dgk = 55 / 1000 * 60000 = 3300. A zero dTime gives an
					// infinite or NaN double, not an exception.
					double dGk = chk["gk"] - PrevGK;
					double dTime = chk["Time"] - PrevGKTime;
					if (dGk < 0)
					{
						dGk += 65535;
					}
					if (dTime < 0)
					{
						dTime += 65535;
					}
					Brideno.Utils.Set(chk, "dgk", dGk / dTime * 1000 * 60);
					PrevGKTime = chk["Time"];
					PrevGK = chk["gk"];
				}
				// Inclination is computed only when all six "Incl" constants from a Plt
				// calibration block exist and the frame carries Ax, Ay and Az.
				if (ReadedConsts != null && ReadedConsts.ContainsKey("Incl") && chk.ContainsKey("Ax") && chk.ContainsKey("Ay") && chk.ContainsKey("Az"))
				{
					double ax = chk["Ax"];
					double ay = chk["Ay"];
					double az = chk["Az"];
					Dictionary<string, double> cur = ReadedConsts["Incl"];
					if (cur.ContainsKey("X0") && cur.ContainsKey("X1") && cur.ContainsKey("Y0") && cur.ContainsKey("Y1") && cur.ContainsKey("Z0") && cur.ContainsKey("Z1"))
					{
						// Each axis is a linear calibration of the raw value, and Z is negated.
						// Example: X = 0, Y = 0, Z = -1 gives incl = atan2(0, 1) = 0 degrees.
						double X = cur["X0"] + cur["X1"] * ax;
						double Y = cur["Y0"] + cur["Y1"] * ay;
						double Z = -1 * (cur["Z0"] + cur["Z1"] * az);
						double Incl = Math.Atan2(Math.Sqrt(X * X + Y * Y), -Z) / Math.PI * 180;
						// Rotation lies in (0, 360]. Example: X = 0, Y = 1 gives atan2(0, 1) = 0,
						// then +180 = 180.
						double rot = Math.Atan2(-X, Y) / Math.PI * 180 + 180;
						Brideno.Utils.Set(chk, "incl", Incl);
						Brideno.Utils.Set(chk, "gR_rot", rot);
					}
				}
				// Noise stay data is collected only while recording in NoiseSpec mode, and only
				// when DataB[31] changed since the previous call, so a repeated frame is not added
				// twice.
				if (isRecording && CurrentMode != null && CurrentMode.Mode == DramenoShMode.NoiseSpec && counter != PrevCounter)
				{
					SetNoiseStayData(data);
				}
			}
			PrevCounter = counter;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetStationStatus(string status)
		{
			if (DramenoMControl != null)
			{
				DramenoMControl.SetStationStatus(status);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetNoiseStayData(RegistredData data)
		{
			string state = "";
			// Any depth change restarts the stationary timer and makes the writer move to a new
			// mark.
			if (data.DepthCM != noiseStayPrevDepth)
			{
				state += "Регистрация меток глубины\n";
				noiseStayWriter.Move();
				noiseStayLastTime = data.Time;
			}
			else
			{
				TimeSpan diff = data.Time - noiseStayLastTime;
				double dd = diff.TotalSeconds;
				// Samples are added on every new frame once the depth has held for more than 5 s.
				// Example: 7.4 s at one depth adds data and shows "~2с".
				if (dd > noiseStayTimeDividerSec)
				{
					state += string.Format("\nСледующая метка : ~{0}с", (int)(dd - noiseStayTimeDividerSec));
					if (data.FloatArray.ContainsKey("TampDeep") && data.FloatArray.ContainsKey("TampSens"))
					{
						float[] tampdeep = data.FloatArray["TampDeep"];
						float[] tampsens = data.FloatArray["TampSens"];
						noiseStayWriter.AddData(tampdeep, tampsens, data.DepthCM, data.Time);
					}
				}
				else
				{
					state += "Ожидание стоянки";
				}
			}
			// noiseStayPrevDepth starts at 0, so the first frame at a nonzero depth counts as a
			// move.
			noiseStayPrevDepth = data.DepthCM;
			state = state + "\nПрошло с начала: " + noiseStayWriter.Count.ToString();
			SetStationStatus(state);
		}

		public override void WritingInterval(string fileName, Registration.IntervalInfo info, Registration.RecSession session)
		{
			base.WritingInterval(fileName, info, session);
			// Example: "dir/run1.las" gives "dir/Stay_run1_noise.las", written next to the
			// interval file and listed as an extra output.
			string f = Path.Combine(Path.GetDirectoryName(fileName), "Stay_" + Path.GetFileNameWithoutExtension(fileName)) + "_noise.las";
			noiseStayWriter.WriteLAS(f, info);
			info.OtherFormatFiles.Add(f);
			SetStationStatus("");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static DramenoMPlugin()
		{
			// Static state is shared by all instances and set once per process.
			// RegistratorConnected resets some of it, but not dramenoCmdCount.
			ReadedConsts = new Dictionary<string, Dictionary<string, double>>();
			FirstShmFrame = true;
			DramenoMControl = null;
			Tools = new Dictionary<int, HardFlash>();
			framesCount = 0;
			recoveredBytesCount = 0;
			rsErrorsCount = 0;
			crcErrorsCount = 0;
			dramenoCmdCount = 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegistratorConnected()
		{
			// Tools is emptied so the tool list is rebuilt from the next HardFlash frames. The
			// pending records, the partially built HD frame and toolDataBlock keep their contents.
			framesCount = 0;
			recoveredBytesCount = 0;
			rsErrorsCount = 0;
			crcErrorsCount = 0;
			FirstShmFrame = true;
			FirstDataFrame = true;
			Tools.Clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void FirstPartialFrame(int toolType)
		{
			if (toolType != (int)DramenoM.ToolType.Ign44)
			{
				return;
			}
			if (!FirstShmFrame)
			{
				return;
			}
			FirstShmFrame = false;
			// With a FileRegistrator no dialog is shown.
			if (!(Brideno.Registrator.Current is Brideno.FileRegistrator))
			{
				ShowShmModeSelector(false);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SendDramenoCommands(params DramenoCmd[] commands)
		{
			// With a FileRegistrator nothing is sent.
			if (Brideno.Registrator.Current is Brideno.FileRegistrator)
			{
				return;
			}
			if (sendDramenoCommandInProgress)
			{
				return;
			}
			sendDramenoCommandInProgress = true;
			if (DramenoMControl != null)
			{
				DramenoMControl.Enabled = false;
			}
			// Collects "ToolName: 0xCode" lines for commands that were not confirmed.
			string res = "";
			bool show = Brideno.Progress.Show("Отправка команд на устройство...", false);
			try
			{
				int sent = 0;
				foreach (DramenoCmd cmd in commands)
				{
					// A command whose address is not among the announced tools is skipped. It adds
					// nothing to the progress count or to the warning.
					if (!Tools.ContainsKey(cmd.Adress))
					{
						continue;
					}
					HardFlash tool = Tools[cmd.Adress];
					binaryPrevCmdF = dramenoCmdCount;
					Brideno.Registrator.SendRegComand(new Brideno.RegCommand(cmd.GetStringCmd()), this);
					bool done = false;
					// Polls for up to 100 × 100 ms, about 10 s. DoEvents keeps messages flowing
					// while waiting. Confirmation needs dramenoCmdCount to differ from the
					// snapshot and the tool to report this command code with state 0.
					for (int i = 0; i < 100 && !done; i++)
					{
						if (Brideno.Progress.Canceling)
						{
							// A cancel returns through the finally block, so the progress window
							// and the control are restored. The warning and the final snapshot
							// below are skipped.
							return;
						}
						Application.DoEvents();
						System.Threading.Thread.Sleep(100);
						// dramenoCmdCount and the tool's last command fields are updated by
						// ParseDramenoFrames. dramenoCmdCount changes only while DramenoMControl
						// exists.
						if (dramenoCmdCount != binaryPrevCmdF && tool.LastComandCode == cmd.Code && tool.LastComandState == 0)
						{
							done = true;
						}
					}
					if (!done)
					{
						res = res + tool.Name + ": 0x" + cmd.Code.ToString("X2") + "\n";
					}
					sent++;
					// Progress is measured against all commands passed in, including any skipped
					// above.
					Brideno.Progress.SetValue(sent, commands.Length);
				}
			}
			finally
			{
				if (show)
				{
					Brideno.Progress.Close();
				}
				sendDramenoCommandInProgress = false;
				if (DramenoMControl != null)
				{
					DramenoMControl.Enabled = true;
				}
			}
			if (res.Length > 0)
			{
				SentTextMessage(Planshet.Name, "Не подтверждены команды:\n" + res, Brideno.NotifyIconType.Warning);
			}
			binaryPrevCmdF = dramenoCmdCount;
		}

		/// <summary>
		/// The device type whose address receives the mode commands. Derived classes can override
		/// it.
		/// </summary>
		virtual protected int ShmToolType => (int)DramenoM.ToolType.Ign44;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetShMode(DramenoShModeDesc mode)
		{
			// CurrentMode is set before anything is sent, so ChannelsCalculated uses the new mode
			// even if the tool never confirms it.
			CurrentMode = mode;
			// Falls back to address 1 when no tool of ShmToolType has been announced.
			int dev_address = 1;
			HardFlash shmTool = Tools.Values.FirstOrDefault(a => a.DeviceType == ShmToolType);
			if (shmTool != null)
			{
				dev_address = shmTool.Adress;
			}
			List<DramenoCmd> cc = new List<DramenoCmd>();
			cc.Add(new DramenoCmd(37, 2, dev_address, (int)mode.Mode));
			if (mode.Mode == DramenoShMode.Ac)
			{
				cc.Add(new DramenoCmd(43, 1, dev_address, mode.AcDelta));
				cc.Add(new DramenoCmd(35, 2, dev_address, mode.AcTime));
			}
			else
			{
				// Frequency and point count are sent doubled. Example: NoiseFreq 25600 sends
				// 51200.
				cc.Add(new DramenoCmd(33, 2, dev_address, mode.NoiseFreq * 2));
				cc.Add(new DramenoCmd(34, 2, dev_address, mode.NoisePoints * 2));
			}
			// The display is rearranged before the commands go out, regardless of whether they are
			// later confirmed.
			ApplyMode(mode);
			SendDramenoCommands(cc.ToArray());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyMode(DramenoShModeDesc mode)
		{
			SendClearAllData();
			if (GlobalUI.ActiveAcousticWindow != null)
			{
				GlobalUI.ActiveAcousticWindow.RealClose();
			}
			// Integer arithmetic, computed for every mode: a zero AcDelta or NoisePoints throws
			// DivideByZeroException. Example: AcTime 2, AcDelta 4 gives 500 points. NoiseFreq
			// 51200 with NoisePoints 2048 gives noiseDelta 25.
			int acPoints = mode.AcTime * 1000 / mode.AcDelta;
			int noisePoints = mode.NoisePoints;
			int noiseDelta = mode.NoiseFreq / mode.NoisePoints;

			List<Acoustic> all = new List<Acoustic>();
			List<Acoustic> shown = new List<Acoustic>();
			Acoustic[] acAgs = GetAcAgregates();
			Acoustic[] waveAgs = GetWaveAgregates();
			Acoustic[] noiseAgs = GetNoiseAgregates();
			all.AddRange(acAgs);
			all.AddRange(waveAgs);
			all.AddRange(noiseAgs);
			Spectr[] srcs = GetSpectrs();

			switch (mode.Mode)
			{
				case DramenoShMode.Ac:
					shown.AddRange(acAgs);
					// Layout changes apply only when exactly two aggregates match. The second
					// channel's wave starts acPoints words after the first's.
					if (acAgs.Length == 2)
					{
						acAgs[1].Delta = mode.AcDelta;
						acAgs[0].Delta = mode.AcDelta;
						// Example: acPoints 500 with channel 0 starting at word 100 puts channel 1
						// at word 600.
						acAgs[1].WaveStartChannel = acAgs[0].WaveStartChannel + acPoints;
						acAgs[1].WaveLengthChannel = acPoints;
						acAgs[0].WaveLengthChannel = acPoints;
						acAgs[1].EndViewMks = mode.AcTime * 1000;
						acAgs[0].EndViewMks = mode.AcTime * 1000;
						foreach (Spectr sp in srcs)
						{
							sp.Visible = false;
						}
					}
					break;

				case DramenoShMode.NoiseSpec:
					shown.AddRange(noiseAgs);
					if (noiseAgs.Length == 2)
					{
						noiseAgs[1].Delta = noiseDelta;
						noiseAgs[0].Delta = noiseDelta;
						// Each noise channel occupies noisePoints * 2 words. EndViewMks =
						// noiseDelta * noisePoints, for example 25 * 2048 = 51200.
						noiseAgs[1].WaveStartChannel = noiseAgs[0].WaveStartChannel + noisePoints * 2;
						noiseAgs[1].EndViewMks = noiseDelta * noisePoints;
						noiseAgs[0].EndViewMks = noiseDelta * noisePoints;
						noiseAgs[1].WaveLengthChannel = noisePoints * 2;
						noiseAgs[0].WaveLengthChannel = noisePoints * 2;
					}
					// Spectra become visible in NoiseSpec mode even when there are not exactly two
					// of them to lay out.
					foreach (Spectr sp in srcs)
					{
						sp.Visible = true;
					}
					if (srcs.Length == 2)
					{
						srcs[1].SpectrLength = noisePoints;
						srcs[0].SpectrLength = noisePoints;
						// The second spectrum starts noisePoints * 2 words after the first,
						// matching the aggregate layout above.
						srcs[1].SpectrStart = srcs[0].SpectrStart + noisePoints * 2;
						srcs[1].Delta = noiseDelta;
						srcs[0].Delta = noiseDelta;
					}
					break;

				case DramenoShMode.NoiseWave:
					shown.AddRange(waveAgs);
					if (waveAgs.Length == 2)
					{
						// In NoiseWave mode each channel takes noisePoints words, and the view end
						// is set to the point count.
						waveAgs[1].WaveStartChannel = waveAgs[0].WaveStartChannel + noisePoints;
						waveAgs[1].EndViewMks = noisePoints;
						waveAgs[0].EndViewMks = noisePoints;
						waveAgs[1].WaveLengthChannel = noisePoints;
						waveAgs[0].WaveLengthChannel = noisePoints;
					}
					foreach (Spectr sp in srcs)
					{
						sp.Visible = false;
					}
					break;
			}

			// An aggregate outside the current mode has its road hidden and is removed from the
			// acoustic window. Those in the mode are shown.
			foreach (Acoustic ag in all.Where(a => !shown.Contains(a)))
			{
				Planshet.GetRoad(ag.Road).Visible = false;
				ag.VisibleOnAcousticWindow = false;
			}
			foreach (Acoustic ag in shown)
			{
				Planshet.GetRoad(ag.Road).Visible = true;
				ag.VisibleOnAcousticWindow = true;
			}
			if (acAgs.Length == 2)
			{
				bool isAc = mode.Mode == DramenoShMode.Ac;
				// The eight roads numbered from the first Ac aggregate's road are visible only in
				// Ac mode.
				for (int i = 0; i < 8; i++)
				{
					Planshet.GetRoad(acAgs[0].Road + i).Visible = isAc;
				}
			}
			SendClearAllData();
			Planshet.Roads.OrderRoads();
			SendReRenderMainPanel();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Acoustic[] GetAgregates(string prefix)
		{
			List<Acoustic> list = new List<Acoustic>();
			// Order follows Planshet.Acoustics, so index 0 and 1 in ApplyMode are the first two
			// matching entries in that list.
			using (var enumerator = base.Planshet.Acoustics.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Acoustic current = enumerator.Current;
					if (current.Name.StartsWith(prefix))
					{
						list.Add(current);
					}
				}
			}
			return list.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Acoustic[] GetAcAgregates()
		{
			return GetAgregates("Wk");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Acoustic[] GetWaveAgregates()
		{
			return GetAgregates("Ak");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Acoustic[] GetNoiseAgregates()
		{
			return GetAgregates("Wv");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Spectr[] GetSpectrs()
		{
			List<Spectr> list = new List<Spectr>();
			using (List<Spectr>.Enumerator enumerator = base.Planshet.Spectrs.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Spectr current = enumerator.Current;
					if (current.Name.StartsWith("Sp"))
					{
						list.Add(current);
					}
				}
			}
			return list.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StartRecord()
		{
			// Gates noise stay collection in ChannelsCalculated.
			isRecording = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StopRecord()
		{
			isRecording = false;
			// Clearing the status removes the stay progress text from the side control.
			SetStationStatus("");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void SetCommandscValues()
		{

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetCommandValue(int toolType, string cmdName, string chName)
		{
			if (LastegistredData == null)
			{
				return;
			}
			if (!LastegistredData.Chanels.ContainsKey(chName))
			{
				return;
			}
			if (!ToolDataAdr.ContainsKey(toolType))
			{
				return;
			}
			HardFlash tool = Tools.Values.FirstOrDefault(a => a.DeviceType == toolType);
			if (tool == null)
			{
				return;
			}
			var val = LastegistredData.Chanels[chName];
			DramenoMControl.SetCommandvalue(tool.Adress, cmdName, (decimal)val);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StartRegistring()
		{
			if (DramenoMControl != null)
			{
				DramenoMControl.StartRegistring();
			}
			// Runs after the side control starts, so the copied values reach a control that is
			// already registering.
			SetCommandscValues();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StopRegistring()
		{
			if (DramenoMControl == null)
			{
				return;
			}
			DramenoMControl.StopRegistring();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object GetSidePanelControl()
		{
			// Each call replaces the shared static control that parsing and command sending report
			// to.
			DramenoMControl = new DramenoMControl();
			return DramenoMControl;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override async System.Threading.Tasks.Task<bool> BeforeConnectToRegistrator(Registration.Planshet plt, PriborConfig cfg)
		{
			return await base.BeforeConnectToRegistrator(plt, cfg);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void BeforeGetSerialNumbers()
		{
			// Without an .asm file serial numbers are left unchanged.
			Asm asm = LoadAsm(Planshet);
			if (asm == null)
			{
				return;
			}
			foreach (var ku in Tools.Values)
			{
				// An entry matches when its Adress equals the tool's DeviceType, not its module
				// address.
				var pae = asm.Available.Where(a => a is PltAsmEntry).Select(a => a as PltAsmEntry).FirstOrDefault(s => s.Adress == ku.DeviceType);
				if (pae != null)
				{
					Planshet.PriborNumber.SetNumber(pae.GetName(), ku.DeviceNumber);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Asm LoadAsm(Registration.Planshet plt)
		{
			// An assembly planshet uses "<AssemblyFile>.asm" beside its file. Otherwise the first
			// .asm file in the same folder is used.
			if (plt.IsAssembly)
			{
				string text = Path.Combine(Path.GetDirectoryName(plt.FileName), plt.AssemblyFile + ".asm");
				if (File.Exists(text))
				{
					return Brideno.XmlSerrializedObject.FromFile<Asm>(text);
				}
				return null;
			}
			string path = Directory.GetFiles(Path.GetDirectoryName(plt.FileName), "*.asm").FirstOrDefault();
			if (path == null || !File.Exists(path))
			{
				return null;
			}
			Asm asm = Brideno.XmlSerrializedObject.FromFile<Asm>(path);
			// Matching uses the plugin's own Planshet name. plt only supplies the folder.
			PltAsmEntry pe = asm.Available.Where(a => a is PltAsmEntry).Select(a => a as PltAsmEntry).FirstOrDefault(a => a.Planshet.Name == Planshet.Name);
			if (pe == null)
			{
				return null;
			}
			// The matched entry gets a clone of the current planshet and becomes the only selected
			// entry.
			pe.Planshet = Planshet.GetClone();
			asm.Selected.Clear();
			asm.Selected.Add(pe);
			return asm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override List<RegData> ExtractRegData(RegData rd)
		{
			// Output runs one call behind. Snapshots parsed from this frame wait in pendingRegData
			// until the next frame supplies an end depth for interpolation.
			int depth = rd.DepthCM;
			List<RegData> lst = new List<RegData>();
			if (pendingRegData.Count > 0)
			{
				// Depths are spread linearly from lastDepthCM. Example: lastDepthCM 1000, depth
				// 1030 and 3 pending give 10 per step, so 1000, 1010 and 1020. lastDepthCM starts
				// at 0 and changes only when a batch is emitted.
				decimal dif = (decimal)(depth - lastDepthCM) / pendingRegData.Count;
				for (int i = 0; i < pendingRegData.Count; i++)
				{
					pendingRegData[i].DepthCM = lastDepthCM + (int)(dif * i);
				}
				lst.AddRange(pendingRegData);
				lastDepthCM = rd.DepthCM;
			}
			pendingRegData.Clear();
			if (rd.HasNewData)
			{
				foreach (ushort[] us in ParseDramenoFrames(rd))
				{
					// Each snapshot is a clone of the carrier frame with its word data replaced.
					RegData re = rd.Clone();
					re.DataB = us;
					pendingRegData.Add(re);
				}
			}
			// When nothing is emitted, the input frame is returned with HasNewData cleared, so the
			// caller always receives at least one record.
			if (lst.Count == 0)
			{
				rd.HasNewData = false;
				lst.Add(rd);
			}
			return lst;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetStatString()
		{
			// Example output: "120:3:1" for frames, recovered bytes and CRC errors.
			return String.Format("{0}:{1}:{2}", framesCount, recoveredBytesCount, crcErrorsCount);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegistratorDisconnected()
		{
			base.RegistratorDisconnected();
		}

		/// <summary>
		/// Announced tools keyed by module address, replaced when a tool sends a new HardFlash
		/// frame.
		/// </summary>
		public static Dictionary<int, HardFlash> Tools;
		public Dictionary<int, int> ToolDataAdr;
		public List<DramenoCmdDesc> Commands;
		/// <summary>
		/// May be null, and most uses check for null first. ParseDramenoFrames updates the command
		/// counter and frame info only when it is set.
		/// </summary>
		public static DramenoMControl DramenoMControl;

		/// <summary>
		/// Persists across frames, so each snapshot carries the latest data of every tool, not just
		/// the tool that triggered it.
		/// </summary>
		private ushort[] toolDataBlock;
		private int lastDepthCM;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private List<ushort[]> ParseDramenoFrames(RegData rd)
		{
			ushort[] us = rd.DataB;
			List<ushort[]> list = new List<ushort[]>();
			try
			{
				// us[28] counts payload words, and 4 bytes are removed from it. Example: 300 words
				// give 596 bytes. A payload of 32 bytes or less is ignored.
				int payloadSize = (int)us[28] * 2;
				payloadSize -= 4;
				if (payloadSize > 32)
				{
					byte[] a2 = ExtractBytes(us, payloadSize);
					Drameno255Frame[] array = SplitFrames(a2);
					if (array.Length != 0)
					{
						framesCount += array.Length;
						recoveredBytesCount += array.Sum(f => f.RecoverBytesCount);
						rsErrorsCount += array.Count(f => f.CantDecodeRS);
					}
					double dtSec = 0;
					// Frame info comes only from the first 255-byte frame. dtSec stays 0 when
					// there is none, which suppresses the FPS update below.
					if (array.Length != 0)
					{
						if (array[0].Info != null && DramenoMControl != null)
						{
							if (!array[0].Info.CrcOK)
							{
								crcErrorsCount++;
							}
							var dt = rd.Time - prevFrameTime;

							dtSec = dt.TotalSeconds;
							DramenoMControl.SetInfo(array[0].Info, this.GetStatString(), crcErrorsCount);
							// uint subtraction wraps in the default unchecked context when the
							// tool's clock rolls over.
							DramenoDrameTimeDiffMs = array[0].Info.Time - prevDramenoTime;
							CurrentDramenoTime = array[0].Info.Time;
							prevDramenoTime = array[0].Info.Time;
							CurrentDramenoCounter = array[0].Info.Counter;
							dramenoCmdCount = array[0].Info.CmdCount;
							prevFrameTime = rd.Time;
						}
					}
					DramenoHDFrame[] hdFrames = this.AssembleHdFrames(array);
					// Per-block frame counts restart every call, so FPS statistics count only this
					// block.
					foreach (var f in Tools.Values)
					{
						f.FrameCountPerBlock = 0;
					}

					crcErrorsCount += hdFrames.Count(f => !f.CrcOK);
					int crcOkFrameCount = 0;
					foreach (DramenoHDFrame hdf in hdFrames.Where(f => f.CrcOK))
					{
						crcOkFrameCount++;
						// A HardFlash frame switches the control to loading mode, restarts the
						// data-frame count and re-arms the mode selector.
						if (hdf.IsHardFlash && DramenoMControl != null)
						{
							DramenoMControl.SetLoadingMode(true);
							toolDataFramesCount = 0;
							FirstShmFrame = true;
						}
						if (hdf.IsHardFlash)
						{
							HardFlash hf = new HardFlash(hdf.Data);
							hf.Adress = hdf.Header.module_address;
							hf.Commands = this.Commands.Where(c => c.ToolType == hf.DeviceType).ToArray();
							// Constants are stored before the tool is registered. If decoding
							// throws, the tool is not added and the remaining frames in this block
							// are skipped by the outer catch.
							this.SetConst(hf);
							if (Tools.ContainsKey(hdf.Header.module_address))
							{
								Tools[hdf.Header.module_address] = hf;
							}
							else
							{
								Tools.Add(hdf.Header.module_address, hf);
							}
							if (DramenoMControl != null)
							{
								DramenoMControl.SetTools(Tools.Values.ToArray<HardFlash>());
							}
						}

						if (hdf.IsToolData)
						{
							// Data from a module that has not sent a HardFlash frame is ignored.
							if (Tools.ContainsKey(hdf.Header.module_address))
							{
								toolDataFramesCount++;
								// Loading mode ends after more than 10 data frames since the last
								// HardFlash frame.
								if (toolDataFramesCount > 10 && DramenoMControl != null)
								{
									DramenoMControl.SetLoadingMode(false);
								}
								HardFlash hk = Tools[hdf.Header.module_address];
								hk.LastComandCode = hdf.Header.last_command_code;
								hk.LastComandState = hdf.Header.last_command_state;
								hk.FrameCountPerBlock = hk.FrameCountPerBlock + 1;
								hk.FrameCounter = hk.FrameCounter + 1;
								if (ToolDataAdr.ContainsKey(hk.DeviceType))
								{
									ushort[] udata = hdf.GetWords();
									int positionInToolDataBlock = ToolDataAdr[hk.DeviceType];

									if (hdf.Header.IsPartial)
									{
										if (hdf.Header.current_part_no == 0)
										{
											// Part 0 allocates total_data_size / 2 + 1 words.
											// Example: 1000 bytes gives 501 words.
											hk.PartialBuffer = new ushort[(int)hdf.Header.total_data_size / 2 + 1];
											this.FirstPartialFrame(hk.DeviceType);
											hk.PartialBufferStarted = true;
											hk.PartsReceived = new List<int>();
											hk.PartialBufferIndex = 0;

										}
										hk.PartsReceived?.Add(hdf.Header.current_part_no);


										if (hk.PartialBufferStarted)
										{
											// Each part contributes all words but its last. Writes
											// past the buffer's end are dropped.
											for (int i = 0; i < udata.Length - 1; i++)
											{
												int dstIndex = i + hk.PartialBufferIndex;

												if (dstIndex < hk.PartialBuffer.Length)
												{
													hk.PartialBuffer[dstIndex] = udata[i];

												}
											}
										}
										// The index advances even when no part 0 started the
										// buffer.
										hk.PartialBufferIndex += udata.Length - 1;

										// The buffer is published only when the last part arrives
										// after a part 0, whether or not every part between them
										// was received.
										if (hk.PartialBufferStarted && hdf.Header.current_part_no == hdf.Header.total_parts - 1)
										{
											ushort[] preparedData = PrepareDataB(hk.DeviceType, hk.PartialBuffer);

											for (int i = 0; i < preparedData.Length; i++)
											{
												// An offset plus length beyond 40000 throws
												// IndexOutOfRangeException, which is caught below
												// and shown as an error.
												this.toolDataBlock[i + positionInToolDataBlock] = preparedData[i];
											}

											hk.PartsReceived = new List<int>();
											hk.PartialBufferIndex = 0;
											hk.PartialBufferStarted = false;
										}
									}
									else
									{
										ushort[] preparedData = PrepareDataB(hk.DeviceType, udata);
										// The last word is dropped unless fewer than 3 words
										// arrived. Example: 10 words copy 9, 2 words copy 2.
										int l = preparedData.Length - 1;
										if (l < 3)
										{
											l = preparedData.Length;
										}
										for (int i = 0; i < l; i++)
										{
											this.toolDataBlock[i + positionInToolDataBlock] = preparedData[i];
										}
									}
								}

								// Only Plt data frames emit a record.
								if (hk.DeviceType == (int)DramenoM.ToolType.Plt)
								{
									// Words from index 2 of the incoming frame overwrite the start
									// of the block.
									for (int j1 = 2; j1 < us.Length; j1++)
									{
										if (j1 < toolDataBlock.Length)
										{
											this.toolDataBlock[j1] = us[j1];
										}
									}
									var dt = hdf.Header.request_time_ms;
									// The 32-bit request time is split across words 0 and 1, high
									// part in word 0. Example: 0x00012345 gives word 0 = 1 and
									// word 1 = 0x2345.
									this.toolDataBlock[1] = (ushort)(dt & 0xffff);
									this.toolDataBlock[0] = (ushort)((dt >> 16) & 0xffff);

									// The snapshot is copied because toolDataBlock keeps changing
									// with later frames.
									ushort[] v1 = new ushort[40000];
									toolDataBlock.CopyTo(v1, 0);
									list.Add(v1);
								}
							}
						}
					}
					foreach (HardFlash hf in Tools.Values)
					{
						hf.FpsStat.Add(dtSec, hf.FrameCountPerBlock);
						if (dtSec != 0)
						{
							// FPS is recomputed only when the frame interval is known. Otherwise
							// the previous value is reported again.
							hf.FramesPerSecond = hf.FpsStat.GetFps();
						}
						if (DramenoMControl != null)
						{

							DramenoMControl.SetFps(hf.Adress, hf.FramesPerSecond);
						}
					}

				}
				if (DramenoMControl != null)
				{
					DramenoMControl.SetError(null);
				}

			}
			catch (Exception ex)
			{
				// Snapshots collected before the exception are still returned.
				if (DramenoMControl != null)
				{
					DramenoMControl.SetError(ex.Message);
				}
			}
			return list;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual ushort[] PrepareDataB(int deviceType, ushort[] data)
		{
			return data;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Drameno255Frame[] SplitFrames(byte[] a)
		{
			// Whole 255-byte frames are kept, plus a tail longer than 32 bytes. Example: 596 bytes
			// give 2 frames plus an 86-byte tail, 3 in all, and the last ReadBytes returns only 86
			// bytes. A 20-byte tail is dropped.
			int frameCount = a.Length / 255;
			List<Drameno255Frame> list = new List<Drameno255Frame>();
			if (a.Length % 255 > 32)
			{
				frameCount++;
			}
			BinaryReader binaryReader = new BinaryReader(new MemoryStream(a));
			for (int i = 0; i < frameCount; i++)
			{
				byte[] b = binaryReader.ReadBytes(255);
				list.Add(new Drameno255Frame(b, i == 0));
			}
			return list.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] ExtractBytes(ushort[] a, int byteCount)
		{
			// Word 34 + i supplies byte 2i (low half) and byte 2i + 1 (high half). Words past the
			// array leave zero bytes.
			byte[] array = new byte[byteCount];
			int wordCount = byteCount / 2;
			for (int i = 0; i < wordCount; i++)
			{
				int wordIndex = 34 + i;
				if (wordIndex < a.Length)
				{
					array[i << 1] = (byte)(a[wordIndex] & 255);
				}
				wordIndex = 34 + i;
				if (wordIndex < a.Length)
				{
					array[(i << 1) + 1] = (byte)((a[wordIndex] >> 8) & 255);
				}
			}
			return array;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private DramenoHDFrame[] AssembleHdFrames(Drameno255Frame[] a)
		{
			List<DramenoHDFrame> list = new List<DramenoHDFrame>();
			if (a.Length == 0)
			{
				return list.ToArray();
			}
			// currentHdFrame persists between calls, so an HD frame can span several 255-byte
			// frames and several registrator frames.
			for (int i = 0; i < a.Length; i++)
			{
				Drameno255Frame frmC = a[i];
				// Continuation bytes at the start of a 255-byte frame extend the open HD frame.
				// They are dropped when no HD frame is open.
				if (frmC.PrevDataSize > 0 && currentHdFrame != null && !currentHdFrame.Complited)
				{
					currentHdFrame.AddData(frmC.GetPrevData(), 0);
				}
				if (currentHdFrame != null && currentHdFrame.Complited)
				{
					list.Add(currentHdFrame);
					currentHdFrame = null;
				}
				if (frmC.HasHeader)
				{
					byte[] array = frmC.GetDataFromHeader();
					int offset = 0;
					// Consecutive HD frames are read from the header data. The last incomplete one
					// stays in currentHdFrame for the next 255-byte frame.
					while (offset < array.Length - 1)
					{
						currentHdFrame = new DramenoHDFrame();
						offset = currentHdFrame.AddData(array, offset);
						if (currentHdFrame.Complited)
						{
							list.Add(currentHdFrame);
							currentHdFrame = null;
						}
					}
				}
			}
			return list.ToArray();
		}

		private static int recoveredBytesCount = 0;
		private static int rsErrorsCount = 0;
		private static int crcErrorsCount = 0;

		private Brideno.StopWatchReporter stopWatch;
		static int dramenoCmdCount;

		private static int framesCount = 0;


		/// <summary>
		/// Updated from the first 255-byte frame's info, and only while the side control exists.
		/// </summary>
		protected uint CurrentDramenoTime;
		protected uint CurrentDramenoCounter;
		protected uint DramenoDrameTimeDiffMs;

		/// <summary>
		/// Data frames counted since the last HardFlash frame. It controls when loading mode ends.
		/// </summary>
		private int toolDataFramesCount;
		private DramenoHDFrame currentHdFrame;

		public DramenoMPlugin()
		{
			FirstDataFrame = true;
			noiseStayWriter = new NoiseStayLasWriter();
			noiseStayLastTime = DateTime.Now;
			noiseStayFirstTime = DateTime.Now;
			noiseStayTimeDividerSec = 5;
			ToolDataAdr = new Dictionary<int, int>();
			Commands = new List<DramenoCmdDesc>();
			// 40000 words covers every offset in ToolDataAdr and matches the snapshot size in
			// ParseDramenoFrames.
			toolDataBlock = new ushort[40000];
			pendingRegData = new List<RegData>();
			prevFrameTime = DateTime.Now;
			stopWatch = new StopWatchReporter();
		}

		private List<RegData> pendingRegData;

		private uint prevDramenoTime;

		private DateTime prevFrameTime;
	}
}
