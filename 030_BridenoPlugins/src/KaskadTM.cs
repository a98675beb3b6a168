/*
 * Sets up a plugin for tool address 1808 and declares the native calibration and frame-calculation
 * entry points in CalcAMS.dll. Activate sets default module and calibration-file names, runs base
 * activation, then lets argument parameters override the calibration file name, the start channel
 * and the module name. The constructor allocates a 1024-float coefficient buffer and a table of 25
 * output names for calculated frame values.
 */
using System;

namespace Brideno.Plugins
{
	public class KaskadTM : KaskadDllBase
	{
		/// <summary>
		/// Coefficient buffer handed to CalcClbKoef as a pointer; the constructor sizes it at 1024
		/// floats.
		/// </summary>
		protected float[] ClbKoef;

		protected bool ClbLoaded;

		/// <summary>
		/// Channel offset built in two steps in Activate. For example, a start value of 10 plus an
		/// offset of 5 gives 15.
		/// </summary>
		protected int StartCh;

		protected string[] CalcFrameNames;

		[System.Runtime.InteropServices.DllImport("CalcAMS.dll", EntryPoint = "CalcClbKoef", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public unsafe static extern int CalcClbKoef(string PathCLS, int ProbeNum, float* Koef);

		/// <summary>
		/// Every argument is a raw pointer, so managed buffers must stay pinned (for example with
		/// fixed) for the whole call.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("CalcAMS.dll", EntryPoint = "CalcFrame", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public unsafe static extern void CalcFrame(ushort* RawAcce, ushort* RawTens, float* Koef, float* CALC);

		public override int ToolAdress
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return 1808;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Activate(string argument, Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg)
		{
			int startChArg = 0;
			int startCh = 0;

			base.ModuleName = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(80064);
			this.ClsName = GetString(80090);

			// The argument overrides below run after base activation, so they replace the defaults
			// assigned just above.
			base.Activate(argument, plt, cfg);

			if (base.ArgParams.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(7532)))
			{
				// The default calibration name is replaced only when the lowercased value has the
				// expected ending; otherwise it stays as it is.
				if (base.ArgParams[GetString(7532)].ToLower().EndsWith(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(7532)))
				{
					base.ClsName = base.ArgParams[GetString(7532)].Trim();
				}
			}

			if (base.ArgParams.ContainsKey(GetString(6450)))
			{
				// If parsing fails, StartCh keeps its current value instead of being reset to
				// zero.
				if (int.TryParse(base.ArgParams[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6450)], out startChArg))
				{
					StartCh = startChArg;
				}
			}

			if (base.ArgParams.ContainsKey(GetString(6482)))
			{
				// This value is added to StartCh rather than assigned, so it shifts whatever the
				// previous parameter set, or the existing value if that parameter was absent.
				if (int.TryParse(base.ArgParams[GetString(6482)], out startCh))
				{
					StartCh += startCh;
				}
			}

			if (base.ArgParams.ContainsKey(GetString(14214)))
			{
				base.ModuleName = base.ArgParams[GetString(14214)].Trim();
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public KaskadTM()
		{
			jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
			this.ClbKoef = new float[1024];
			// Output labels for calculated values, listed in the order the frame results are
			// produced.
			this.CalcFrameNames = new string[]
			{
				GetString(80110),
				GetString(80120),
				GetString(80130),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(80140),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(80152),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(80164),
				GetString(80176),
				GetString(80184),
				GetString(80192),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(80200),
				GetString(80212),
				GetString(80224),
				GetString(80236),
				GetString(80248),
				GetString(80260),
				GetString(80272),
				GetString(80284),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(80296),
				GetString(80308),
				GetString(80320),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(80332),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(80344),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(80356),
				HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(80368),
				GetString(80380)
			};
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetString(int id)
		{
			return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
		}
	}
}
