/*
 * Computes eight derived channels from the SPCH spectrum through a native library. Init stores the
 * frame cycle and the constants file name. SetSN then loads coefficients for the tool number once.
 * ChannelsCalculated normalises the spectrum and lets the library fill the calc_ channels, while
 * ProcessData leaves raw data untouched. A successful load is never repeated, so Init must set the
 * file name before SetSN.
 */
using Brideno.Registration;
using System.IO;
using System.Runtime.InteropServices;

namespace Brideno.HorizProcessors
{
    public class MeltelinSkg : HorizDataProcessor
    {
        /// <summary>
        /// Filled by the native loader. Only the first A and B coefficient are passed to each frame
        /// calculation, while the 9-element matrix is passed whole.
        /// </summary>
        private float[] AClbrACoef = new float[1];
        private float[] AClbrBCoef = new float[1];
        private float[] AClbrMatrix = new float[9];

        private bool ClbLoaded;

        private int Cicle = 125;

        string ClsName = "SG90.cls";


        /// <summary>
        /// MarshalAs LPStr sends the path as a narrow ANSI string despite CharSet.Unicode; the code
        /// treats a return of 0 as success.
        /// </summary>
        [DllImport("CalSgkAm_Oilgis.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int CalcClbKoefGksAm([param: MarshalAs(UnmanagedType.LPStr)] string APathCls, int ANumberTool, float[] AClbrACoef, float[] AClbrBCoef, float[] AClbrMatrix);

        [DllImport("CalSgkAm_Oilgis.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int CalcFrameAm(float[] AHighSpector, float AClbrACoef, float AClbrBCoef, float[] AClbrMatrix, float[] AReturnValue);

        public int LoadClb(string constFile, int num)
        {
            return MeltelinSkg.CalcClbKoefGksAm(constFile, num, this.AClbrACoef, this.AClbrBCoef, this.AClbrMatrix);
        }

        public void CalcSGKFrame(float[] sp, RegistredData data)
        {
            float[] AReturnValue = new float[8];
            // The eight results are written only when the native call returns 0; otherwise the
            // channels keep their previous values.
            if (MeltelinSkg.CalcFrameAm(sp, this.AClbrACoef[0], this.AClbrBCoef[0], this.AClbrMatrix, AReturnValue) == 0)
            {
                data.Chanels["calc_int_tor"] = AReturnValue[0];
                data.Chanels["calc_int_ur"] = AReturnValue[1];
                data.Chanels["calc_int_cal"] = AReturnValue[2];
                data.Chanels["calc_int_gk"] = AReturnValue[3];
                data.Chanels["calc_mas_tor"] = AReturnValue[4];
                data.Chanels["calc_mas_ur"] = AReturnValue[5];
                data.Chanels["calc_mas_cal"] = AReturnValue[6];
                data.Chanels["calc_v_gk"] = AReturnValue[7];
            }
        }

        public float[] NormSp(float[] sp)
        {
            float[] normalized = new float[sp.Length];
            // The scale is 60000 / cycle, so with the default 125 each count is multiplied by 480.
            float scale = 60000.0f / Cicle;
            for (int index = 0; index < sp.Length; ++index)
                normalized[index] = sp[index] * scale;
            return normalized;
        }

        public override void Init(HorizDeviceSettings s, int frameCicleFromTask)
        {
            var prms = this.GetParams(s.ProcessingClassParams);
            if (prms.ContainsKey("cls"))
                this.ClsName = prms["cls"];
            this.Cicle = frameCicleFromTask;
        }

        public override void SetSN(int sn1, int sn2)
        {
            base.SetSN(sn1, sn2);
            string path = Path.Combine(RegPaths.ConstPath, this.ClsName);
            // An earlier success or a missing file skips loading. A failed load leaves ClbLoaded
            // false, so the next call tries again.
            if (this.ClbLoaded || !File.Exists(path))
                return;
            this.ClbLoaded = this.LoadClb(path, sn1) == 0;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // k_stim is the cycle in thousandths (125 gives 0.125) and is set on every frame, even
            // without coefficients.
            data.Chanels["k_stim"] = Cicle / 1000.0;
            if (this.ClbLoaded && data.FloatArray.ContainsKey("SPCH"))
            {
                float[] sp = this.NormSp(data.FloatArray["SPCH"]);
                this.CalcSGKFrame(sp, data);
            }
            base.ChannelsCalculated(data, raw);
        }

        public override void ProcessData(RegData rd, HorizDeviceSettings s)
        {
            
        }
    }
}
