/*
 * Sets up a KaskadDllBase plugin with a fixed default class name and an integer baseValue.
 * Activate runs the base activation, then reads optional arguments from ArgParams in order: the
 * first may replace the class name, the second may replace baseValue, and the third may add an
 * offset to it. Native calculation entry points from CalcTP.dll take raw pointers, and the C
 * runtime's _controlfp is declared publicly.
 */
using System;
using IGN43Lib;
using Brideno;
using Brideno.Registration;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
	public class KaskadTD : KaskadDllBase
	{
		[DllImport("CalcTP.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CalcClbKoef")]
		private static extern unsafe int CalcClbKoef(string sa, int M_m, float* KP);

		[DllImport("CalcTP.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CalcFrame")]
		private static extern unsafe void CalcFrame(string sa, ushort* p, float* K, float* X_witout);

		[DllImport("msvcr70.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_controlfp")]
		public static extern int _controlfp(int value, uint mask);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
			this.ClsName = "Кaскад-Т/ТМ/ПТК";
			base.Activate(argument, plt, cfg);
			if (base.ArgParams.ContainsKey("PltBdName"))
			{
				if (base.ArgParams["PltBdName"].ToLower().EndsWith("pltbdname"))
				{
					this.ClsName = base.ArgParams["PltBdName"].Trim();
				}
			}
			int value;
			if (base.ArgParams.ContainsKey("UnreadableKey1"))
			{
				// A parseable UnreadableKey1 replaces the 9549 default outright, and an
				// unparseable one leaves it unchanged.
				if (int.TryParse(base.ArgParams["UnreadableKey1"], out value))
				{
					this.baseValue = value;
				}
			}
			int offset = 0;
			if (base.ArgParams.ContainsKey("UnreadableKey2"))
			{
				// The offset is added to whatever baseValue holds by now, so UnreadableKey1 "100"
				// with UnreadableKey2 "5" gives 105, while UnreadableKey2 "5" alone gives 9554; a
				// failed parse sets offset to 0 and adds nothing.
				if (int.TryParse(base.ArgParams["UnreadableKey2"], out offset))
				{
					this.baseValue += offset;
				}
			}
		}

        public override int ToolAdress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 49152;
            }
        }

        #region static variables

        private static KaskadTD instance;

        #endregion

        #region variables

        private int baseValue;
        private bool initialized;
        private float[] coefficients;
        private float[] frameValues;

        #endregion

        #region constructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KaskadTD()
		{
			this.baseValue = 9549;
			this.coefficients = new float[100];
			this.frameValues = new float[150];
		}

        #endregion
    }
}
