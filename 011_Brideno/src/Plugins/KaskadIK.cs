/*
 * Declares the Cdecl native entry points of CalcIK.dll for calibration coefficients and per-frame
 * calculation, plus _controlfp from the C runtime for the floating-point control word. The float
 * and int array fields line up with the pointer arguments of those calls. The overrides of the
 * KaskadDllBase hooks have empty bodies, and ToolAdress returns 0.
 */
using System.Runtime.InteropServices;
using Brideno.Registration;
using System.Windows.Forms;
using GarteDex;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
	public class KaskadIK : KaskadDllBase
	{
		private bool isInitialized;
		private int probeNumber;
		private int channelCount;
		/// <summary>
		/// These nine arrays follow the order of CalcClbKoef's pointer arguments, pIsClb through
		/// pSico.
		/// </summary>
		private int[] isClb;
		private float[] gamAir;
		private float[] coef;
		private float[] fiar;
		private float[] gamma;
		private float[] prmPol;
		private float[] oprSig;
		private float[] cof;
		private float[] sico;
		/// <summary>
		/// Output buffer matching the DATA_CALC argument of CalcFrameIK.
		/// </summary>
		private float[] dataCalc;

		/// <summary>
		/// Strings go out as ANSI null-terminated text; the arrays behind the pointers must stay
		/// pinned and be sized as the DLL expects.
		/// </summary>
		[DllImport("CalcIK.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="CalcClbKoef")]
		public static extern unsafe int CalcClbKoef([MarshalAs(UnmanagedType.LPStr)] string MnemProbe, [MarshalAs(UnmanagedType.LPStr)] string path_cls, int probe_num, int* pIsClb, float* pGamAir, float* pCoef, float* pFiar, float* pGamma, float* pPrmPol, float* pOprSig, float* pCof, float* pSico);

		[DllImport("CalcIK.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="CalcFrameIK")]
		public static extern unsafe void CalcFrameIK([MarshalAs(UnmanagedType.LPStr)] string MnemProbe, ushort* DATA_RAW, float* GamAir, float* Coef, float* Cof, float* Sico, float* DATA_CALC);

		/// <summary>
		/// Sets the bits of the floating-point control word selected by mask to value and returns
		/// the resulting control word.
		/// </summary>
		[DllImport("msvcr70.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="_controlfp")]
		public static extern int _controlfp(int value, uint mask);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{

		}

		/// <summary>
		/// Always 0 here.
		/// </summary>
		public override int ToolAdress
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StartRegistring()
		{

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{

		}


	}
}
