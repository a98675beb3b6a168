/*
 * Adapts a native electrical-module library to the Kaskad plugin base. LoadCoef fills intV and the
 * three coefficient arrays from a calibration file. CalcDataFrame then passes that same state into
 * every frame calculation.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
	public class KaskadEK : KaskadDllBase2
	{
		[DllImport("CalcEK.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CalcClbKoef(string mnem, string fileCls, int num, int flagTs07, ref float intV, float[] clbK,
			float[] clbK2, float[] clbK7);

		[DllImport("CalcEK.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CalcFrame(ushort[] dataRaw, float intV, float[] clbK, float[] clbK2, float[] clbK7,
			float[] output);

		private int flagTS07;

		private float intV;

		private float[] clbK;

		private float[] clbK2;

		private float[] clbK7;

		public override int ToolAdress
		{
			get
			{
				return 20;
			}
		}

		protected override int DataRawSize
		{
			get
			{
				return 20;
			}
		}

		protected override string ChPrefix
		{
			get
			{
				return "EK_";
			}
		}

		/// <summary>
		/// The array sizes set here are the buffer lengths handed to both native calls.
		/// </summary>
		public KaskadEK()
		{
			clbK = new float[10];
			clbK2 = new float[2];
			clbK7 = new float[2];
		}

		protected override int LoadCoef(string clsFile, int num)
		{
			// The mnemonic is taken from the file name only when none is set; for example,
			// "ek.cls" gives "EK".
			if (base.Mnem == null)
			{
				base.Mnem = Path.GetFileNameWithoutExtension(clsFile)?.ToUpper();
			}
			// intV is passed by reference, so the native loader can set the value that later
			// frames use.
			return CalcClbKoef(base.Mnem, clsFile, num, flagTS07, ref intV, clbK, clbK2, clbK7);
		}

		protected override float[] CalcDataFrame(ushort[] dataRaw)
		{
			// A new array is made for each frame, so results returned earlier stay unchanged.
			float[] array = new float[30];
			KaskadEK.CalcFrame(dataRaw, intV, clbK, clbK2, clbK7, array);
			return array;
		}

		protected override string[] GetCalcFrameNames()
		{
			return new string[27]
			{
				"Irg", "V216", "X35", "X36", "X33", "X34", "X31", "X32", "T", "Ro",
				"PRin", "Pin", "Pout", "Igg", "Bp", "Plf", "Prf", "Plb", "Pin_Igg", "Prb",
				"OWI", "GK", "GK_T", "WG", "WG1", "TAU", "TAU2"
			};
		}
	}
}
