/*
 * Drives a serial request/reply exchange for a side-panel control, with all state held in static
 * fields shared by every plugin instance. The static constructor loads the saved config and wires
 * one BackgroundWorker whose loop sends RequestBytes, plus a checksum byte, over the shared A485
 * exchange about every 300 ms whenever RequestBytes is set. Each 17-byte reply becomes a
 * KronosFrame that ProgressChanged passes to the control stored in CTRL. Connect starts the loop
 * after the exchange connects, and RegistratorDisconnected stops it. ChannelsCalculated copies the
 * control's ZK_Const into a data channel on each calculation.
 */
using System;
using System.Windows.Forms;
using Brideno;
using System.ComponentModel;
using System.Threading;

namespace Brideno.Plugins
{
    public class KronosPlugin : BasePlugin
    {
        public static KronosConfig CFG;

        /// <summary>
        /// Null pauses polling: the loop keeps sleeping but sends nothing until some caller assigns
        /// a request.
        /// </summary>
        public static byte[] RequestBytes;
        /// <summary>
        /// Replaced by each GetSidePanelControl call; every callback checks it for null and
        /// disposal before use.
        /// </summary>
        static Kronos.KronosPluginControlWpf CTRL;
        static BackgroundWorker worker;

        public static BackgroundWorker Worker
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return worker;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                worker = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (CTRL != null)
            {
                if (!CTRL.IsDisposed)
                {
                    // The channel is left untouched whenever no live control exists.
                    Brideno.Utils.Set(data.Chanels, "Пульс R-R", (double)CTRL.ZK_Const);
                }
            }

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static string GetCfgFileName()
        {
            return Brideno.RegPaths.UserDeviceSettingsPath + "\\KronosConfig.xml";
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void LoadCfg()
        {
            try
            {
                if (System.IO.File.Exists(GetCfgFileName()))
                {
                    // If the file is missing or fails to deserialize, the default set up by the
                    // static constructor stays in place.
                    CFG = Brideno.XmlSerrializedObject.FromFile<KronosConfig>(GetCfgFileName());
                }
            }
            catch { }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SaveCfg()
        {
            CFG.Save(GetCfgFileName());
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static KronosPlugin()
        {
            // Created before LoadCfg so CFG is never null, even when loading fails.
            CFG = new KronosConfig();
            RequestBytes = null;
            CTRL = null;
            LoadCfg();
            // A single worker serves all instances, so a second Connect cannot start a parallel
            // loop.
            Worker = new BackgroundWorker();
            Worker.WorkerSupportsCancellation = true;
            Worker.WorkerReportsProgress = true;
            Worker.DoWork += Communicator;
            Worker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (CTRL != null)
            {
                if (!CTRL.IsDisposed)
                {
                    // Ignores any progress report whose state is not a KronosFrame.
                    if (e.UserState is KronosFrame)
                    {
                        CTRL.SetFrame(e.UserState as KronosFrame);
                    }
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void Communicator(object sender, DoWorkEventArgs e)
        {
            // CancelAsync is only observed here at the top of each cycle, so the loop ends after
            // the current exchange and sleep.
            while (!Worker.CancellationPending)
            {
                Thread.Sleep(300);
                if (RequestBytes != null)
                {
                    // The exchange's Mutex serializes bus access, keeping other users' traffic
                    // from interleaving with this request and its reply.
                    object cb = Brideno.Registrators.CommonA485Exchange.Mutex;

                    bool gotLock = false;
                    try
                    {
                        // This overload sets gotLock only once the lock is taken, so finally
                        // releases it only when it is actually held.
                        System.Threading.Monitor.Enter(cb, ref gotLock);
                        Thread.Sleep(50);
                        // The frame is the request followed by one checksum byte, e.g. a 4-byte
                        // request becomes 5 bytes with index 4 holding Calc_CRC8 of the first
                        // four.
                        byte[] data = new byte[RequestBytes.Length + 1];
                        Array.Copy(RequestBytes, data, RequestBytes.Length);
                        data[RequestBytes.Length] = Brideno.CRC.Calc_CRC8(RequestBytes);
                        byte[] r;
                        try
                        {
                            Brideno.Registrators.CommonA485Exchange.Write(data);
                            Thread.Sleep(50);
                            // Reads a fixed 17-byte reply.
                            r = Brideno.Registrators.CommonA485Exchange.ReadBytes(17);
                            // BackgroundWorker raises ProgressChanged through the synchronization
                            // context captured at RunWorkerAsync, so when started from the UI
                            // thread the frame reaches the control there.
                            Worker.ReportProgress(0, new KronosFrame(r));
                        }
                        catch (TimeoutException)
                        {
                        }
                        Thread.Sleep(50);
                    }
                    finally
                    {
                        if (gotLock) System.Threading.Monitor.Exit(cb);
                    }
                }
            }

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegistratorConnected()
        {
            Connect();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegistratorDisconnected()
        {
            if (CTRL != null)
            {
                CTRL.TurnOff();
            }
            // Waits 500 ms after turning the control off before asking the loop to stop.
            Thread.Sleep(500);
            if (Worker != null)
            {
                Worker.CancelAsync();
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void CommonA485Exchange_A485DataReceivedPackage(object sender, A485DataEventArgs e)
        {
            if (e.Data == null) return;
            KronosFrame f = null;
            if (e.Data != null)
            {
                f = new KronosFrame(e.Data);
            }
            if (CTRL != null)
            {
                CTRL.SetFrame(f);
            }

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Connect()
        {
            try
            {
                Brideno.Registrators.CommonA485Exchange.Connect();
                if (!Brideno.Registrators.CommonA485Exchange.Connected)
                {
                    throw new Exception("Внутренняя ошибка создания модуля КСП");
                }
                // Calling RunWorkerAsync on a running worker throws, so reconnecting leaves an
                // active loop as it is.
                if (!Worker.IsBusy)
                {
                    Worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the thrown not-connected case, ends in a message box
                // instead of propagating.
                MessageBox.Show("Ошибка подключения модуля КСП:" + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            KronosPluginMode mode = KronosPluginMode.None;
            // Matching is case- and whitespace-insensitive: " KSP " gives KSP, and any other text
            // gives None.
            string com = this.Argument.Trim().ToLower();
            if (com == "ksp") mode = KronosPluginMode.KSP;
            if (com == "sku") mode = KronosPluginMode.SKU;
            Kronos.KronosPluginControlWpf ctrl = new Kronos.KronosPluginControlWpf();
            ctrl.SetMode(mode);
            ctrl.Tag = "Контроль сердечного ритма";
            // Stored statically so the worker callbacks and ChannelsCalculated reach the newest
            // panel.
            CTRL = ctrl;
            return CTRL;
        }
    }
}
