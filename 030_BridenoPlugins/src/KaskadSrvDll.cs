/*
 * Reads device and serial settings from the activation argument, then loads a native driver
 * library from the application directory and binds four of its exported functions as delegates.
 * Activate clears the loaded flag and lets the base class fill ArgParams. It then copies the
 * settings and resolves the library path through getLibPath. Finally it loads the library, binds
 * the exports and calls OnLoad with the device name. Any exception becomes an error notification
 * instead of propagating, so is_lib_loaded stays false.
 */
using System;
using Brideno.Registration;
using Brideno;

namespace Brideno.Plugins {
    public class KaskadSrvDll : BasePlugin {
        static internal KaskadSrvDll Host = null;
        private string DIALIB_NAME = "";
        private string DEV_NAME = "";
        private string PORT_PATH = "";
        private int BAUDRATE = 0;
        private int BITS = 0;
        private int PARITY = 0;
        private int STOP_BITS = 0;
        /// <summary>
        /// Set to true only after all four delegates are bound and OnLoad has returned 0.
        /// </summary>
        private bool is_lib_loaded = false;
        private bool use_kal = false;

        /// <summary>
        /// These signatures must match the library's exports, since each delegate is built from an
        /// export of that name.
        /// </summary>
        private delegate int OnLoadDelegate(string Mnem);
        private delegate IntPtr GetPointerDelegate();
        private delegate int ProcessBufferDelegate(IntPtr pBufIN, IntPtr pBufOUT);
        private delegate int ReadBufferDelegate(IntPtr pBuf);

        private OnLoadDelegate OnLoad;
        private ReadBufferDelegate ReadBuffer;
        private ProcessBufferDelegate ProcessBuffer;
        private GetPointerDelegate GetPointer;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg) {
            // Cleared first so a repeated Activate that fails does not keep a flag left true by an
            // earlier success.
            is_lib_loaded = false;
            base.Activate(argument, plt, cfg);

            if (base.ArgParams.ContainsKey("DEV_NAME")) {
                // A missing key keeps the field's current value, which is an empty string unless a
                // prior Activate set it.
                DEV_NAME = base.ArgParams["DEV_NAME"].ToUpper();
            }
            if (base.ArgParams.ContainsKey("PORTPATH")) {
                PORT_PATH = base.ArgParams["PORTPATH"].ToUpper();
            }
            if (base.ArgParams.ContainsKey("DIALIB")) {
                DIALIB_NAME = base.ArgParams["DIALIB"].ToUpper();
            }
            if (base.ArgParams.ContainsKey("BAUDRATE")) {
                // TryParse writes 0 when the text is not a whole number, so "9600x" sets BAUDRATE
                // to 0 rather than keeping the old value.
                int.TryParse(base.ArgParams["BAUDRATE"], out BAUDRATE);
            }
            if (base.ArgParams.ContainsKey("BITS")) {
                int.TryParse(base.ArgParams["BITS"], out BITS);
            }
            if (base.ArgParams.ContainsKey("STOP_BITS")) {
                int.TryParse(base.ArgParams["STOP_BITS"], out STOP_BITS);
            }
            if (base.ArgParams.ContainsKey("PARITY")) {
                int.TryParse(base.ArgParams["PARITY"], out PARITY);
            }
            try {// Запуск стандартных функций библиотеки драйвера
                // Checked before loading so a missing file produces a message that names
                // DIALIB_NAME.
                if (!System.IO.File.Exists(getLibPath())) throw new Exception("Не найдена библиотека драйвера " + DIALIB_NAME);
                IntPtr pDLL = Kernel32.LoadLibrary(getLibPath());
                OnLoad = Kernel32.GetDelegate(pDLL, "OnLoad", typeof(OnLoadDelegate)) as OnLoadDelegate;
                ReadBuffer = Kernel32.GetDelegate(pDLL, "ReadBuffer", typeof(ReadBufferDelegate)) as ReadBufferDelegate;
                ProcessBuffer = Kernel32.GetDelegate(pDLL, "ProcessBuffer", typeof(ProcessBufferDelegate)) as ProcessBufferDelegate;
                GetPointer = Kernel32.GetDelegate(pDLL, "GetPointer", typeof(GetPointerDelegate)) as GetPointerDelegate;
                // Any nonzero return from OnLoad is treated as failure.
                if (OnLoad(DEV_NAME) != 0) throw new Exception("Driver " + DEV_NAME + " is not load, library " + DIALIB_NAME);
                
                is_lib_loaded = true;
            } catch (Exception ex) {
                SentTextMessage("Ошибка:", ex.Message, NotifyIconType.Error);
            }
        }

        private string getLibPath()
        {
            // DIALIB_NAME is upper-cased, and Path.Combine returns it unchanged when it is already
            // an absolute path.
            return System.IO.Path.Combine(Brideno.RegPaths.App, DIALIB_NAME); ;
        }
    }
}
