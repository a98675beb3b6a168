/*
 * Drives a Vulkan-7 registrator through a native DLL called by P/Invoke. Connect loads a ".bit7"
 * driver file, opens the device, polls calibration data to detect the power supply version, then
 * applies gain and relay and starts the exchange loop. Exchange polls the DLL on a fixed interval,
 * copies its readings into a fresh RegData and passes it on with SendData. PerformComand turns
 * RegCommand values into calls on private wrappers, which lock the instance around each native
 * call so they cannot interleave with the polling loop. When IMM is true the wrappers skip the
 * DLL, keep values in the Imm fields, and Exchange produces synthetic data instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Brideno.Standard.Properties;

namespace Brideno.Registrators
{
    public class V7Registrator : Registrator
    {
        const string DllName = "VULKAN7.dll";

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int v7_open(string b_bit, int size);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int v7_close();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int v7_read(byte[] buf);

        /// <summary>
        /// Exchange calls this with a 1024-byte buffer and treats any nonzero return as "a frame is
        /// available"; the getters below are read only after such a return.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int v7_read_no_wait(byte[] buf);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool v7_empty();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int set_rele(int rele);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int get_rele();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int set_depth(int new_depth, bool now);


        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void mm_capture();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int set_ui(ushort u, ushort i);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int get_ui(ref ushort u, ref ushort i);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int get_depth();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int get_mm();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int get_ddiff();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int set_gain(int n, float gain);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool new_data();

        /// <summary>
        /// Exchange passes a 256-element array here and an 8-element int array to get_adc_data.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void get_kb_data(ushort[] dataB);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void get_adc_data(int[] dataA);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void get_calib(int[] buf);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern byte get_cver();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void send_commandB(byte[] buf, int size);

        /// <summary>
        /// When true, every Set_ wrapper, CaptureMark, Send_CommandB and CloseV7 return without
        /// touching the DLL, and Exchange generates data from the Imm fields.
        /// </summary>
        private bool IMM = false;
        /// <summary>
        /// Incremented by one on each synthetic Exchange pass, so simulated depth climbs steadily
        /// from the last value set.
        /// </summary>
        private int ImmDepth = 0;
        private float ImmGain = 1F;
        private int ImmU, ImmI;

        /// <summary>
        /// Filled by Exchange from the DLL getters while the lock is held; GetRecordInfo reports
        /// CurrentRele and RegData copies the rest.
        /// </summary>
        public int CurrentRele;
        public int CurrentU;
        public int CurrentI;
        public int CurrentDepth;
        public int CurrentNabeg;

        public override float MaxAcValue => 8192f;

        private int Set_UI(ushort u, ushort i)
        {
            if (IMM)
            {
                ImmU = u;
                ImmI = i;
                return 0;
            }
            // The same lock guards the read sequence in Exchange, so a command from another thread
            // cannot run between v7_read_no_wait and the getters that follow it.
            lock (this)
            {
                return set_ui(u, i);
            }
        }

        private int Set_Gain(int n, float gain)
        {
            if (IMM)
            {
                ImmGain = gain;
                return 0;
            }
            lock (this)
            {
                return set_gain(n, gain);
            }
        }

        /// <summary>
        /// PerformComand compares the previous LastUSet with zero to decide whether the post-set-UI
        /// command sequence should run.
        /// </summary>
        public decimal LastUSet { get; set; }
        public decimal LastISet { get; set; }

        /// <summary>
        /// Three gain slots for channels 1 to 3; GetRecordInfo reports only slot 0.
        /// </summary>
        public float[] CurrentGain { get; set; } = new float[3];

        private int Set_Depth(int new_depth, bool now)
        {
            if (IMM)
            {
                ImmDepth = new_depth;
                return 0;
            }
            lock (this)
            {
                return set_depth(new_depth, now);
            }
        }

        /// <summary>
        /// In IMM mode the relay value is dropped entirely, so CurrentRele keeps whatever it held
        /// before.
        /// </summary>
        private int Set_Rele(int rele)
        {
            if (IMM)
            {
                return 0;
            }
            lock (this)
            {
                return set_rele(rele);
            }
        }

        private void CaptureMark()
        {
            if (IMM)
            {
                return;
            }
            lock (this)
            {
                mm_capture();
            }
        }

        /// <summary>
        /// Only buf and its length reach send_commandB; outside IMM mode a null buf throws on
        /// buf.Length.
        /// </summary>
        public virtual void Send_CommandB(byte req, short val, short ind, byte[] buf)
        {
            if (IMM)
            {
                return;
            }
            lock (this)
            {
                send_commandB(buf, buf.Length);
            }
        }

        private void CloseV7()
        {
            if (IMM)
            {
                return;
            }
            lock (this)
            {
                v7_close();
            }
        }

        public override bool OSCSuported
        {
            get
            {
                return false;
            }
        }

        public override string RegistratorName => StringExtentions.Loc("Vulcan7", "Вулкан-7", null);

        /// <summary>
        /// Builds LAS header entries from current state; the relay is written as uppercase hex, so
        /// CurrentRele 60 becomes "3C".
        /// </summary>
        public override LasInfoCollection GetRecordInfo()
        {
            return new LasInfoCollection
            {
                new LasInfo("R_TYPE", "", "VULCAN7", StringExtentions.Loc("Registrator type", "Тип регистратора", null)),
                new LasInfo("POW_VER", "", PowerSuplyType.ToString(), StringExtentions.Loc("Power supply version", "Версия платы питания", null)),
                new LasInfo("GAIN", "", this.CurrentGain[0].ToString(), StringExtentions.Loc("Gain", "Усиление", null)),
                new LasInfo("LAST_CMD", "", LastDeviceCommand, StringExtentions.Loc("Last command", "Последняя команда", null)),
                new LasInfo("RELE", "", Convert.ToString(CurrentRele, 16).ToUpper(), StringExtentions.Loc("Relay", "Состояние реле", null)),
                new LasInfo("SkIn1M", "", SkIn1M.ToString(), StringExtentions.Loc("SK in 1 M", "Импульсов ШК на 1 метр", null)),
            };
        }

        public override string GetTypeName()
        {
            return "V7";
        }

        private int ConvertRele(PriborConfig config)
        {
            return ConvertRele(config.Rele);
        }

        /// <summary>
        /// Maps relay codes from the older configuration format to V7 relay values; any code not
        /// listed maps to 0, e.g. 17153 gives 60 and 12345 gives 0.
        /// </summary>
        private int ConvertRele(int reveV3)
        {
            switch (reveV3)
            {
                case 1281:
                    return 0;
                case 165121:
                    return 0;
                case 17153:
                    return 60;
                case 29185:
                    return 60;
                case 402926152:
                    return 55;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Set only during Connect from the calibration version byte; if detection never succeeds
        /// it keeps the enum default, which MaxVoltage and MaxI treat through their own switch.
        /// </summary>
        private VulkanPowerSuplyType PowerSuplyType;

        public override async Task Connect(PriborConfig config, object param)
        {
            // Progress.Show reports whether a progress window was opened, and the finally block
            // closes it only in that case.
            bool progress = Progress.Show("Подключение к Вулкану-7", true, false);
            try
            {
                await base.Connect(config, param);
                CurrentConfig = config;
                // Keeps only the file name of the configured driver and swaps its extension, e.g.
                // "drv\abc.bit" becomes "abc.bit7" looked up under Drv7Path.
                var drv = Path.GetFileNameWithoutExtension(CurrentConfig.V3DriverB) + ".bit7";
                var path = Path.Combine(RegPaths.Drv7Path, drv);
                // Missing file aborts the connection; the exception is caught below, reported as a
                // message, and _Connected stays unchanged.
                if (!File.Exists(path))
                    throw new Exception("Не найден файл bit " + drv);
                var ret = 0;
                if (!IMM)
                {
                    // A return of 0 means success; any other value is raised below with the code
                    // in the message. In IMM mode ret stays 0.
                    ret = v7_open(path, 1024);
                    if (ret == 0)
                    {
                        var calib = new int[4];
                        // Up to ten attempts to get calibration with a nonzero fourth element.
                        // Version byte 0x65 selects V6 and stops; 0x72 selects V6 then V7; 0x50
                        // changes nothing. If all ten reads give 0 there, the supply type is left
                        // as is and no error is raised.
                        for (int i = 0; i < 10; i++)
                        {
                            get_calib(calib);
                            if (calib[3] != 0)
                            {
                                var cver = get_cver();
                                if (cver >= 0x60)
                                    PowerSuplyType = VulkanPowerSuplyType.V6;
                                if (cver < 0x70)
                                    break;
                                PowerSuplyType = VulkanPowerSuplyType.V7;
                                break;
                            }
                        }
                    }
                }
                if (ret != 0)
                    throw new Exception(string.Format(" (Код ошибки: {0})", ret));
                // The configured gain is the default; a saved user gain overrides it.
                CurrentGain[0] = (float)config.V7Gain;
                if (UserDeviceSettings?.V7Gain != null)
                    CurrentGain[0] = UserDeviceSettings.V7Gain.Value;
                // An explicit V7 relay value wins; otherwise the older-format code from
                // config.Rele is converted.
                int NewRele = 0;
                if (config.V7_Rele != null)
                    NewRele = config.V7_Rele.Value;
                else
                    NewRele = ConvertRele(config);
                Set_Rele(NewRele);
                // Sent with channel 0, so the Gain case leaves the CurrentGain array alone (it
                // only writes channels 1 to 3), but Set_Gain still receives 0 and the gain, and
                // the user setting is saved.
                PerformComand(new RegCommand(RegCommandType.Gain, 0, (decimal)this.CurrentGain[0]), null);
                OnTextMessage(StringExtentions.Loc("Vulcan-7 Connected", "Вулкан-7 подключен", null));
                StartExchange();
                // Reached only if every earlier step succeeded; any exception skips it.
                _Connected = true;
            }
            catch (Exception exc)
            {
                // The exception is swallowed, so the returned Task completes normally even when
                // connecting fails.
                OnTextMessage("Не удалось подключиться к Вулкану-7\r\n" + exc.Message, NotifyIconType.Error);
            }
            finally
            {
                if (progress)
                    Progress.Close();
            }
        }




        /// <summary>
        /// Sends U/I zero and relay zero through PerformComand, so both are logged, and LastUSet
        /// returns to 0 so the next nonzero voltage set runs the post-set command again. A 100 ms
        /// pause separates these commands from closing the native handle.
        /// </summary>
        public override async Task Close(object param)
        {
            await base.Close(param);
            CloseAllWindows();
            PerformComand(new RegCommand(RegCommandType.UI, 0m, 0m), null);
            PerformComand(new RegCommand(RegCommandType.Rele, 0), null);
            System.Threading.Thread.Sleep(100);
            CloseV7();
        }

        

        private void CloseAllWindows()
        {
            RegistratorUIHelper.CloseAllWindows();
        }

        /// <summary>
        /// Used only by the synthetic branch of Exchange.
        /// </summary>
        private Random rand = new Random();

        /// <summary>
        /// Sleeps first and then reads, so the body runs at least once and repeats until
        /// CancellationPending is set, after which SetCancelationStatus is called.
        /// </summary>
        public override void Exchange(object param)
        {
            do
            {
                System.Threading.Thread.Sleep(DataReceiveInterval);

                // New arrays on each pass mean the RegData handed to SendData never shares buffers
                // with the next iteration.
                var buf = new byte[1024];
                var dataB = new ushort[256];
                var dataA = new int[8];
                var hasNewData = false;
                bool DataRecived = false;
                int mark = 0;

                if (!IMM)
                {
                    lock (this)
                    {
                        var read_len = v7_read_no_wait(buf);

                        // A zero read length leaves DataRecived false; the RegData built below is
                        // then discarded for this pass.
                        if (read_len != 0)
                        {
                            get_kb_data(dataB);
                            get_adc_data(dataA);
                            hasNewData = new_data();
                            ushort vu = 0, vi = 0;
                            get_ui(ref vu, ref vi);
                            CurrentU = vu;
                            CurrentI = vi;
                            CurrentRele = get_rele();
                            CurrentDepth = get_depth();
                            CurrentNabeg = get_ddiff();
                            mark = get_mm();
                            DataRecived = true;
                        }
                    }
                }
                else
                {
                    // Synthetic frame: dataB[i] = i except element 9, which is random in 0..1023;
                    // depth is the value before ImmDepth is incremented.
                    DataRecived = true;
                    for (int i = 0; i < dataB.Length; i++)
                    {
                        dataB[i] = (ushort)i;
                    }
                    dataB[9] = (ushort)rand.Next(1024);
                    hasNewData = true;
                    CurrentU = (ushort)ImmU;
                    CurrentI = (ushort)ImmI;
                    CurrentDepth = ImmDepth++;
                }
                var regData = new RegData();
                regData.Mark = new MMark(mark);
                regData.HasNewData = hasNewData;
                regData.DataB = dataB;
                regData.DataA = dataA.Select(v => (ushort)v).ToArray();
                regData.U = (short)CurrentU;
                regData.I = (short)CurrentI;
                regData.Rele = CurrentRele;
                regData.DepthCM = CurrentDepth;
                regData.Nabeg = CurrentNabeg;
                if (DataRecived)
                    SendData(regData);
            } while (!CancellationPending);
            SetCancelationStatus();
        }

        public override void PriborTest(object param)
        {
            RegistratorUIHelper.PriborTest(param);
        }

        /// <summary>
        /// The base handler runs first. commandParams is null whenever Param is not a decimal
        /// array, and the UI case expects two elements.
        /// </summary>
        public override void PerformComand(RegCommand command, object param)
        {
            base.PerformComand(command, param);
            var commandParams = command.Param as decimal[];
            switch (command.CommandType)
            {
                case RegCommandType.UI:
                    // Fractions are cut off on the way to ushort: 12.7 V is sent as 12.
                    var u = (float)commandParams[0];
                    var i = (float)commandParams[1];
                    Set_UI((ushort)u, (ushort)i);
                    // Captured before LastUSet is overwritten, so it is true only when the
                    // previous set was zero volts.
                    bool NeedRunCommandAfterSetUI = LastUSet == 0.0M;
                    LastUSet = (decimal)u;
                    LastISet = (decimal)i;
                    if (UserDeviceSettings != null && u > 0)
                    {
                        UserDeviceSettings.VulkanI = (int)i;
                        UserDeviceSettings.VulkanU = (int)u;
                    }
                    OnTextMessage(String.Format(StringExtentions.Loc("U I Set", "Напряжение и ток установлены", "Gərginlik və cərəyan quraşdırılıb") + " ({0}В,  {1}мА)", commandParams[0], commandParams[1]));
                    // Runs the configured command string once after the first nonzero voltage, 500
                    // ms later, through the StringCommand case.
                    if (u > 0 && CurrentConfig.VulcanCommandAfterSetUI.Trim().Length > 0 && NeedRunCommandAfterSetUI)
                    {
                        RegistratorUIHelper.DoEvents();
                        System.Threading.Thread.Sleep(500);
                        PerformComand(new RegCommand(CurrentConfig.VulcanCommandAfterSetUI), null);
                    }
                    break;
                case RegCommandType.Gain:
                    int n = (int)commandParams[0];
                    var gain = (float)commandParams[1];
                    // A channel outside 1..3 does not touch CurrentGain but is still passed to the
                    // DLL and saved as the user gain.
                    if (n >= 1 && n <= 3)
                    {
                        this.CurrentGain[n - 1] = gain;
                    }
                    Set_Gain(n, gain);
                    if (UserDeviceSettings != null)
                        UserDeviceSettings.V7Gain = gain;
                    OnTextMessage(String.Format(ComLoc.GainNSet + " ({1})", n, gain.ToString("0.00")));
                    break;
                case RegCommandType.Depth:
                    ResetSpeed();
                    // Metres become whole centimetres, e.g. 12.345 gives 1234. Depth passes now as
                    // true while DepthByMM passes false.
                    Set_Depth((int)(commandParams[0] * 100), true);
                    OnTextMessage(String.Format(StringExtentions.Loc("Depth was Set", "Глубина установлена", "Dərinlik qurulub") + " ( {0} М )", commandParams[0]));
                    break;
                case RegCommandType.DepthByMM:
                    ResetSpeed();
                    Set_Depth((int)(commandParams[0] * 100), false);
                    OnTextMessage(String.Format(StringExtentions.Loc("Depth was Set", "Глубина установлена", "Dərinlik qurulub") + " ( {0} М )", commandParams[0]));
                    break;
                case RegCommandType.Rele:
                    int value = (int)commandParams[0];
                    // Values above one byte are treated as older-format relay codes and converted;
                    // e.g. 17153 is set as 60 and logged as "3C". Smaller values are sent
                    // unchanged.
                    if (value > 0xFF)
                    {
                        value = ConvertRele(value);
                    }
                    Set_Rele(value);
                    OnTextMessage(String.Format(StringExtentions.Loc("Rele set", "Реле установлено", "Rele quraşdırılıb") + " ({0})", Convert.ToString(value, 16).ToUpper()));
                    break;
                case RegCommandType.StringCommand:
                    if (command.Param is string)
                    {
                        // The string is parsed into a sequence and each item runs through this
                        // method recursively, in order.
                        VulcanCommandSequence seq = new VulcanCommandSequence(command.Param as string);
                        foreach (var item in seq.Commands)
                        {
                            PerformComand(item, null);
                        }
                    }
                    break;
                case RegCommandType.Sleep:
                    // The parameter is a millisecond count; UI events are pumped before and after
                    // the blocking sleep.
                    if (commandParams == null || commandParams.Length == 0)
                        break;
                    RegistratorUIHelper.DoEvents();
                    System.Threading.Thread.Sleep((int)commandParams[0]);
                    RegistratorUIHelper.DoEvents();
                    break;
                case RegCommandType.CaptureMark:
                    CaptureMark();
                    break;
                case RegCommandType.CmdPrm:
                    {
                        if (commandParams == null || commandParams.Length == 0)
                            break;
                        // Each parameter is truncated to ushort and split low byte then high byte.
                        // Each byte is then preceded by its index plus 2, and a trailer of 0,
                        // parameter count, 1, 0 is added. For one parameter 0x1234 the buffer is
                        // 2,0x34,3,0x12,0,1,1,0.
                        var data = new List<byte>();
                        string sA = "";
                        var len = 0;
                        foreach (var item in commandParams)
                        {
                            var itemShort = (ushort)item;
                            data.Add((byte)(itemShort & 0xFF));
                            data.Add((byte)(itemShort >> 8));
                            sA += " " + itemShort.ToString() + "[0x" + Convert.ToString(itemShort, 16).ToUpper() + "]";
                            // The test sees len before it is incremented, so a line break is added
                            // after every 13 values in the log text.
                            if (len++ >= 12)
                            {
                                sA += "\r\n";
                                len = 0;
                            }
                        }
                        var dataB = new List<byte>();
                        for (int k = 0; k < data.Count; k++)
                        {
                            dataB.Add((byte)(k + 2));
                            dataB.Add(data[k]);
                        }
                        dataB.Add(0);
                        dataB.Add((byte)commandParams.Length);
                        dataB.Add(1);
                        dataB.Add(0);
                        Send_CommandB(0xC6, 2, 0, dataB.ToArray());
                        if (!CurrentConfig.NotShowCmdMEssages)
                            OnTextMessage("cmd_prm:\r\n" + sA);
                    }
                    break;
                case RegCommandType.Param:
                    // Only logs the value in hex; nothing is sent to the device.
                    OnTextMessage(Brideno.Standard.Properties.ComLoc.ParamC6Set + " (0x" + Convert.ToString((int)commandParams[0], 16) + ")");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Limits depend on the detected supply type; any other value is given the same limits as
        /// V3.
        /// </summary>
        public int MaxVoltage
        {
            get
            {
                switch (PowerSuplyType)
                {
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
            get
            {
                switch (PowerSuplyType)
                {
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

        public object GetVoltageControl()
        {
            return RegistratorUIHelper.GetVoltageControl();
        }

        public override void VoltageSet(object param)
        {
            RegistratorUIHelper.VoltageSet();
        }

        /// <summary>
        /// Reads from CurrentConfig, which Connect assigns, so calling this before Connect has set
        /// it fails.
        /// </summary>
        public override PriborCommand[] GetCommands()
        {
            return CurrentConfig.VulcanCommands.ToArray();
        }

        public override bool DeviceControlSuported
        {
            get
            {
                return true;
            }
        }

        public override bool VoltageControlSuported
        {
            get
            {
                return true;
            }
        }

    }
}
