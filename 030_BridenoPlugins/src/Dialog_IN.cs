/*
 * Binds a native export from a loaded library to a typed delegate, forwards data requests through
 * it, and declares the curve table this dialog exposes. LoadGetDataFunc must run before GetData,
 * because GetData calls through the stored delegate. The library handle and the pointer buffers
 * come from the caller; this class only adapts the argument list. Curve descriptors are appended
 * to the inherited Curves collection, and the four string overrides supply this dialog's
 * identifiers.
 */
using System;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    public class Dialog_IN : DialogBase
    {
        /// <summary>
        /// StdCall sets how arguments are passed to the export. The native side writes its output
        /// through the pointer arguments into buffers the caller owns, rather than returning
        /// arrays.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        unsafe private delegate ushort GetDataDelegate(ushort N_zavod, bool Tag_NL, bool Tag_TK,
            double* Dp, ushort* OC_DAN, double* Array_Result, ushort* N_result);

        /// <summary>
        /// Stays null until LoadGetDataFunc assigns it. If the lookup yields an object that is not
        /// a GetDataDelegate, the as-cast leaves it null and GetData then throws
        /// NullReferenceException.
        /// </summary>
        private Dialog_IN.GetDataDelegate getDataFunc;

        protected override void LoadGetDataFunc(IntPtr lib)
        {
            // Looks up the export by name in lib and stores the typed wrapper for later GetData
            // calls.
            this.getDataFunc = Kernel32.GetDelegate(lib, "Modbus_IN_Dlt", typeof(Dialog_IN.GetDataDelegate)) as Dialog_IN.GetDataDelegate;
        }

        /// <summary>
        /// The tip argument is not forwarded. num becomes the first native argument, and the two
        /// flags are always passed as false.
        /// </summary>
        protected override unsafe int GetData(ushort num, ushort tip, double* pDepthData, ushort* pDataAns, double* pResData, ushort* resCnt)
        {
            // The native ushort result is widened to int, so the returned value is always in the
            // range 0 to 65535.
            return (int)this.getDataFunc(num, false, false, pDepthData, pDataAns, pResData, resCnt);
        }

        /// <summary>
        /// Registers 29 descriptors with indices 0 to 28 in ascending order, and the last argument
        /// groups them into bands 1 to 5. Several neighbouring entries differ only in their index,
        /// for example 0 and 1.
        /// </summary>
        protected override void InitCurves()
        {
            Curves.Add(new DialogCurveInfo(0, "Inclin", "URI", "Gra", "1LC", 1));
            Curves.Add(new DialogCurveInfo(1, "Inclin", "URI", "Gra", "1LC", 1));
            Curves.Add(new DialogCurveInfo(2, "PULS", "SigDR_lvl1", "qSigDR", "1LC", 1));
            Curves.Add(new DialogCurveInfo(3, "COUNT", "SigDR_lvl2", "qSigDR", "1LC", 1));
            Curves.Add(new DialogCurveInfo(4, "TEMP", "Temp", "qTemp", "1LC", 1));
            Curves.Add(new DialogCurveInfo(5, "COUNT", "SigDR_lvl3", "qSigDR", "1LC", 1));
            Curves.Add(new DialogCurveInfo(6, "GAL_DR", "Density", "qPlast.", "1LC", 2));
            Curves.Add(new DialogCurveInfo(7, "GAL_DR", "Density", "qPlast.", "1LC", 2));
            Curves.Add(new DialogCurveInfo(8, "PULS", "SigBK_lvl1", "qSigBK", "2LC", 2));
            Curves.Add(new DialogCurveInfo(9, "COUNT", "SigBK_lvl2", "qSigBK", "2LC", 2));
            Curves.Add(new DialogCurveInfo(10, "GAL_BK", "QBK_mean", "qCalib", "3LC", 2));
            Curves.Add(new DialogCurveInfo(11, "GAL_BK", "QBK_mean", "qCalib", "3LC", 2));
            Curves.Add(new DialogCurveInfo(12, "PULS", "N_cnt_mean", "N_cnt_mean", "3LC", 3));
            Curves.Add(new DialogCurveInfo(13, "COUNT", "SigBK_lvl3", "qSigBK", "2LC", 3));
            Curves.Add(new DialogCurveInfo(14, "PULS", "SigPK_lvl1", "qSigPK", "4LC", 3));
            Curves.Add(new DialogCurveInfo(15, "COUNT", "SigPK_lvl2", "qSigPK", "4LC", 3));
            Curves.Add(new DialogCurveInfo(16, "H2O", "Hw", "Porw", "5LC", 3));
            Curves.Add(new DialogCurveInfo(17, "H2O", "Hw", "Porw", "5LC", 3));
            Curves.Add(new DialogCurveInfo(18, "GAL", "QPK_mean", "qCalib", "5LC", 4));
            Curves.Add(new DialogCurveInfo(19, "GAL", "QPK_mean", "qCalib", "5LC", 4));
            Curves.Add(new DialogCurveInfo(20, "COUNT", "NPK_cnt_mean", "qPorow", "5LC", 4));
            Curves.Add(new DialogCurveInfo(21, "COUNT", "NPK_cnt_mean", "qPorow", "5LC", 4));
            Curves.Add(new DialogCurveInfo(22, "COUNT", "SigPK", "qSigPK", "5LC", 4));
            Curves.Add(new DialogCurveInfo(23, "PULS", "SigPK", "qSigPK", "5LC", 4));
            Curves.Add(new DialogCurveInfo(24, "PULS", "SigCU_lvl1", "qPorov", "6LC", 5));
            Curves.Add(new DialogCurveInfo(25, "PULS", "SigCU_lvl1", "qPorov", "6LC", 5));
            Curves.Add(new DialogCurveInfo(26, "COUNT", "SigCU_lvl2", "qPorov", "6LC", 5));
            Curves.Add(new DialogCurveInfo(27, "COUNT", "SigCU_lvl2", "qPorov", "6LC", 5));
            Curves.Add(new DialogCurveInfo(28, "COUNT", "SigCU", "qPorov", "6LC", 5));
        }

        public override string PltName => "GK";
        public override string DevName => "INcli1";
        public override string Driver => "IN"; 
        protected override string DllPrefix => "ValsaRel"; 
    }
}
