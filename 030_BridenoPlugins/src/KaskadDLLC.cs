/*
 * Adapts a native calibration and frame library to the Kaskad plugin base. Activate reads the
 * calibration file name, the module name and other settings from the tool arguments.
 * StartRegistring then loads coefficients for the probe's serial number and records whether that
 * worked. CalcDataFrame converts each raw frame into values whose names come from curveNames.
 * AddCurves builds one plot curve per name.
 */
using Brideno.Registration;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
	public class KaskadDLLC : KaskadDllBase2
	{
		[DllImport("CalcDLLC.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CalcClbKoef(string fileCls, int num, int flagTs07, int flagCompress);

		[DllImport("CalcDLLC.dll", CallingConvention = CallingConvention.Cdecl)]
		private static unsafe extern void CalcFrame(ushort* data, float* waves);

		private int numSonds = 9549;

		private bool regState;

		/// <summary>
		/// Native CalcFrame writes its results here, and CalcDataFrame returns this same instance,
		/// so each frame overwrites the values from the one before.
		/// </summary>
		private float[] rezArray = new float[31];

		private static string[] curveNames = new string[27]
		{
			"NS", "ND", "KS11", "KS12", "KS13", "KS14", "KS21", "KS22", "KS23", "KS24",
			"WD1", "ETA", "KAP", "WDMAX", "KS53", "KS62", "KS65", "KS64", "KS63", "KS72",
			"KS73", "KS12_11", "KS14_11", "EX", "NFIT", "KSEB", "KSM"
		};

		public override int ToolAdress
		{
			get
			{
				return 57862;
			}
		}

		/// <summary>
		/// The frame size and channel prefix are named in no file: both come from the tool's
		/// config string ("size=...", the module name), as the channel start does ("chanel=...").
		/// </summary>
		protected override int DataRawSize => base.ArgParams.TryGetValue("size", out string size) && int.TryParse(size, out int n) ? n : 0;

		protected override string ChPrefix => ModuleName;

		protected override string[] GetCalcFrameNames() => curveNames;

		protected override int LoadCoef(string clsFile, int num) => CalcClbKoef(clsFile, num, 0, 0);

		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);
			// The default is set first so that a CLSPATH argument can replace it.
			ClsName = "KaskadDLLC.cls";
			if (base.ArgParams.ContainsKey("NUMSONDS") && int.TryParse(base.ArgParams["NUMSONDS"], out int result))
			{
				numSonds = result;
			}
			// The path is accepted only if it ends in ".cls" after trimming, in any letter case;
			// any other value keeps the default name.
			if (base.ArgParams.ContainsKey("CLSPATH") && base.ArgParams["CLSPATH"].Trim().ToLower().EndsWith(".cls"))
			{
				ClsName = base.ArgParams["CLSPATH"].Trim();
			}
			if (base.ArgParams.ContainsKey("MODULE"))
			{
				ModuleName = base.ArgParams["MODULE"].Trim();
			}
		}

		public override void StartRegistring()
		{
			base.StartRegistring();
			string number = Planshet.PriborNumber.GetNumber(ModuleName);
			int serialNumber = 0;
			int resultCode = 0;
			// Cleared before the early returns, so a failed start never keeps the success of an
			// earlier one.
			regState = false;
			string text = RegPaths.ConstPath + ClsName;
			// A number that is not an integer ends the method without any message, leaving
			// regState false.
			if (!int.TryParse(number, out serialNumber))
			{
				return;
			}
			if (!File.Exists(text))
			{
				base.SentTextMessage(ModuleName, "Начало регистрации. Не найден файл КЛБ: " + text, NotifyIconType.Error);
				return;
			}
			resultCode = CalcClbKoef(text, serialNumber, 0, 0);
			// The native loader signals success with 0; any other code counts as a failure.
			regState = (resultCode == 0);
			if (!regState)
			{
				base.SentTextMessage(ModuleName, "Начало регистрации. Невозможно чтение из файла КЛБ: " + text + " для зонда #"
					+ serialNumber.ToString(), NotifyIconType.Error);
			}
		}

		public static void AddCurves(Planshet plt)
		{
			plt.Curves.Clear();
			for (int i = 0; i < curveNames.Length; i++)
			{
				string prefix = "K";
				// Indices 0–13 get "K" and 14–26 get "D"; for example, i = 14 ("KS53") gives the
				// name "D_KS53".
				if (i > 13)
				{
					prefix = "D";
				}
				string mnemonic = curveNames[i];
				LineCurve lineCurve = new LineCurve();
				lineCurve.Name = prefix + "_" + mnemonic;
				lineCurve.Mnemonic = mnemonic;
				// Integer division puts seven curves on each track: indices 0–6 go to track 1 and
				// 21–26 go to track 4.
				lineCurve.Road = i / 7 + 1;
				lineCurve.Expression = "CR(" + mnemonic.ToLower() + ")";
				plt.Curves.Add(lineCurve);
			}
		}

		protected override unsafe float[] CalcDataFrame(ushort[] dataRaw)
		{
			// Pinning keeps both buffers from moving while native code reads and writes them
			// through raw pointers.
			fixed (ushort* data = dataRaw)
			fixed (float* waves = rezArray)
			{
				KaskadDLLC.CalcFrame(data, waves);
			}
			return rezArray;
		}
	}
}
