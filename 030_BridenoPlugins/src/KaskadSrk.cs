/*
 * Sets up a KaskadDllBase plugin whose class name defaults to "srk". Activate stores that name,
 * runs the base activation, then applies the optional PltBdName and PryborFailure arguments from
 * ArgParams. Three Cdecl entry points of CalcSrkl.dll are declared for use with raw float buffers,
 * and the tool address is a fixed constant.
 */
using Brideno;
using Brideno.Registration;
using IGN43Lib;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
	public class KaskadSrk : KaskadDllBase
	{
		[DllImport("CalcSrkl.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CalcClbKoefSrkl")]
		private static extern unsafe int CalcClbKoefSrkl(string sa, int M_m, float* KP);
		[DllImport("CalcSrkl.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CalcClbValueSrkl")]
		private static extern unsafe void CalcClbValueSrkl(float* p, float* K, float* X_witout);
		[DllImport("CalcSrkl.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CalcFrameSrkl")]
		private static extern unsafe void CalcFrameSrkl(float* p, float* K, float* X_witout);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
			base.ClsName = "srk";
			// ClsName is set first so the base call runs with the default, and ArgParams is read
			// only after this call.
			base.Activate(argument, plt, cfg);
			if (base.ArgParams.ContainsKey("PltBdName"))
			{
				// The check ignores case but not whitespace, so "xPltBdName" replaces the name
				// while "xPltBdName " with a trailing space keeps "srk".
				if (base.ArgParams["PltBdName"].ToLower().EndsWith("pltbdname"))
				{
					this.ClsName = base.ArgParams["PltBdName"].Trim();
				}
			}
			if (base.ArgParams.ContainsKey("PryborFailure"))
			{
				this.priborFailure = base.ArgParams["PryborFailure"].Trim();
			}
		}

        public override int ToolAdress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 20480;
            }
        }

        #region static variables

        internal static KaskadSrk instance;

        #endregion

        #region class variables

        private bool initialized;
        private float[] coefficients;
        private string priborFailure;

        #endregion

        #region constructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KaskadSrk()
		{
			this.coefficients = new float[3];
			this.priborFailure = string.Empty;
		}

        #endregion
    }
}
