/*
 * Drives the measuring device through the native VULKAN7.dll entry points, or through an emulation
 * path that makes up readings when the emulation flag is set. Connect opens the driver file named
 * in the configuration, probes the power-supply generation, applies relay and gain settings and
 * starts the exchange. Exchange then polls the device in a loop and passes each reading on as
 * RegData through SendData. Commands from forms and command sequences go through PerformComand,
 * which calls private wrappers that lock the instance around each native call, the same lock the
 * poll in Exchange holds. Close(object) sends zero voltage and relay commands before closing the
 * driver.
 */
using Brideno.Dialogs.Registrators;
using Brideno.Controls.Registrators;
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;

namespace Brideno.Registrators
{

    /// <summary>
    /// Keeps both last-requested and last-read device values in fields, so record info, the
    /// emulation path and the forms can report them between polls.
    /// </summary>
    public class V7Registrator : Brideno.Registrator
    {
        /// <summary>
        /// When true, every native wrapper skips the driver, Connect skips v7_open and the version
        /// probe, and Exchange generates synthetic data.
        /// </summary>
        private bool emulation;

        /// <summary>
        /// Depth stored by SetDepth in emulation; Exchange reports it as CurrentDepth and then adds
        /// one to it on each cycle, so the synthetic depth keeps rising from the last set value.
        /// </summary>
        private int LastDepthMM;

        /// <summary>
        /// Voltage code stored by Set_UI in emulation and echoed back as CurrentU by Exchange.
        /// </summary>
        private int lastU;

        /// <summary>
        /// Current code stored by Set_UI in emulation and echoed back as CurrentI by Exchange.
        /// </summary>
        private int lastI;
        
        /// <summary>
        /// Gain last passed to SetGain in emulation; starts at 1.
        /// </summary>
        private float lastGain;

        /// <summary>
        /// Per-channel gain with three slots: GainSet channels 1 to 3 map to indexes 0 to 2, and
        /// index 0 is the slot Connect initialises and GetRecordInfo reports.
        /// </summary>
        private float[] currentGain;

        /// <summary>
        /// Relay state read with get_rele on each poll that returns data; the emulation branch
        /// leaves it unchanged.
        /// </summary>
        public int CurrentRele;

        public int CurrentU;

        public int CurrentI;

        public int CurrentDepth;

        public int CurrentNabeg;

        /// <summary>
        /// Voltage last requested through VoltageSet; zero means the output was off, which lets
        /// PerformComand detect the switch from off to on.
        /// </summary>
        private decimal lastUSet;

        private decimal lastISet;
        /// <summary>
        /// Supplies the random value placed at index 9 of the emulated buffer.
        /// </summary>
        private Random rnd;

        /// <summary>
        /// Test form; PriborTest keeps at most one alive and reuses it until it is disposed.
        /// </summary>
        private V7TestForm pt;

        /// <summary>
        /// Set by Connect from the controller version byte; MaxVoltage and MaxI choose their limits
        /// from it.
        /// </summary>
        private VulkanPowerSuplyType Vulcan_power_suply_type;

        private VoltageSetForm voltageForm;

        /// <summary>
        /// Connect treats a zero return as a successful open of the driver file at the given path.
        /// </summary>
        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern int v7_open(string fileName, int mode);

        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern int v7_close();

        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern int v7_read(byte[] farg);

        /// <summary>
        /// Exchange treats a non-zero return as a newly read packet, and only then calls the get_*
        /// accessors for that cycle.
        /// </summary>
        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern int v7_read_no_wait(byte[] farg);

        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern bool v7_empty();

        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern int set_rele(int r);

        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern int get_rele();

        /// <summary>
        /// absolute selects between setting and shifting the depth: PerformComand passes true for
        /// DepthSet and false for DepthShift.
        /// </summary>
        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern int set_depth(int d, bool absolute);

        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern void mm_capture();

        /// <summary>
        /// Takes unsigned 16-bit codes; PerformComand truncates its decimal parameters to fit.
        /// </summary>
        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern int set_ui(ushort u, ushort i);

        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int get_ui(ref ushort u, ref ushort i);

        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int get_depth();

        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int get_mm();

        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern int get_ddiff();

        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern int set_gain(int c, float g);

        /// <summary>
        /// The entry point is named explicitly and matches the method name.
        /// </summary>
        [DllImport("VULKAN7.dll", EntryPoint = "new_data", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool new_data();

        /// <summary>
        /// Fills a caller-sized buffer; Exchange passes 256 entries.
        /// </summary>
        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern void get_kb_data(ushort[] farg);

        /// <summary>
        /// Fills a caller-sized buffer; Exchange passes 8 entries.
        /// </summary>
        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void get_adc_data(int[] farg);

        /// <summary>
        /// Connect passes 4 entries and waits for the fourth to become non-zero.
        /// </summary>
        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void get_calib(int[] farg);

        /// <summary>
        /// Version byte compared against 0x70 and 0x60 in Connect to choose the supply type.
        /// </summary>
        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]

        private static extern byte get_cver();

        /// <summary>
        /// Sends raw bytes; the length is passed separately from the array.
        /// </summary>
        [DllImport("VULKAN7.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void send_commandB(byte[] cmd, int len);

        /// <summary>
        /// Gain starts at 1 and three gain slots are allocated; emulation keeps its default of
        /// false, so the driver path is used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public V7Registrator()
        {
            this.lastGain = 1f;
            this.currentGain = new float[3];
            this.rnd = new Random();
        }

        /// <summary>
        /// Pattern shared by the native wrappers: in emulation, store the value and return 0;
        /// otherwise take the instance lock and release it in finally only if it was taken, so an
        /// exception from the native call does not leave the monitor held.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private int Set_UI(ushort u, ushort i)
        {
            if(this.emulation) {
                this.lastU = u;
                this.lastI = i;
                return 0;
            }
            V7Registrator syncRoot = this;
            int ret;
            bool lockTaken = false;
            try {
                Monitor.Enter(syncRoot, ref lockTaken);
                ret = set_ui(u, i);
            }  finally {
                if(lockTaken) {
                    Monitor.Exit(syncRoot);
                }
            }
            return ret;
        }

        /// <summary>
        /// The channel goes to the driver unchanged, including values outside 1 to 3 that
        /// PerformComand does not store in CurrentGain.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private int SetGain(int channel, float gain)
        {
            if(this.emulation) {
                this.lastGain = gain;
                return 0;
            }
            V7Registrator syncRoot = this;
            int ret;
            bool lockTaken = false;
            try {
                Monitor.Enter(syncRoot, ref lockTaken);
                ret = set_gain(channel, gain);
            }
            finally {
                if(lockTaken) {
                    Monitor.Exit(syncRoot);
                }
            }
            return ret;
        }

        /// <summary>
        /// In emulation, the value becomes the starting point of the synthetic depth counter in
        /// Exchange.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private int SetDepth(int depth, bool absolute)
        {
            if(this.emulation) {
                this.LastDepthMM = depth;
                return 0;
            }
            V7Registrator syncRoot = this;
            int result;
            bool lockTaken = false;
            try {
                Monitor.Enter(syncRoot, ref lockTaken);
                result = set_depth(depth, absolute);
            }
            finally {
                if(lockTaken) {
                    Monitor.Exit(syncRoot);
                }
            }
            return result;
        }

        /// <summary>
        /// In emulation the relay value is dropped and 0 returned; CurrentRele does not change.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private int SetRele(int releCmd)
        {
            if(this.emulation) {
                return 0;
            }
            V7Registrator syncRoot = this;
            int result;
            bool lockTaken = false;            
            try {
                Monitor.Enter(syncRoot, ref lockTaken);
                result = set_rele(releCmd);
            }
            finally {
                if(lockTaken) {
                    Monitor.Exit(syncRoot);
                }
            }
            return result;
        }

        /// <summary>
        /// Issues the mark capture under the same lock as the poll; does nothing in emulation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MmCapture()
        {
            if(this.emulation) {
                return;
            }
            V7Registrator syncRoot = this;
            bool lockTaken = false;
            try {
                Monitor.Enter(syncRoot, ref lockTaken);
                mm_capture();
            }
            finally {
                if(lockTaken) {
                    Monitor.Exit(syncRoot);
                }
            }
        }

        /// <summary>
        /// Sends buf with its full length under the instance lock; a null buf throws while the lock
        /// is held, and the finally still releases it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void Send_CommandB(byte req, short val, short ind, byte[] buf)
        {
            if(this.emulation) {
                return;
            }
            V7Registrator syncRoot = this;
            bool lockTaken = false;
            try {
                Monitor.Enter(syncRoot, ref lockTaken);
                send_commandB(buf, buf.Length);
            }
            finally {
                if(lockTaken) {
                    Monitor.Exit(syncRoot);
                }
            }
        }

        /// <summary>
        /// Closes the native driver; Close(object) calls it last, after the zeroing commands.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private void Close()
        {
            if(this.emulation) {
                return;
            }
            V7Registrator syncRoot = this;
            bool lockTaken = false;
            try {
                Monitor.Enter(syncRoot, ref lockTaken);
                v7_close();
            }
            finally {
                if(lockTaken) {
                    Monitor.Exit(syncRoot);
                }
            }
        }
        
        /// <summary>
        /// The setter replaces the whole array; GainSet writes index channel-1, so a replacement
        /// needs at least three entries for channels up to 3.
        /// </summary>
        public float[] CurrentGain
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.currentGain;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.currentGain = value;
            }
        }

        public decimal LastUSet
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.lastUSet;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.lastUSet = value;
            }
        }

        public decimal LastISet
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.lastISet;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.lastISet = value;
            }
        }

        /// <summary>
        /// Fixed at 8192 whatever supply type was probed.
        /// </summary>
        public override float MaxAcValue
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return 8192f;
            }
        }

        public override bool OSCSuported
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return false;
            }
        }

        public override string RegistratorName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return Utils.Loc("", "", null);
            }
        }

        /// <summary>
        /// Builds header entries from the current state: supply type name, channel-1 gain, last
        /// device command, relay in uppercase hex (a relay of 60 appears as 3C), and SkIn1M.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override LasInfoCollection GetRecordInfo()
        {
            LasInfoCollection info = new LasInfoCollection();
            info.Add(new LasInfo("", "", "", Utils.Loc("", "", null)));
            info.Add(new LasInfo("", "", this.Vulcan_power_suply_type.ToString(), Utils.Loc("", "", null)));
            info.Add(new LasInfo("", "", this.CurrentGain[0].ToString(), Utils.Loc("", "", null)));
            info.Add(new LasInfo("", "", this.LastDeviceCommand, Utils.Loc("", "", null)));
            info.Add(new LasInfo("", "", Convert.ToString(this.CurrentRele, 16).ToUpper(), Utils.Loc("", "", null)));
            info.Add(new LasInfo("", "", this.SkIn1M.ToString(), Utils.Loc("", "", null)));
            return info;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string GetTypeName()
        {
            return "";
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetConfigRele(PriborConfig config)
        {
            return this.ConvertRele(config.Rele);
        }

        /// <summary>
        /// Maps a few wide configuration relay codes to the small value sent to set_rele: two of
        /// the listed codes give 60, one gives 55, and every other input, listed or not, gives 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int ConvertRele(int rele)
        {
            switch(rele) {
                case 1281:
                    return 0;
                case 17153:
                    return 60;
                case 29185:
                    return 60;
                case 165121:
                    return 0;
                case 402926152:
                    return 55;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Any exception from the base call, the driver lookup, the open or the setup is caught and
        /// reported as an error message, so _Connected stays false on failure; the progress window
        /// is closed only if Show reported that it opened.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public override void Connect(PriborConfig config, object param)
        {
            bool progress = Progress.Show("Ожидание подключения прибора", true);
            try {
                base.Connect(config, param);
                base.CurrentConfig = config;
                // Only the file name of V3DriverB is kept, with its extension replaced by .dll and
                // looked up under Drv7Path, so a value such as dir\drv.bin becomes drv.dll in that
                // folder.
                var driverName = Path.GetFileNameWithoutExtension(base.CurrentConfig.V3DriverB) + ".dll";
                var driverPath = Path.Combine(RegPaths.Drv7Path, driverName);
                if(!File.Exists(driverPath)) {
                    throw new Exception("" + driverName);
                }
                int openCode = 0;
                if(!this.emulation) {
                    openCode = v7_open(driverPath, 1024);
                    if(openCode == 0) {
                        int[] verCalibData = new int[4];
                        // Up to ten immediate tries with no delay between them. On the first read
                        // with a non-zero fourth element, a version of 0x70 or higher gives V7,
                        // 0x60 to 0x6F gives V6, and lower versions leave the type as it was. If
                        // no try succeeds, the type also stays unchanged.
                        for(int verCodeGot = 0; verCodeGot < 10; verCodeGot++) {
                            get_calib(verCalibData);
                            if(verCalibData[3] != 0) {
                                var verCode = get_cver();
                                if(verCode >= 0x70) {
                                    Vulcan_power_suply_type = VulkanPowerSuplyType.V7;
                                } else if(verCode >= 0x60) {
                                    Vulcan_power_suply_type = VulkanPowerSuplyType.V6;
                                }
                                break;
                            }
                        }
                    }
                }
                // A non-zero open code aborts the connection, and the message includes the code.
                if(openCode != 0) {
                    throw new Exception(string.Format("Ошибка подключения к драйверу прибора ({0})", openCode));
                }

                // A gain in the user settings overrides the configured gain for channel 1 (index
                // 0).
                this.CurrentGain[0] = (float)config.V7Gain;
                if(this.UserDeviceSettings != null && this.UserDeviceSettings.V7Gain.HasValue) {
                    this.CurrentGain[0] = this.UserDeviceSettings.V7Gain.Value;
                }

                // An explicit V7_Rele is sent as it is, even above 255; only the Rele fallback
                // goes through ConvertRele.
                int rele = 0;
                if(config.V7_Rele.HasValue) {
                    rele = config.V7_Rele.Value;
                } else {
                    rele = this.GetConfigRele(config);
                }
                SetRele(rele);
                // Sent as channel 0, so SetGain receives channel 0 and the array write in GainSet
                // is skipped; CurrentGain[0] already holds the value, and
                // UserDeviceSettings.V7Gain is written back.
                this.PerformComand(new RegCommand(RegCommandType.GainSet, new decimal[] { 0, (decimal)this.CurrentGain[0] }), null);

                this.OnTextMessage(Brideno.Utils.Loc("Прибор подключен", "", null));
                // _Connected is set only after StartExchange returns without throwing.
                this.StartExchange();
                this._Connected = true;
            }
            catch(Exception ex) {
                this.OnTextMessage("Ошибка подключения: " + ex.Message, NotifyIconType.Error);
            }
            finally {
                if(progress) {
                    Brideno.Progress.Close();
                }
            }
        }

        /// <summary>
        /// The base close runs first, then the forms are closed. Zero voltage and relay go through
        /// PerformComand, so LastUSet and LastISet become 0 and messages are shown. Because u is 0,
        /// the saved user voltage and current stay unchanged. The driver stays open for 100 ms
        /// after these commands.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Close(object param)
        {
            base.Close(param);
            this.CloseRegGui();
            this.PerformComand(new RegCommand(RegCommandType.VoltageSet, new decimal[2]), null);
            this.PerformComand(new RegCommand(RegCommandType.ReleSet, new decimal[1]), null);
            Thread.Sleep(100);                                 
            this.Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CloseRegGui()
        {
            if(this.voltageForm != null && !this.voltageForm.IsDisposed) {
                this.voltageForm.Close();
            }
            if(this.pt != null && !this.pt.IsDisposed) {
                this.pt.Close();
            }
        }

        /// <summary>
        /// Each cycle sleeps DataReceiveInterval and then allocates fresh buffers, so RegData
        /// objects already sent keep their own arrays. Cancellation is checked only at the end of a
        /// cycle, so stopping can take up to one interval plus one read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Exchange(object param)
        {
            base.Exchange(param);
            while(true) {
                Thread.Sleep(this.DataReceiveInterval);
                byte[] tbufB = new byte[1024];
                ushort[] dBuf = new ushort[256];
                int[] ibuf = new int[8];
                bool test = false;
                bool hasData = false;
                int mm = 0;

                if(!this.emulation) {
                    bool lockTaken = false;
                    try {
                        Monitor.Enter(this, ref lockTaken);
                        // The read and all accessor calls happen under one lock, so no wrapper
                        // command can run between v7_read_no_wait and the getters.
                        if(v7_read_no_wait(tbufB) != 0) {
                            get_kb_data(dBuf);
                            get_adc_data(ibuf);
                            test = new_data();
                            ushort u = 0;
                            ushort i = 0;
                            get_ui(ref u, ref i);
                            this.CurrentU = u;
                            this.CurrentI = i;
                            this.CurrentRele = get_rele();
                            this.CurrentDepth = get_depth();
                            this.CurrentNabeg = get_ddiff();
                            mm = get_mm();
                            hasData = true;
                        }
                    }
                    finally {
                        if(lockTaken) {
                            Monitor.Exit(this);
                        }
                    }
                } else {
                    // Emulation fills dBuf with 0 to 255, puts a random 0 to 1023 at index 9,
                    // leaves the ADC buffer and mark at zero, and keeps relay and nabeg unchanged.
                    hasData = true;
                    for(int z = 0;z < dBuf.Length;z++) {
                        dBuf[z] = (ushort)z;
                    }
                    dBuf[9] = (ushort)this.rnd.Next(1024);
                    test = true;
                    this.CurrentU = (ushort)this.lastU;
                    this.CurrentI = (ushort)this.lastI;
                    this.CurrentDepth = this.LastDepthMM++;
                }

                RegData rd = new RegData();
                rd.Mark = new MMark(mm);          
                rd.HasNewData = test;
                rd.DataB = dBuf;
                // ADC ints are truncated to ushort: 70000 becomes 4464 (70000 minus 65536), and -1
                // becomes 65535.
                rd.DataA = ibuf.Select(v => (ushort)v).ToArray();
                rd.U = (short)this.CurrentU;
                rd.I = (short)this.CurrentI;
                rd.Rele = this.CurrentRele;
                rd.DepthCM = this.CurrentDepth;
                rd.Nabeg = this.CurrentNabeg;
                // When the poll returned nothing, the RegData is dropped, but the cancellation
                // check below still runs.
                if(hasData) {
                    this.SendData(rd);
                }
                if(base.CancellationPending) {
                    base.SetCancelationStatus();
                    return;
                }
            }
        }

        /// <summary>
        /// Creates the test form once and wires it to raw test data, to processed data, and to
        /// OnSendCommand for its commands; later calls only bring the existing form forward.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void PriborTest(object param)
        {
            if(!this.Connected) {
                return;
            }
            if(this.pt == null || this.pt.IsDisposed) {
                this.pt = new V7TestForm(this);
                base.TestDataReceived += new System.EventHandler<DataReceiveEventArgs>(this.pt.OnDataReceived);
                base.DataReceived += new System.EventHandler<DataReceiveEventArgs>(this.pt.OnProcessedDataReceived);
                this.pt.RegCommandSent += new System.EventHandler<RegCmdEventArgs>(this.OnSendCommand);
                this.pt.Show();
            } else {
                Utils.ActivateWindow(this.pt);
            }
        }

        /// <summary>
        /// The base handler runs first. prm is null when Param is not a decimal array, as with the
        /// string Param of CommandSequence. DepthSet, VoltageSet, GainSet, ParamC6Set, ReleSet and
        /// DepthShift index prm directly, while Pause and ParamCSet return early on a null or empty
        /// prm.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void PerformComand(RegCommand command, object param)
        {
            base.PerformComand(command, param);
            decimal[] prm = command.Param as decimal[];
            switch(command.CommandType) {
                case RegCommandType.DepthSet: {
                        this.ResetSpeed();
                        // Value times 100, truncated toward zero: 12.345 becomes 1234, set as an
                        // absolute depth after the speed reset.
                        this.SetDepth((int)(prm[0] * 100), true);
                        this.OnTextMessage(string.Format(Utils.Loc("", "", "") + "", prm[0]));
                        return;
                    }
                case RegCommandType.VoltageSet: {
                        // u and i are truncated when cast to ushort (120.7 is sent as 120), while
                        // LastUSet keeps the untruncated float value.
                        float u = (float)prm[0];
                        float i = (float)prm[1];
                        this.Set_UI((ushort)u, (ushort)i);
                        // Captured before LastUSet is overwritten, so it reflects the state before
                        // this command.
                        bool wasOff = this.LastUSet == decimal.Zero;
                        this.LastUSet = (decimal)u;
                        this.LastISet = (decimal)i;
                        // Only non-zero voltages are saved to the user settings, so switching off
                        // keeps the last working values for the next session and for the forms.
                        if(this.UserDeviceSettings != null && u > 0f) {
                            this.UserDeviceSettings.VulkanI = (int)i;
                            this.UserDeviceSettings.VulkanU = (int)u;
                        }
                        this.OnTextMessage(string.Format(Utils.Loc("", "", "") + "", prm[0], prm[1]));
                        bool hasAfterCommand = u > 0f && this.CurrentConfig.VulcanCommandAfterSetUI.Trim().Length > 0;
                        // The follow-up command runs only on a switch from off to on with a
                        // non-blank VulcanCommandAfterSetUI, after pumping UI messages and waiting
                        // 500 ms; repeated settings while the output is on do not run it again.
                        if(hasAfterCommand && wasOff) {
                            Application.DoEvents();
                            Thread.Sleep(500);
                            this.PerformComand(new RegCommand(this.CurrentConfig.VulcanCommandAfterSetUI), null);
                        }
                        return;
                    }
                case RegCommandType.GainSet: {
                        int channel = (int)prm[0];
                        float gain = (float)prm[1];
                        // Channels 1 to 3 are stored; any other channel is only sent to the
                        // device, although the user setting still receives its gain.
                        if(channel >= 1 && channel <= 3) {
                            this.CurrentGain[channel - 1] = gain;
                        }
                        this.SetGain(channel, gain);
                        if(this.UserDeviceSettings != null) {
                            this.UserDeviceSettings.V7Gain = gain;
                        }
                        this.OnTextMessage(string.Format(Brideno.Properties.Resources.GainNSet + "", channel, gain.ToString("")));
                        return;
                    }
                // Only reports the value in hex; nothing is sent to the device.
                case RegCommandType.ParamC6Set: {
                        this.OnTextMessage(Brideno.Properties.Resources.ParamC6Set + "" + Convert.ToString((int)prm[0], 16) + "");
                        return;
                    }
                case RegCommandType.ReleSet: {
                        int rele = (int)prm[0];
                        // Values above 255 go through ConvertRele, and smaller values are sent
                        // directly; 402926152 becomes 55, which the message shows as 37.
                        if(rele > 255) {
                            rele = this.ConvertRele(rele);
                        }
                        this.SetRele(rele);
                        this.OnTextMessage(string.Format(Utils.Loc("", "", "") + "", Convert.ToString(rele, 16).ToUpper()));
                        return;
                    }
                case RegCommandType.DepthShift: {
                        this.ResetSpeed();
                        // Relative shift: the value times 100, truncated, with absolute set to
                        // false.
                        this.SetDepth((int)(prm[0] * 100), false);
                        this.OnTextMessage(string.Format(Utils.Loc("", "", "") + "", prm[0]));
                        return;
                    }
                case RegCommandType.Pause: {
                        if(prm == null || prm.Length == 0) {
                            return;
                        }
                        // Blocks the calling thread for prm[0] milliseconds, pumping UI messages
                        // before and after the wait.
                        Application.DoEvents();
                        Thread.Sleep((int)prm[0]);
                        Application.DoEvents();
                        return;
                    }
                case RegCommandType.CommandSequence: {
                        // The string is parsed into commands, which run in order through
                        // PerformComand, so nested sequences recurse; a non-string Param does
                        // nothing.
                        if(command.Param is string) {
                            foreach(RegCommand sequenceCommand in new VulcanCommandSequence(command.Param as string).Commands) {
                                this.PerformComand(sequenceCommand, null);
                            }
                        }
                        return;
                    }
                case RegCommandType.ParamCSet: {
                        if(prm == null || prm.Length == 0) {
                            return;
                        }
                        List<byte> values = new List<byte>();
                        string text = "";
                        int n = 0;
                        // Each value is split into its low byte and then its high byte, so 0x1234
                        // gives 0x34 and then 0x12.
                        for(int r = 0; r < prm.Length; r++) {
                            ushort s = (ushort)prm[r];
                            values.Add((byte)(s & 255));
                            values.Add((byte)(s >> 8));
                            text = text + "" + s.ToString() + "" + Convert.ToString(s, 16).ToUpper() + "";
                            if(n++ >= 12) {
                                text = text + "";
                                n = 0;
                            }
                        }
                        List<byte> packet = new List<byte>();
                        // Each data byte is preceded by its position plus 2 as a byte. One value
                        // of 0x1234 gives 2,0x34,3,0x12 and then the trailer 0,1,1,0. The position
                        // byte wraps to 0 after 254 data bytes, and the count byte wraps above 255
                        // values.
                        for(int t = 0; t < values.Count; t++) {
                            packet.Add((byte)(t + 2));
                            packet.Add(values[t]);
                        }
                        packet.Add(0);
                        packet.Add((byte)prm.Length);
                        packet.Add(1);
                        packet.Add(0);
                        this.Send_CommandB(198, 2, 0, packet.ToArray());
                        // The summary text is shown only when the configuration does not suppress
                        // command messages.
                        if(!this.CurrentConfig.NotShowCmdMEssages) {
                            this.OnTextMessage("" + text);
                        }
                        return;
                    }
                case RegCommandType.MarkCapture: {
                        this.MmCapture();
                        return;
                    }
            }
            // Other command types get only the base handling.
            return;
        }

        public int MaxVoltage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // The limit follows the probed supply type; any type other than V6 or V7 falls
                // back to the V3 value.
                switch(this.Vulcan_power_suply_type) {
                    case VulkanPowerSuplyType.V3:
                        return 150;
                    case VulkanPowerSuplyType.V6:
                        return 300;
                    case VulkanPowerSuplyType.V7:
                        return 200;
                    default:
                        return 150;
                }
            }
        }

        public int MaxI
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Same fallback as MaxVoltage: only V6 and V7 raise the current limit above the V3
                // value.
                switch(this.Vulcan_power_suply_type) {
                    case VulkanPowerSuplyType.V3:
                        return 500;
                    case VulkanPowerSuplyType.V6:
                        return 1000;
                    case VulkanPowerSuplyType.V7:
                        return 700;
                    default:
                        return 500;
                }
            }
        }

        /// <summary>
        /// Builds a new control on each call, seeded with the saved user voltage and current (0 and
        /// 0 without settings), with tuning hidden, fed by DataReceived, and sending its commands
        /// through OnSendCommand.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Voltage_ManageControl GetVoltageControl()
        {
            Voltage_ManageControl control = new Voltage_ManageControl();
            int u = 0;
            int i = 0;
            if(this.UserDeviceSettings != null) {
                u = this.UserDeviceSettings.VulkanU;
                i = this.UserDeviceSettings.VulkanI;
            }
            control.VoltageTuning_checkBox.Visible = false;
            control.SetUI((decimal)u, (decimal)i);
            base.DataReceived += new System.EventHandler<DataReceiveEventArgs>(control.OnDataReceived);
            control.RegCommandSent += new System.EventHandler<RegCmdEventArgs>(this.OnSendCommand);
            return control;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void VoltageSet(object param)
        {
            // Any previous form is closed before the connection check, so calling this while
            // disconnected still closes an open form.
            if(voltageForm != null) {
                voltageForm.Close();
            }
            if(!this.Connected) {
                return;
            }
            int savedU = 0;
            int savedI = 0;
            if(this.UserDeviceSettings != null) {
                savedU = this.UserDeviceSettings.VulkanU;
                savedI = this.UserDeviceSettings.VulkanI;
            }

            // The form starts from the saved user values and the configured power mode.
            this.voltageForm = new VoltageSetForm(savedU, savedI, false, this.CurrentConfig.PowerMode);
            this.voltageForm.RegCommandSent += new System.EventHandler<RegCmdEventArgs>(this.OnSendCommand);
            var voltageDataHandler = new System.EventHandler<DataReceiveEventArgs>(this.voltageForm.OnDataReceived);
            this.DataReceived += voltageDataHandler;
            // The lambda removes the same delegate instance that was added, so a closed form stops
            // receiving data.
            this.voltageForm.FormClosed += (s, e) => this.DataReceived -= voltageDataHandler;
            this.voltageForm.Show();
            Utils.ActivateWindow(voltageForm);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public override PriborCommand[] GetCommands()
        {
            // Returns a new array built from the configured command list on each call.
            return CurrentConfig.VulcanCommands.ToArray();
        }

        /// <summary>
        /// Reports device control as available regardless of connection state.
        /// </summary>
        public override bool DeviceControlSuported
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
        }

        public override bool VoltageControlSuported
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
        }
    }
}
