/*
 * A plugin for the Kaskad SRK device. After each set of channels is calculated, it picks a
 * calibration row by the coil's RT value. It then passes that row, with a 16-float coefficient
 * array, to a native calculation library. Activate only raises a flag, StartRegistring does
 * nothing, and ToolAdress always returns 0. The coefficient array is a field. Each call that finds
 * a row refills it from the module configuration, then hands it to native code as a pinned
 * pointer.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    /// <summary>
    /// Класс для работы с прибором Каскад СРК
    /// </summary>
    public class KaskadSrk : KaskadDllBase
    {
        #region винды расчета

        /// <summary>
        /// Entry points use the cdecl convention, so the caller clears the stack. The managed
        /// string is marshalled as a native string argument.
        /// </summary>
        [DllImport("CalcSrkl.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        unsafe static extern int CalcClbKoefSrkl(
           String pPet,		// исходные данные, указатель на строку
   int u,
   float* kPp);							// массив парам.матрицы
        
        /// <summary>
        /// The next two entry points take raw float pointers; any caller must pin its arrays with
        /// fixed, as ChannelsCalculated does.
        /// </summary>
        [DllImport("CalcSrkl.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        unsafe static extern void CalcClbValueSrkl(
   float* pPm, 				// вх/вых данные (калибр.мат)
   float* pVal, 			// вх. данные (изм.кан)
   float* p0);							// в. данные (базов кан)
        
        [DllImport("CalcSrkl.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        unsafe static extern void CalcFrameSrkl(
       float* pD,			// вх. данные (измер)
         float* pPm,		// вх/вых данные калибр.мат
         float* pFr);		// вых данные (скорр.изм)
        #endregion

        /// <summary>
        /// Признак того, что наш модуль подключен
        /// </summary>
        bool IsActive = false;

        /// <summary>
        /// The length of 16 must match both the count given to Marshal.Copy and the u argument to
        /// CalcClbKoefSrkl; changing one means changing all three.
        /// </summary>
        float[] Koef = new float[16];

        /// <summary>
        /// Метод вызывается при подключении библиотеки
        /// </summary>
        public override void Activate(string argument,Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            this.IsActive = true;
        }

        /// <summary>
        /// Адрес прибора
        /// </summary>
        public override int ToolAdress
        {
            get { return 0; }
        }

        /// <summary>
        /// Сообщение о начале прогона
        /// </summary>
        public override void StartRegistring()
        {

        }

        /// <summary>
        /// Holds the row chosen by the latest call; when RT has no row it keeps its previous text.
        /// </summary>
        string ClbText;

        unsafe public override void ChannelsCalculated(RegistredData data,RegData raw)
        {
            // The coil is looked up in the board's connection table, using the channel for counter
            // 0 cast to uint.
            Katushka kat = this.Plan.Board.Svjaz[(uint)data.GetChannelForCounter(0)].Katushka;

            // Only RT values 0..10 have a row. For any other value the calibration is not
            // calculated.
            switch (kat.RT)
            {
                // Each row is a brace-delimited text passed unchanged to the native library; the
                // rows differ only in their tag and numbers.
                case 0:
                    ClbText= "{\"Z0A\", {0.04401,-0.5811,-0.58158,-0.75753,-0.58901,-0.58901}, 0.04401, 0.1554,\"\"}";
                    break;
                case 1:
                    ClbText = "{\"Z0B\", {0.13256,-0.3217,-0.3219,-0.44935,-0.33253,-0.33253}, 0.13256, 0.3688,\"\"}";
                    break;
                case 2:
                    ClbText = "{\"Z0C\", {0.21394,-0.20983,-0.20993,-0.29591,-0.22367,-0.22367}, 0.21394, 0.74551,\"\"}";
                    break;
                case 3:
                    ClbText = "{\"Z0D\", {0.29325,-0.16215,-0.16225,-0.22998,-0.17915,-0.17917}, 0.29325, 1.2547,\"\"}";
                    break;
                case 4:
                    ClbText = "{\"Z0E\", {0.37009,-0.13392,-0.13401,-0.18783,-0.15078,-0.15079}, 0.37009, 1.9005,\"\"}";
                    break;
                case 5:
                    ClbText = "{\"Z0F\", {0.44564,-0.11644,-0.11652,-0.16153,-0.13315,-0.13316}, 0.44564, 2.6107,\"\"}";
                    break;
                case 6:
                    ClbText = "{\"Z10\", {0.51846,-0.10505,-0.10512,-0.14453,-0.12272,-0.12272}, 0.51846, 3.3882,\"\"}";
                    break;
                case 7:
                    ClbText = "{\"Z11\", {0.5908,-0.097591,-0.097624,-0.13296,-0.1161,-0.1161}, 0.5908, 4.2508,\"\"}";
                    break;
                case 8:
                    ClbText = "{\"Z12\", {0.66269,-0.093082,-0.093098,-0.12522,-0.11498,-0.11498}, 0.66269, 5.2054,\"\"}";
                    break;
                case 9:
                    ClbText = "{\"Z13\", {0.73202,-0.090947,-0.09095,-0.12154,-0.11878,-0.11878}, 0.73202, 6.2557,\"\"}";
                    break;
                case 10:
                    ClbText = "{\"Z14\", {0.79939,-0.090165,-0.090164,-0.12113,-0.13117,-0.13117}, 0.79939, 7.4051,\"\"}";
                    break;
                default:
                    // Returns before the copy and the native call, so Koef keeps whatever the last
                    // successful call left in it.
                    return;
            }

            // Overwrites all 16 elements of Koef with floats read from the unmanaged memory that
            // the module configuration returns for this type. That memory must hold at least 64
            // bytes.
            Marshal.Copy(this.MainForm.DeviceLaunch.ModuleManager.ModulesCfg.GetIntPtr(typeof(KaskadSrk)), Koef, 0, 16);

            // fixed pins Koef so the garbage collector cannot move it while native code writes
            // through pKoef. The pointer must not be kept past this block.
            fixed (float* pKoef = Koef)
            {
                CalcClbKoefSrkl(ClbText, 16, pKoef);
            }

        }

    }
}
