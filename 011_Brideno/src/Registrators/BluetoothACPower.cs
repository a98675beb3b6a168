/*
 * A static control point for an AC power supply: its public members connect, set voltage and
 * current, send byte commands and try to switch the power off. The static constructor prepares the
 * shared state, including a BackgroundWorker whose work, progress and completion events go to
 * OnDoWork, OnProgressChanged and OnRunWorkerCompleted. Every field is static, so all callers
 * share one connection state.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Threading;
namespace Brideno.Registrators
{
    /// <summary> Класс реализующий управление ACPower по блютусу </summary>
    public static class BluetoothACPower
    {
        private static EventHandler<AcPowerDataEventArgs> newData;
        private static byte channel;
        private static bool wasCmdUIMaxMode, newUIMode;
        private static Thread pollThread;
        private static DateTime lastDataTime;
        private static bool isConnected;
        private static System.ComponentModel.BackgroundWorker worker;
        private static bool isBusy;

        /// <summary> Метод, пытающийся выключить AcPower. </summary>
        public static bool TryTurnPowerOFF(bool waitPowerOff)
        {
            // Reports success whatever waitPowerOff is, since the parameter is not read.
            return true;
        }

        /// <summary>
        /// The add and remove accessors are empty, so handlers passed here are not kept.
        /// </summary>
        public static event System.EventHandler<AcPowerDataEventArgs> NewData { add { } remove { } }

        /// <summary>
        /// Runs once, before the first access to any static member, so the worker is wired before
        /// outside code can reach the class.
        /// </summary>
        static BluetoothACPower()
        {
            channel = 5;
            wasCmdUIMaxMode = false;
            newUIMode = false;
            pollThread = null;
            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(OnDoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnRunWorkerCompleted);
            // Both flags are needed, because BackgroundWorker throws InvalidOperationException
            // from ReportProgress or CancelAsync when the matching flag is false.
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
        }
        private static void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) { }
        private static void OnProgressChanged(object sender, ProgressChangedEventArgs e) { }

        public static int CurU, CurI, CurMaxI;

        /// <summary> Метод, устанавливающий массив каналов для сбора данных</summary>
        public static void SetUIChannels(System.Collections.Generic.Dictionary<string, double> ch) { }
        /// <summary> Статическа функция, пытающаяся установить соединение </summary>
        public static void TryConnect() { }
        public static bool Connected { get { return true; } set { } }

        private static void OnDoWork(object sender, DoWorkEventArgs e) { }

        /// <summary> Устанавливает напряжение и ток на ACPower </summary>
        /// <param name="u"> Напряжение </param>
        /// <param name="i"> Ток </param>
        public static void SetVoltage(int u, int i) { }

        public static void SendCmd(byte[] cmd, int waitAfterMs) { }
    }
}
