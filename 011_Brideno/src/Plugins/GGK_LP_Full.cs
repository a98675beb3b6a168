/*
 * A measurement-plugin class derived from BasePlugin that declares command codes, state flags,
 * counters, sample buffers, calculation parameters and three native calculation entry points. Its
 * overridden host hooks (activation, serial-number preparation, control lookup, registration start
 * and data arrival) return without acting, and GetControl returns null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Brideno;
using System.Media;
using System.Security.Cryptography;
using GarteDex;
using System.Timers;
using Brideno.Registration;
using System.Xml.Serialization;
using System.Management;
using System.DirectoryServices;
using System.Collections.Concurrent;

using System.Security.AccessControl;
using IK5Wrapper;

namespace Brideno.Plugins
{
    public class GGK_LP_Full : BasePlugin
    {
        #region internal classes




        /// <summary>
        /// Fourteen command codes numbered consecutively from 0x0 to 0xD; the explicit int base
        /// type lets each code be cast directly to an integer.
        /// </summary>
        private enum LdtCommand : int
        {
            SLDT = 0x0,
            CLDT = 0x1,
            STLD = 0x2,
            RLDL = 0x3,
            RSDL = 0x4,
            ITDL = 0x5,
            RLIT = 0x6,
            TLIT = 0x7,
            RDEN = 0x8,
            TDEN = 0x9,
            PEF = 0xA,
            RHOB = 0xB,
            ESLD = 0xC,
            DCAL = 0xD
        }

        private int _state;



        private bool _initialized;



        private bool _calibrating;


        private int _frameCount;


        private float[] _coefficients;



        private float[] _frameValues;



        private float[] _nearValues;



        private float[] _farValues;



        private short[] _nearSpectrum;



        private short[] _farSpectrum;



        private float _calcParam1;


        private float _calcParam2;


        private float _calcParam3;


        private float _calcParam4;


        private float _calcParam5;


        private float _calcParam6;


        private float _calcParam7;


        private float _calcParam8;



        private float _calcParam9;



        private float _calcParam10;



        private float _calcParam11;


        private float _calcParam12;


        private float _calcParam13;



        /// <summary>
        /// Static, so one control reference is shared by every instance of this plugin.
        /// </summary>
        private static GGK_LP_Full_Control _control;


        private bool _registering;


        private int _readMode;


        private string _deviceName;


        private bool _tempDisplay;


        private int _counter1;


        private int _counter2;


        private int _counter3;


        private int _counter4;


        private string _statusText;


        private float _lastValue;


        private System.DateTime _lastTime;


        private Dictionary<string, double> _values;

        private System.DateTime _startTime;



        private ushort[] _rawFrame;


        private int _frameIndex;


        private int _frameLength;

        /// <summary>
        /// Created at construction, so _lastRaw holds a RegData object instead of null before
        /// anything else assigns it.
        /// </summary>
        private RegData _lastRaw = new RegData();



        private float _offset;





        /// <summary>
        /// Resolved from the native library on first call, so a missing DLL or entry point surfaces
        /// then as DllNotFoundException or EntryPointNotFoundException. The string is marshalled as
        /// an ANSI null-terminated string, and every float pointer must point to memory pinned for
        /// the whole call, for example with a fixed block.
        /// </summary>
        [DllImport("CalcLdt_2013.dll", EntryPoint = "CalcClbKoefLdt", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int CalcClbKoefLdt(int p0, [MarshalAs(UnmanagedType.LPStr)] string p1, int p2, float* p3, float* p4, float* p5, float* p6, float* p7, float* p8, float* p9, float* p10, float* p11, float* p12, float* p13, float* p14, float* p15, float* p16, float* p17);
        /// <summary>
        /// Takes two ushort buffers and eleven float values by value, plus float and short buffers
        /// by pointer; managed arrays passed here must stay pinned until the call returns.
        /// </summary>
        [DllImport("CalcLdt_2013.dll", EntryPoint = "CalcFrameLdt", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void CalcFrameLdt(int p0, ushort* p1, ushort* p2, float p3, float p4, float p5, float p6, float p7, float p8, float p9, float p10, float p11, float p12, float p13, float p14, float p15, float* p16, short* p17, float* p18, short* p19);
        /// <summary>
        /// Cdecl means the caller cleans the stack, so this declaration's calling convention must
        /// match the library's export.
        /// </summary>
        [DllImport("CalcLdt_2013.dll", EntryPoint = "ReturnCommandToTool", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void ReturnCommandToTool(int p0, float p1, float p2, float* p3, ushort* p4);


        #endregion internal classes



        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
        }









        public override void BeforeGetSerialNumbers()
        {
        }



        #region Функции

        /// <summary>
        /// Returns null whatever param holds, so the host receives no control object from this
        /// plugin.
        /// </summary>
        public override object GetControl(object param)
        {
            return null;
        }

        public override void StartRegistring()
        { }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        { }




        private void ProcessSamples(float a, float b, float[] c, ushort d)
        {
        }

        public override void SkDataReceived(OneStepRecord data)
        {

        }




        /// <summary>
        /// Static, so it can be invoked without a plugin instance.
        /// </summary>
        public static void SendCmdUniversal(ushort cmd)
        {
        }






        public override void RegDataReceived(RegData raw)
        {
           
        }

        #endregion Функции













        /// <summary>
        /// Leaves every field except _lastRaw at its default: arrays and strings null, counters and
        /// parameters zero, flags false.
        /// </summary>
        public GGK_LP_Full()
        {
        }


    }
}
