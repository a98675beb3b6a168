/*
 * Binds Pelnovel60_2T's calibration and calculation hooks to the native Calc60Lib2_X2.dll through
 * stdcall P/Invoke. Each hook forwards its arguments unchanged and returns the native result. The
 * side panel control is created once and shared by all instances.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Pelnovel60_2T_X2 : Pelnovel60_2T
    {
        /// <summary>
        /// Static, so one panel instance serves every Pelnovel60_2T_X2 object.
        /// </summary>
        static PelnovelSTControl X2PelnovelSTControl= null;


        #region global - импорт из библиотеки
        /// <summary>
        /// The calibration path is marshalled as an ANSI BSTR.
        /// </summary>
        [DllImport("Calc60Lib2_X2.dll", EntryPoint = "LoadClb", CallingConvention = CallingConvention.StdCall)]
        private static extern Boolean LoadClbNative(UInt16 num, 
            [MarshalAs(UnmanagedType.AnsiBStr)]string pPath);
        [DllImport("Calc60Lib2_X2.dll", EntryPoint = "CalcVoltage", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe Boolean CalcVoltageNative(int U, double* UU);
        /// <summary>
        /// Results are written through the seven double pointers, so callers must pass valid
        /// writable memory for each one.
        /// </summary>
        [DllImport("Calc60Lib2_X2.dll", EntryPoint = "Calc60Data2TmpN", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe Boolean Calc60Data2TmpNNative(int Ax, int Ay, int Az, int Fx, int Fy, int Fz, int tmp1,
            int tmp2, double* Teta, double* Phi, double* Alpha, double* Gamma, double* G,
            double* M, double* N);
        [DllImport("Calc60Lib2_X2.dll", EntryPoint = "Loaded", CallingConvention = CallingConvention.StdCall)]
        private static extern Boolean LoadedNative();
        #endregion

        protected override bool Load_Clb(ushort num, string path) { return LoadClbNative(num, path); }
        protected override unsafe bool Calc_Voltage(int u, double* uu) { return CalcVoltageNative(u, uu); }
        protected override unsafe bool Calc_60Data2TmpN(int ax, int ay, int az, int fx, int fy, int fz, 
            int tmp1, int tmp2, double* Teta, double* Phi, double* Alpha, double* Gamma, 
            double* G, double* M, double* N) 
        { return Calc60Data2TmpNNative(ax, ay, az, fx, fy, fz, tmp1, tmp2, Teta, Phi, Alpha, Gamma, G, M, N); }
        /// <summary>
        /// Returns whatever the native Loaded export reports.
        /// </summary>
        protected override bool _Loaded() { return LoadedNative(); }

        // покажем текущие
        public override object GetSidePanelControl()
        {
            // The control is created lazily on the first request and reused after that.
            if (X2PelnovelSTControl == null) X2PelnovelSTControl = new PelnovelSTControl();
            return X2PelnovelSTControl;
        }

        /// <summary>
        /// Left empty, so this variant ignores the base's SetClbloaded step.
        /// </summary>
        protected override void SetClbloaded(string num)
        {
        }

    }
}
