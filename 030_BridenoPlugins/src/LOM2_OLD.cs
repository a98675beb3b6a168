/*
 * Drives a native LOM2calc routine through five static int buffers passed by address, each call
 * carrying a command code. Starting registration sends 0 and starts a 100 ms timer that sends 2 on
 * each tick while registering. Stopping sends 1, the device button sends 8 only when idle, and
 * channels are read from the tail of the B buffer.
 */
using System;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public partial class LOM2_OLD : BasePlugin
    {
        delegate void LOM2CalcDelegate(int pModA, int pModB, int ModC, int pCalc, int pParam);

        static LOM2CalcDelegate lom2Calc;
        private Timer deviceTimer;
        /// <summary>
        /// These are static, so all instances share them, and each constructor call replaces them
        /// with fresh arrays.
        /// </summary>
        static int[] modABuffer;
        static int[] modBBuffer;
        static int[] modCBuffer;
        static int[] calcBuffer;
        static int[] paramBuffer;
        static bool registring = false;

        public LOM2_OLD() : base()
        {
            var timer = new Timer();
            timer.Interval = 100;
            deviceTimer = timer;

            var dll = "LOM2Dll.dll";
            // The relative name resolves against the current directory; if the file is missing,
            // construction fails.
            if (!(System.IO.File.Exists(dll)))
                throw new Exception("Отсутствует файл " + dll);
            lom2Calc = Kernel32.GetDelegate(Kernel32.LoadLibrary(dll), "LOM2calc", typeof(LOM2CalcDelegate)) as LOM2CalcDelegate;

            deviceTimer.Tick += new EventHandler(DeviceTimer_Tick);
            modABuffer = new int[50000];
            modBBuffer = new int[50000];
            modCBuffer = new int[50000];
            calcBuffer = new int[50000];
            paramBuffer = new int[2048];
        }

        /// <summary>
        /// Calls the library the old way: the command goes to the command block's type slot
        /// (as ShowParamParams reads it, with the record flag beside it) and the five buffers
        /// are handed over by address.
        /// </summary>
        unsafe void RunCommand(int cmd)
        {
            paramBuffer[1] = cmd;
            paramBuffer[2] = registring ? 1 : 0;
            // Pinning keeps the arrays from moving while native code uses their addresses.
            fixed (int* a = modABuffer, b = modBBuffer, c = modCBuffer, d = calcBuffer, p = paramBuffer)
                lom2Calc((int)a, (int)b, (int)c, (int)d, (int)p);
        }

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            registring = false;
        }

        void DeviceTimer_Tick(object sender, EventArgs e)
        {
            // Stopping before the call keeps ticks from piling up during a slow native call; the
            // timer restarts only while registering.
            deviceTimer.Stop();
            if (!registring) return;
            RunCommand(2);
            deviceTimer.Start();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // The last three slots hold Parameter's low and high 16 bits, then D. For example,
            // high 1 and low 34464 give 65536 + 34464 = 100000, so Parameter is 100.0.
            int index = 49999;
            int low = modBBuffer[index];
            int high = modBBuffer[index - 1];
            int dValue = modBBuffer[index - 2];
            int parameter = low & 65535 | (high & 65535) << 16;
            Utils.Set(data.Chanels, "Parameter", parameter / 1000d);
            Utils.Set(data.Chanels, "D", (double)dValue);
        }

        public override void StartRegistring()
        {
            RunCommand(0);
            registring = true;
            deviceTimer.Start();
        }

        public override void StopRegistring()
        {
            // Command 1 goes out only while registering, so repeated stops do not call the library
            // again.
            if (registring)
                RunCommand(1);
            registring = false;
            deviceTimer.Stop();
        }

        public override void DeviceControlButton()
        {
            if (!registring)
                RunCommand(8);
        }
    }
}
