/*
 * Plugin that compares two acoustic window readings with stored reference values and writes
 * derived attenuation, timing and class channels. Activate loads the reference parameters from a
 * per-device XML file, or creates empty ones, and must run before GetAcControl or
 * ChannelsCalculated, which dereference them. GetAcControl builds the panel and wires its events;
 * saving references and toggling correction both persist the file and push a new threshold to the
 * active acoustic window. On each new data set with exactly two windows, Calc smooths the raw
 * values through the shared Filter, turns them into decibel deltas and sorts the first amplitude
 * into four classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brideno.Registration;
using IK5Wrapper;

namespace Brideno.Plugins
{
	/// <summary>
	/// Плагин для обработки одноканального акустического блока
	/// </summary>
	public class AK_Correct : BasePlugin
	{
		private string ParamsFile
		{
			get
			{
				return Path.Combine(RegPaths.UserDeviceSettingsPath, Planshet.Name + "_AKCorrectParams.xml");
			}
		}

		/// <summary>
		/// Keeps a separate history per name across calls, so each name used in Calc must stay tied
		/// to one quantity.
		/// </summary>
		private Filter F = new Filter();

		private AKCorrectParams EtalonParams;

		/// <summary>
		/// Held per instance. Each GetAcControl call replaces it with a new
		/// panel and subscribes handlers on that panel.
		/// </summary>
		private IAK_Correct_Control AK_Correct_Control;

		#region Plugin Property Override methods

		/// <summary>
		/// Each call creates a fresh panel. While correction is on, the window's own threshold
		/// control is disabled, and a threshold is pushed only once references exist.
		/// </summary>
		public override object GetAcControl(object param)
		{
			AK_Correct_Control = PluginUIService.Instance.CreateAcousticPanel<IAK_Correct_Control>();
			AK_Correct_Control.IsCorrectionOn = EtalonParams.Enabled;

			AK_Correct_Control.CorrectPressed += AK_Correct_Control_CorrectPressed;
			AK_Correct_Control.CorrectionOnOffChanged += AK_Correct_Control_CorrectionOnOffChanged;
			AK_Correct_Control.DoubleClicked += AK_Correct_Control_DoubleClicked;
			AK_Correct_Control.IsCorrectionButtonEnabled = EtalonParams.Inited;

			var window = GlobalUI.ActiveAcousticWindow;

			if (window != null)
			{
				window.EnablePorogControl(!EtalonParams.Enabled);

				if (EtalonParams.Inited)
					window.SetPorog((int)Porog);
			}

			return AK_Correct_Control;
		}

		private async void AK_Correct_Control_DoubleClicked(object sender, EventArgs e)
		{
			await GlobalUI.UI.ShowMessageBoxAsync("Текущие значения коррекции:\r\n\n" + EtalonParams.ToString(), "Акустика");
		}

		/// <summary>
		/// When correction is off, the threshold uses the default attenuation 3.5: with U0 = 8191
		/// and L1 = 1, Um ≈ 5475 and the threshold is 342.
		/// </summary>
		private void AK_Correct_Control_CorrectionOnOffChanged(object sender, EventArgs e)
		{
			if (AK_Correct_Control != null)
			{
				EtalonParams.Enabled = AK_Correct_Control.IsCorrectionOn;

				EtalonParams.Save(ParamsFile);

				var window = GlobalUI.ActiveAcousticWindow;

				if (window != null)
				{
					window.EnablePorogControl(!EtalonParams.Enabled);

					if (EtalonParams.Enabled)
						window.SetPorog((int)Porog);
					else
					{
						var Um = U0 / Math.Pow(10, 3.5 * L1 / 20);
						window.SetPorog((int)(Um / 16));
					}
				}
			}
		}

		private async void AK_Correct_Control_CorrectPressed(object sender, EventArgs e)
		{
			var cad = GlobalUI.ActiveAcousticWindow?.CurrentCalcAcParamsData;

			if (cad != null)
			{
				// A clone that is not a list of exactly two entries leads to the warning below.
				var ad = cad.CloneXml() as List<CalcAcParamsData>;

				if (ad != null && ad.Count == 2)
				{
					if (await GlobalUI.UI.ShowQuestionMessageBoxAsync("Вы действительно ходите сохранить текущие показания как опорные?", "Акустика", false) == true)
					{
						// Setting the checkbox can raise CorrectionOnOffChanged before the new
						// readings are stored; SaveEtalonValues then pushes the threshold again
						// from the new values.
						AK_Correct_Control.IsCorrectionOn = EtalonParams.Enabled = true;
						SaveEtalonValues(ad);
					}
				}
				else
					await GlobalUI.UI.ShowWarningMessageBoxAsync("Невозможно сохранить значения. Не указаны окна либо нет сигнала", "Акустика");
			}
		}

		public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);
			EtalonParams = AKCorrectParams.Load(ParamsFile);

			if (EtalonParams == null)
				EtalonParams = new AKCorrectParams();
		}

		#endregion


		#region Plugin MainMethods

		public override void RegDataReceived(RegData raw)
		{
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			// Calc runs only on fresh data and only when the active window defines exactly two
			// acoustic windows.
			if (!raw.HasNewData)
				return;

			var ad = GlobalUI.ActiveAcousticWindow?.CurrentCalcAcParamsData;

			if (ad != null && ad.Count == 2) Calc(ad, data.Chanels);
		}

		public override bool WorkInInterval
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region Calc methods
		private double MaxAcp
		{
			get
			{
				// Default full-scale value used when no registrator is connected.
				double atc = 8191;
				if (Registrator.CurrentConnected)
					atc = Registrator.Current.MaxAcValue;
				return atc;
			}
		}

		private double U0 { get { return MaxAcp; } }
		private double L1 { get { return Planshet.AcWinsParams.L1; } }
		private double L2 { get { return Planshet.AcWinsParams.L2; } }
		private double S { get { return (double)Planshet.AcousticBase; } }

		private double Porog { get { return EtalonParams.CalcPorog(U0, L1, S); } }

		/// <summary>
		/// The first window's reading becomes A1 and the second A2. SetA1A2 may replace both with
		/// defaults before the threshold is recomputed and the file is saved.
		/// </summary>
		private void SaveEtalonValues(List<CalcAcParamsData> p)
		{
			double A1_Etalon = p[0].AK_Simple;
			double A2_Etalon = p[1].AK_Simple;

			EtalonParams.SetA1A2(A1_Etalon, A2_Etalon, U0, L1, S);

			if (AK_Correct_Control != null)
				AK_Correct_Control.IsCorrectionButtonEnabled = true;

			GlobalUI.ActiveAcousticWindow?.SetPorog((int)Porog);

			EtalonParams.Save(ParamsFile);
		}

		private void Calc(List<CalcAcParamsData> acData, Dictionary<string, double> ch)
		{
			//компонента акустики без коррекции
			double ak1 = acData[0].AK_Simple;
			double A2_Etalon = acData[1].AK_Simple;

			// Clamping to 1 keeps the logarithms below finite.
			if (ak1 < 1)
				ak1 = 1;

			if (A2_Etalon < 1)
				A2_Etalon = 1;

			//Компонента ультразвука без коррекции
			double ap1 = acData[0].AP_Simple;

			double ap2 = acData[1].AP_Simple;

			//TLMS1
			double t1 = acData[0].TLMS;
			double t2 = acData[1].TLMS;
			// Time difference between the two windows divided by the acoustic base S.
			double dt = (t2 - t1) / S;

			#region Filtration
			// With a window of 7 and 3 drops, a full window trims 7 → 5 → 3 → 1 sorted values,
			// which is the median. With 4 values only one trim happens (4 → 2) and the middle two
			// are averaged. The calls with count 8 and no drops are plain moving averages.
			ak1 = F.Filt(ak1, "ak1", 7, 3);
			A2_Etalon = F.Filt(A2_Etalon, "ak2", 7, 3);
			ap1 = F.Filt(ap1, "ap1", 7, 3);
			ap2 = F.Filt(ap2, "ap2", 7, 3);
			t1 = F.Filt(t1, "t1", 8, 0);
			t2 = F.Filt(t2, "t2", 8, 0);
			dt = F.Filt(dt, "dt", 8, 0);
			#endregion

			double dk1 = double.NaN, dk2 = double.NaN, alfak = double.NaN, dp1 = double.NaN, dp2 = double.NaN, alfap = double.NaN;

			var A1_Etalon = EtalonParams.A1o;
			var A2_Etalon2 = EtalonParams.A2o;

			//Внутренняя коррекция затухания
			double aplfa = EtalonParams.CalcAplfa(S);

			bool blkCorrectionEnabled = EtalonParams.Enabled;

			// With correction off, the references come from the fixed attenuation 3.5 instead of
			// the stored readings, so Um1 below equals U0.
			if (!blkCorrectionEnabled)
			{
				aplfa = 3.5;
				A1_Etalon = U0 / Math.Pow(10, aplfa * L1 / 20);
				A2_Etalon2 = A1_Etalon / Math.Pow(10, aplfa * S / 20);
			}

			double Dam1 = 20 * Math.Log10(U0 / A1_Etalon);
			// Um1 = A1_Etalon·10^(aplfa·L1/20), the same level CalcPorog builds; Umin1 then
			// removes the default 3.5 attenuation over L1.
			double Um1 = U0 / Math.Pow(10, (Dam1 - aplfa * L1) / 20);

			//Внутренняя коррекция порога
			double Umin1 = Um1 / Math.Pow(10, 3.50 * L1 / 20);

			//========================================Расчет дельты и альфы
			if (ak1 > 0)
				dk1 = 20 * Math.Log10(Um1 / ak1);

			if (A2_Etalon > 0)
				dk2 = 20 * Math.Log10(Um1 / A2_Etalon);

			alfak = (dk2 - dk1) / S;
			// Example: L2 = 1.5 caps alfak at 30 once dk2 exceeds 43 dB.
			if ((dk2 > (43) * L2 / 1.5) || (alfak > 30))
				alfak = 30;

			dk1 = F.Filt(dk1, "dk1", 8, 0);

			dk2 = F.Filt(dk2, "dk2", 8, 0);

			alfak = F.Filt(alfak, "alfak", 8, 0);

			//------------- УЗ
			if (ap1 > 0)
				dp1 = 20 * Math.Log10(Um1 / ap1);

			if (ap2 > 0)
				dp2 = 20 * Math.Log10(Um1 / ap2);

			// Unlike alfak, this slope is not capped; a NaN from either side is dropped by the
			// filter's NaN removal.
			alfap = (dp2 - dp1) / S;

			dp1 = F.Filt(dp1, "dp1", 8, 0);
			dp2 = F.Filt(dp2, "dp2", 8, 0);
			alfap = F.Filt(alfap, "alfap", 8, 0);

			Double ClassDTM = 0;

			Double ClassALRM = 0;
			// Classes by ak1 relative to Umin1: 75% and up → 1, 32–75% → 2, 5–32% → 3, and below
			// 5% → 4 with alarm class 4. Example: Umin1 = 5475 and ak1 = 2000 (about 37%) gives
			// class 2.
			if (ak1 >= Umin1 * 75 / 100)
			{
				ClassDTM = 1;
				ClassALRM = 0;
			}

			if (ak1 < Umin1 * 75 / 100 && ak1 >= Umin1 * 32 / 100)
			{
				ClassDTM = 2;
				ClassALRM = 0;
			}

			if (ak1 < Umin1 * 32 / 100 && ak1 >= Umin1 * 5 / 100)
			{
				ClassDTM = 3;
				ClassALRM = 0;
			}

			if (ak1 < Umin1 * 5 / 100)
			{
				ClassDTM = 4;
				ClassALRM = 4;
			}

			// ac_ak1 and ac_ak2 hold the filtered, clamped amplitudes rather than the raw
			// readings.
			ch.Set("ac_t1", t1);
			ch.Set("ac_t2", t2);
			ch.Set("ac_dt", dt);
			ch.Set("ac_ak1", ak1);
			ch.Set("ac_ak2", A2_Etalon);
			ch.Set("ac_dk1", dk1);
			ch.Set("ac_dk2", dk2);
			ch.Set("ac_alfak", alfak);
			ch.Set("ac_dp1", dp1);
			ch.Set("ac_dp2", dp2);
			ch.Set("ac_alfap", alfap);
			ch.Set("ac_ck", ClassDTM);
			ch.Set("ac_cp", ClassALRM);
		}
		#endregion

	}


	/// <summary>
	/// Smooths values per named series. It keeps the latest avgCount samples, ignores NaN, sorts,
	/// trims dropCount values from each end while more than two remain, and averages the rest; if
	/// every kept sample is NaN it returns NaN.
	/// </summary>
	public class Filter
	{
		private Dictionary<string, List<double>> Data = new Dictionary<string, List<double>>();

		public double Filt(double val, string name, int avgCount, int dropCount)
		{
			if (!Data.ContainsKey(name))
				Data.Add(name, new List<double>());

			var avg = Data[name];

			avg.Add(val);

			// The stored window can still hold NaN samples; they are only filtered out of the copy
			// below.
			while (avg.Count > avgCount)
				avg.RemoveAt(0);

			if (avg.Count > 0)
			{
				var lst = new List<double>(avg.Where(v => !double.IsNaN(v)));

				if (lst.Count > 0)
				{
					lst.Sort();

					for (var i = 0; i < dropCount; i++)
					{
						if (lst.Count > 2)
						{
							lst.RemoveAt(0);
							lst.RemoveAt(lst.Count - 1);
						}
					}

					return lst.Average();
				}
			}

			return double.NaN;
		}
	}
}
