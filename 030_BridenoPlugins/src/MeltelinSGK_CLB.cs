/*
 * Runs a spectrum calibration: it averages two 128-entry arrays from incoming frames into a
 * calibration file, gets coefficients from a native library, and uses them to add eight derived
 * channels to each new frame. StartRegistring fills static coefficient arrays through the native
 * library and, on success, sets a flag that lets ChannelsCalculated call the per-frame native
 * routine. The side panel's calibration button runs a timed loop that waits, through the static
 * inited and testClsFrame pair, for ChannelsCalculated to publish each new frame. The gain button
 * sends a parameter code to the selected module and clears it, and a 3-second one-shot timer later
 * sends a zero code again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
	public class MeltelinSGK_CLB : BasePlugin
	{
		/// <summary>
		/// Fills SpKoef, SpAM and Buffer for the given path and block number; zero means success,
		/// as StartRegistring checks.
		/// </summary>
		[DllImport("CalSgkAm_Oilgis.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		private static extern int CalcClbKoefGksAm([MarshalAs(UnmanagedType.LPStr)] string numSap, int numBlock, float[] SpKoef, float[] SpAM, float[] Buffer);

		/// <summary>
		/// Writes eight values into Result from a spectrum, two averages and the coefficient
		/// buffer; zero means success.
		/// </summary>
		[DllImport("CalSgkAm_Oilgis.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		private static extern int CalcFrameAm(float[] SpAM, float avgAmp1, float avgAmp2, float[] SpKoef, float[] Result);

		public override void StartRegistring()
		{
			// If the number does not parse, the method returns early and AddToRegBOl stays as it
			// was.
			int SapStetting;
			if (!int.TryParse(base.Planshet.PriborNumber.GetNumber(this.PlanSetting), out SapStetting))
			{
				return;
			}
			// Keeps only the low 16 bits, so 70000 becomes 4464.
			SapStetting &= 65535;
			// This is a file path, not a folder: it is checked with File.Exists and passed to the
			// native call as numSap.
			string folderSap = Path.Combine(RegPaths.ConstPath, "InxConfig");
			if (!File.Exists(folderSap))
			{
				base.SentTextMessage("LorneLioSap", string.Format("Файл настроек не найден \r\n path = {0},config = {1}.", folderSap, SapStetting), NotifyIconType.Warning);
				return;
			}
			try
			{
				// The native call fills the static arrays that ChannelsCalculated later reads;
				// only SpFrom[0] and SpTo[0] are used after this.
				int res = MeltelinSGK_CLB.CalcClbKoefGksAm(folderSap, SapStetting, MeltelinSGK_CLB.SpFrom, MeltelinSGK_CLB.SpTo, MeltelinSGK_CLB.defBuffer);
				if (res == 0)
				{
					// Only this flag lets ChannelsCalculated compute the derived channels; nothing
					// shown clears it.
					MeltelinSGK_CLB.AddToRegBOl = true;
					base.SentTextMessage("LorneLioSap", "Калибровка с параметром телеметрии " + SapStetting + " выполнена успешно.", NotifyIconType.Info);
				}
				else
				{
					base.SentTextMessage("LorneLioSap", string.Format("Расчет книг неудачен (TSapKoefARecalc) \r\n path = {0},config = {1} \r\nerrorCode {2}.", folderSap, SapStetting, res), NotifyIconType.Warning);
				}
			}
			catch (Exception ex)
			{
				base.SentTextMessage("LorneLioSap", string.Format("Расчет книг потерпел неудачу \r\n path= {0},config = {1} \r\n{2}.", folderSap, SapStetting, ex.Message), NotifyIconType.Warning);
			}
		}

		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);
			// The timer is created stopped; only SetGain starts it, and its handler stops it, so
			// each start gives one tick.
			this.enableAsm = new Timer
			{
				Interval = 3000
			};
			this.enableAsm.Tick += new EventHandler(this.EnableAsm_Tick);
		}

		private void EnableAsm_Tick(object sender, EventArgs e)
		{
			this.enableAsm.Stop();
			if (this.GetSelectedIK5() == null)
			{
				return;
			}
			// Clears the parameter code, then sends again, 3 seconds after SetGain's own send.
			this.GetSelectedIK5().SetParamCode = 0;
			MeltelinAsm.CurrentMeltelinAsm.SendAsmToVulcan(0);
		}

		public void SetGain(byte gain, bool auto)
		{
			// The gain byte is OR-ed into the command, so gain 5 gives 44037; auto replaces the
			// whole value and ignores gain.
			int command = 44032 | (int)gain;
			if (auto)
			{
				command = 44544;
			}
			if (this.GetSelectedIK5() != null)
			{
				this.GetSelectedIK5().SetParamCode = command;
				MeltelinAsm.CurrentMeltelinAsm.SendAsmToVulcan(0);
				// The code is cleared right after sending, so later sends carry 0 until another
				// SetGain call.
				this.GetSelectedIK5().SetParamCode = 0;
				this.enableAsm.Start();
			}
		}

		private void SetGain_button_Click(object sender, EventArgs e)
		{
			// Reads from the static control that GetSidePanelControl last created.
			byte gain = (byte)MeltelinSGK_CLB.currentControl.Gain_numericUpDown.Value;
			bool auto = MeltelinSGK_CLB.currentControl.AutoGain_checkBox.Checked;
			this.SetGain(gain, auto);
		}

		public override object GetSidePanelControl()
		{
			if (this.GetSelectedIK5() == null)
			{
				return base.GetSidePanelControl();
			}
			// Each call builds a new control and replaces the static reference, so the gain
			// handler reads from the most recent panel.
			MeltelinSGK_CLB.currentControl = new MeltelinSGK_CLB_Control
			{
				Tag = "LorneLioSap"
			};
			MeltelinSGK_CLB.currentControl.StartCLB_button.Click += this.StartCLB_button_Click;
			MeltelinSGK_CLB.currentControl.SetGain_button.Click += this.SetGain_button_Click;
			return MeltelinSGK_CLB.currentControl;
		}

		private string clbPrmPath
		{
			get
			{
				return Path.Combine(RegPaths.UserDeviceSettingsPath, "MeltelinSGK_CLB.xml");
			}
		}

		public float[] NormSp(float[] sp)
		{
			int v = base.PriborConfig.DeviceCicle;
			// Scales by 60000 divided by the device cycle: with a cycle of 2000 the factor is 30,
			// so 1.5 becomes 45.
			float avgV = 60000f / (float)v;
			float[] NormVs = new float[sp.Length];
			for (int i = 0; i < sp.Length; i++)
			{
				NormVs[i] = sp[i] * avgV;
			}
			return NormVs;
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			// Frames without new data return before inited is set, so the calibration loop only
			// advances on fresh frames.
			if (!raw.HasNewData)
			{
				return;
			}
			if (MeltelinSGK_CLB.AddToRegBOl && data.FloatArray.ContainsKey("SapAM"))
			{
				float[] Sp = this.NormSp(data.FloatArray["SapAM"]);
				float[] Result = new float[8];
				try
				{
					// Only the first elements of SpFrom and SpTo are passed as the two averages.
					if (MeltelinSGK_CLB.CalcFrameAm(Sp, MeltelinSGK_CLB.SpFrom[0], MeltelinSGK_CLB.SpTo[0], MeltelinSGK_CLB.defBuffer, Result) == 0)
					{
						Utils.Set(data.Chanels, "SapMSG", (double)Result[0]);
						Utils.Set(data.Chanels, "SapOVT", (double)Result[1]);
						Utils.Set(data.Chanels, "InxOVT", (double)Result[2]);
						Utils.Set(data.Chanels, "InxMSG", (double)Result[3]);
						Utils.Set(data.Chanels, "SapMSG%", (double)Result[4]);
						Utils.Set(data.Chanels, "SapOVT%", (double)Result[5]);
						Utils.Set(data.Chanels, "InxMSG%", (double)Result[6]);
						Utils.Set(data.Chanels, "InxOVT%", (double)Result[7]);
					}
				}
				catch
				{
				}
			}
			// Publishes the frame to the waiting calibration loop; this runs whether or not the
			// derived channels were computed.
			MeltelinSGK_CLB.inited = true;
			MeltelinSGK_CLB.testClsFrame = data;
		}

		private void StartCLB_button_Click(object sender, EventArgs e)
		{
			MeltelinSGK_CLB_Params prms = Utils.TryLoadFromXml<MeltelinSGK_CLB_Params>(this.clbPrmPath, true);
			ConfigForm form = new ConfigForm(prms, false, PropertySort.NoSort);
			if (form.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			float[] spFrom = new float[128];
			float[] spTo = new float[128];
			float titrSize = 0f;
			int sn;
			// If parsing fails, sn stays 0 and the frame is written with serial 0.
			int.TryParse(base.Planshet.PriborNumber.GetNumber(this.PlanSetting), out sn);
			DateTime Start = DateTime.Now;
			bool inited = Progress.Show("SapOil_TransmitXX", false);
			try
			{
				double StartTime = 0.0;
				while (StartTime < prms.CLB_TIME)
				{
					TimeSpan ts = DateTime.Now - Start;
					// Elapsed time is taken before waiting for the frame, so the loop runs one
					// more frame once CLB_TIME has passed.
					StartTime = ts.TotalSeconds;
					MeltelinSGK_CLB.inited = false;
					MeltelinSGK_CLB.testClsFrame = null;
					while (!MeltelinSGK_CLB.inited)
					{
						// Pumps messages every 100 ms until ChannelsCalculated sets inited;
						// canceling returns before anything is written.
						Application.DoEvents();
						System.Threading.Thread.Sleep(100);
						if (Progress.Canceling)
						{
							return;
						}
					}
					Progress.SetValue((decimal)StartTime, (decimal)prms.CLB_TIME);
					if (MeltelinSGK_CLB.testClsFrame != null && MeltelinSGK_CLB.testClsFrame.FloatArray.ContainsKey("SapAM") && MeltelinSGK_CLB.testClsFrame.FloatArray.ContainsKey("SavQuan"))
					{
						float[] ampls = MeltelinSGK_CLB.testClsFrame.FloatArray["SapAM"];
						float[] avgs = MeltelinSGK_CLB.testClsFrame.FloatArray["SavQuan"];
						// Both arrays must hold at least 128 entries.
						for (int pos = 0; pos < 128; pos++)
						{
							spFrom[pos] += ampls[pos];
							spTo[pos] += avgs[pos];
						}
						titrSize += 1f;
					}
				}
				for (int pos2 = 0; pos2 < 128; pos2++)
				{
					// Turns the sums into means: frames giving 2, 4 and 6 in one bin give 4; with
					// no matching frames, titrSize is 0 and each entry becomes NaN.
					spFrom[pos2] /= titrSize;
					spTo[pos2] /= titrSize;
				}
			}
			finally
			{
				if (inited)
				{
					Progress.Close();
				}
			}
			string clsFileName = Path.Combine(RegPaths.ConstPath, "MeltelinSGK_CLB.cls");
			// Takes the object edited in the dialog, saves it for the next session and passes it
			// to MakeClb.
			prms = form.SelectedObject as MeltelinSGK_CLB_Params;
			prms.SaveAsXml(this.clbPrmPath);
			this.MakeClb(clsFileName, sn, spFrom, spTo, prms);
		}

		private MeltelinAsmItemParam GetSelectedIK5()
		{
			if (MeltelinAsm.CurrentMeltelinAsm == null)
			{
				return null;
			}
			// Picks the first selected module whose name starts with PlanSetting, or null when
			// there is no current instance.
			return MeltelinAsm.CurrentMeltelinAsm.SelecteModules().FirstOrDefault((MeltelinAsmItemParam a) => a.Name.StartsWith(this.PlanSetting));
		}

		private void DelRegFrames(CLS cls, int sn)
		{
			// ToArray collects the matches first, so removing them does not change a collection
			// while it is being enumerated.
			var fran = cls.DataFrames.Where((CLSDataFrame a) => a.GetSN() == sn).ToArray<CLSDataFrame>();
			for (var i = 0; i < fran.Length; i++)
			{
				CLSDataFrame f = fran[i];
				cls.DataFrames.Remove(f);
			}
		}

		public void MakeClb(string fileName, int sn, float[] sp1, float[] sp2, MeltelinSGK_CLB_Params prms)
		{
			CLS cls = new CLS(fileName);
			{
				cls.Tool = "КарСарСАП";
				// Parameters are applied first, then date, serial and the 128 value pairs.
				CLSDataFrame frame = (CLSDataFrame)cls.CreateAndAddNewFrame(false);
				this.ApplyObject(frame, prms);
				frame.SetDate(DateTime.Now);
				frame.SetSN(sn);
				for (int i = 0; i < 128; i++)
				{
					// Descriptions run from SAPAM001 to SAPAM128, since i + 1 is padded to three
					// digits.
					frame.SetValueByDescription(string.Format("SAPAM{0:000}", i + 1), (double)sp1[i]);
					frame.SetValueByDescription(string.Format("INXAM{0:000}", i + 1), (double)sp2[i]);
				}
				frame.SetValue("RecTime", 26.0);
				frame.SetValue("MinfType", 0.0);
				// Each band is an inclusive sum of sp1 bins, so 79 to 109 covers 31 bins and 0 to
				// 127 covers all 128.
				frame.SetValue("Corona1", this.Count(sp1, 79.0, 109.0));
				frame.SetValue("Noise", this.Count(sp1, 64.0, 78.0));
				frame.SetValue("Trans", this.Count(sp1, 53.0, 63.0));
				frame.SetValue("TimeC", this.Count(sp1, 0.0, 127.0));
				cls.Write(fileName);
			}
		}

		private double Count(float[] a, double from, double to)
		{
			// The range is clamped to the array, then summed inclusively; if from ends up past to,
			// the result is 0.
			if (from < 0.0)
			{
				from = 0.0;
			}
			if (to >= (double)a.Length)
			{
				to = (double)(a.Length - 1);
			}
			double count = 0.0;
			int i = (int)from;
			while ((double)i <= to)
			{
				count += (double)a[i];
				i++;
			}
			return count;
		}

		public void ApplyObject(CLSDataFrame frame, object o)
		{
			using (IEnumerator<PropertyDescriptor> enu = TypeDescriptor.GetProperties(o).Cast<PropertyDescriptor>().GetEnumerator())
			{
				while (enu.MoveNext())
				{
					PropertyDescriptor pd = enu.Current;
					// Only properties marked with CLSItemAttribute are copied, by property name,
					// and only string, float and ushort types are written; others are skipped.
					if (pd.Attributes.Cast<Attribute>().FirstOrDefault((Attribute a) => a is CLSItemAttribute) != null)
					{
						if (pd.PropertyType == typeof(string))
						{
							frame.SetStringValue(pd.Name, pd.GetValue(o) as string);
						}
						else if (pd.PropertyType == typeof(float))
						{
							frame.SetValue(pd.Name, (float)pd.GetValue(o));
						}
						else if (pd.PropertyType == typeof(ushort))
						{
							frame.SetValue(pd.Name, (ushort)pd.GetValue(o));
						}
					}
				}
			}
		}

		/// <summary>
		/// Filled by the native coefficient call; it is read only after a successful call.
		/// </summary>
		private static float[] SpFrom = new float[1];

		private static float[] SpTo = new float[1];

		/// <summary>
		/// Passed to both native calls, so the per-frame routine uses the coefficients that
		/// calibration left here.
		/// </summary>
		private static float[] defBuffer = new float[9];

		private static bool AddToRegBOl;

		private Timer enableAsm;

		private string PlanSetting = "LorneLioSap";

		private static MeltelinSGK_CLB_Control currentControl;

		/// <summary>
		/// Set by ChannelsCalculated and reset by the calibration loop; together with testClsFrame,
		/// it hands each new frame to the waiting loop.
		/// </summary>
		private static bool inited;

		private static RegistredData testClsFrame;
	}
}
