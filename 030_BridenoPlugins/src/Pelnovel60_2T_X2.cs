/*
 * Binds the base class's calibration, voltage and data-conversion hooks to exports of the native
 * library Calc60Lib2_X2.dll, and supplies one side-panel control that is told when a calibration
 * is loaded.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class Pelnovel60_2T_X2 : Pelnovel60_2T
	{
		/// <summary>
		/// Static, so all instances of this class share one panel; it stays null until
		/// GetSidePanelControl first runs.
		/// </summary>
		private static PelnovelSTControl _sideControl = null;

		protected override bool Load_Clb(ushort num, string path)
		{
			return Load_Clb600(num, path);
		}

		protected override unsafe bool Calc_Voltage(int u, double* uu)
		{
			return Calc_Voltage60(u, uu);
		}

		protected override unsafe bool Calc_60Data2TmpN(int ax, int ay, int az, int fx, int fy, int fz, int tmp1, int tmp2, double* Teta, double* Phi, double* Alpha, double* Gamma, double* G, double* M, double* N)
		{
			return Calc_60_2_Data2TmpN(ax, ay, az, fx, fy, fz, tmp1, tmp2, Teta, Phi, Alpha, Gamma, G, M, N);
		}

		protected override bool _Loaded()
		{
			return IsLoaded();
		}

		public override object GetSidePanelControl()
		{
			// A disposed panel, for example after its form closed, is replaced with a new one
			// rather than returned.
			if (_sideControl != null && !_sideControl.IsDisposed)
			{
				return _sideControl;
			}

			_sideControl = new PelnovelSTControl { Tag = ModuleName.ToUpper(), ChSuf = ChSuf };

			return _sideControl;
		}

		protected override void SetClbloaded(string num)
		{
			// Before the panel exists, the notification is dropped.
			_sideControl?.ClbLoaded(num);
		}

[DllImport("Calc60Lib2_X2.dll", EntryPoint = "Calc60Data2TmpN", CallingConvention = CallingConvention.StdCall)]
private unsafe static extern bool Calc_60_2_Data2TmpN(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, double* p8, double* p9, double* p10, double* p11, double* p12, double* p13, double* p14);

[DllImport("Calc60Lib2_X2.dll", EntryPoint = "Loaded", CallingConvention = CallingConvention.StdCall)]
private static extern bool IsLoaded();

[DllImport("Calc60Lib2_X2.dll", EntryPoint = "CalcVoltage", CallingConvention = CallingConvention.StdCall)]
private unsafe static extern bool Calc_Voltage60(int p0, double* p1);

[DllImport("Calc60Lib2_X2.dll", EntryPoint = "LoadClb", CallingConvention = CallingConvention.StdCall)]
[return: MarshalAs(UnmanagedType.Bool)]
private static extern bool Load_Clb600([MarshalAs(UnmanagedType.U2)] ushort p0, [MarshalAs(UnmanagedType.AnsiBStr)] string p1);
	}
}
