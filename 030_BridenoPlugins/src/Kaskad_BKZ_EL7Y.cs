/*
 * Plugin for tool address 61716 that turns a block of 35 raw words into calibrated values through
 * CalcEL7Y.dll. Activate must run first: it sets the calibration file name, the start channel and
 * the module name from arguments. StartRegistring then loads the coefficients for the module's
 * serial number into four 16-float arrays and sets calibrationLoaded only when the native loader
 * returns 0. For each frame, ChannelsCalculated does nothing until that flag is set. Otherwise it
 * copies raw words from startChannel onward, runs CalcFrame and stores the first 28 results as
 * named channels.
 */
using System;

namespace Brideno.Plugins
{
	public class Kaskad_BKZ_EL7Y : KaskadDllBase
	{
		/// <summary>
		/// Index in raw.DataB of the first of the 35 words fed to CalcFrame; it is 0 unless an
		/// argument sets it.
		/// </summary>
		private int startChannel;

		/// <summary>
		/// Gate for ChannelsCalculated. It is cleared at the start of each StartRegistring, so a
		/// failed load turns frame output off even after an earlier success.
		/// </summary>
		private bool calibrationLoaded;

		/// <summary>
		/// This array and the three below are 16 floats each and are filled by CalcClbKoef.
		/// </summary>
		private float[] sinAcceScale;

		private float[] sinAcceNull;

		private float[] all2AcceNull;

		private float[] all2AcceScale;

		private string[] channelNames;

		[System.Runtime.InteropServices.DllImport("CalcEL7Y.dll", EntryPoint = "CalcClbKoef", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern int CalcClbKoef(string PathCLS, int ProbeNum, float[] SinAcceScale, float[] SinAcceNull, float[] All2AcceNull, float[] All2AcceScale);

		[System.Runtime.InteropServices.DllImport("CalcEL7Y.dll", EntryPoint = "CalcFrame", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern void CalcFrame(ushort[] BKZData, float[] SinAcceScale, float[] SinAcceNull, float[] All2AcceNull, float PeakPeakFactor, float[] CalcData);

		public override int ToolAdress
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return 61716;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Activate(string argument, Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg)
		{
			int parsedStartChannel = 0;

			base.Activate(argument, plt, cfg);
			// The default calibration name is assigned after base activation and may then be
			// replaced by the argument check below.
			this.ClsName = GetString(80392);

			if (base.ArgParams.ContainsKey(GetString(7532)))
			{
				if (base.ArgParams[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(7532)].ToLower().EndsWith(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(7532)))
				{
					base.ClsName = base.ArgParams[GetString(7532)].Trim();
				}
			}

			if (base.ArgParams.ContainsKey(GetString(6450)))
			{
				// A value that fails to parse leaves startChannel unchanged.
				if (int.TryParse(base.ArgParams[GetString(6450)], out parsedStartChannel))
				{
					this.startChannel = parsedStartChannel;
				}
			}

			if (base.ArgParams.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14214)))
			{
				base.ModuleName = base.ArgParams[GetString(14214)].Trim();
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void StartRegistring()
		{
			base.StartRegistring();

			// Serial number of this module. A non-numeric value ends the method silently, with
			// calibrationLoaded left false.
			string number = base.Planshet.PriborNumber.GetNumber(base.ModuleName);
			int serialNumber = 0;
			this.calibrationLoaded = false;
			// The path is a plain concatenation, so the separator has to come from ConstPath or
			// ClsName.
			string text = Brideno.RegPaths.ConstPath + base.ClsName;

			if (!int.TryParse(number, out serialNumber))
			{
				return;
			}

			// A missing calibration file produces a warning that includes the full path, and
			// loading stops.
			if (!System.IO.File.Exists(text))
			{
				SentTextMessage(base.ModuleName, GetString(74094) + text, Brideno.NotifyIconType.Warning);
				return;
			}

			// Any non-zero status from the native loader counts as failure.
			this.calibrationLoaded = CalcClbKoef(text, serialNumber, sinAcceScale, sinAcceNull, all2AcceNull, all2AcceScale) == 0;
			if (this.calibrationLoaded)
			{
				return;
			}

			// The failure warning names both the file path and the serial number that was
			// requested.
			SentTextMessage(base.ModuleName, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(74008) + text + GetString(5510) + serialNumber.ToString(), Brideno.NotifyIconType.Warning);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void ChannelsCalculated(Brideno.RegistredData data, Brideno.RegData raw)
		{
			if (!this.calibrationLoaded)
			{
				return;
			}
			// Output buffer for CalcFrame. Only the first channelNames.Length entries (28) are
			// published.
			float[] calcData = new float[128];
			ushort[] array = new ushort[35];

			// Positions past the end of raw.DataB stay 0. For example, startChannel 30 with a
			// DataB length of 40 fills array[0..9] and leaves the other 25 words at zero.
			for (int i = 0; i < array.Length; i++)
			{
				int channel = i + this.startChannel;
				if (channel < raw.DataB.Length)
				{
					array[i] = ((char[])(object)raw.DataB)[channel];
				}
			}
			// The first element of all2AcceScale is passed as the scalar PeakPeakFactor argument.
			CalcFrame(array, sinAcceScale, sinAcceNull, all2AcceNull, all2AcceScale[0], calcData);
			for (int j = 0; j < this.channelNames.Length; j++)
			{
				// calcData[j] is stored as a double under a fixed prefix followed by the
				// lowercased name at index j, so the order of the name table decides which value
				// each channel receives.
				Brideno.Utils.Set(data.Chanels, GetString(80412) + channelNames[j].ToLower(), (double)calcData[j]);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Kaskad_BKZ_EL7Y()
		{
			jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
			this.sinAcceScale = new float[16];
			this.sinAcceNull = new float[16];
			this.all2AcceNull = new float[16];
			this.all2AcceScale = new float[16];
			// 28 output names, one for each published calcData entry, in order.
			this.channelNames = new string[]
			{
				GetString(76664),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(76652),
				GetString(76676),
				GetString(76192),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(76180),
				GetString(76016),
				GetString(76386),
				GetString(76144),
				GetString(76122),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(76110),
				GetString(76134),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(76156),
				GetString(76100),
				GetString(76026),
				GetString(76306),
				GetString(80438),
				GetString(76264),
				GetString(76254),
				GetString(76068),
				GetString(76232),
				GetString(76214),
				GetString(76204),
				GetString(76224),
				GetString(76242),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(52470),
				GetString(76342),
				GetString(76698),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(76318)
			};
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static Kaskad_BKZ_EL7Y()
		{
			jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetString(int id)
		{
			return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
		}
	}
}
