/*
 * Turns the registrator's raw frames into a full acoustic record and a live status window.
 * RegDataReceived unpacks the packed 12-bit acoustic wave of each frame into a persistent buffer
 * slot chosen by the frame number. It then replaces the frame's data with a copy of that buffer,
 * so later stages see the latest wave for every frame number. ChannelsCalculated logs the
 * recording zone, fills the shared status form, blanks channels of modules whose status is not OK
 * and gates automatic voltage correction. Global commands switch a test mode, and
 * AcWaveInWindowOnOff sends the acoustic mode code that SetFormData decodes back from the ac_mode
 * channel.
 */
using Brideno.HorizProcessors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace Brideno.Plugins
{

    public class AMK2000SKU : BasePlugin, IAMK2000SKUProcessorPlugin
    {

        /// <summary>
        /// Set by any command in the "тест линии связи" group and cleared by the "работа" command;
        /// while set, SetFormData shows only the receive-error row and automatic voltage correction
        /// stays suspended.
        /// </summary>
        private bool InTestMode = false;
        /// <summary>
        /// Number of following ChannelsCalculated calls during which voltage correction stays
        /// suspended even with good reception; set to FrameCount (10) by the "работа" command.
        /// </summary>
        private int SkipAutoVoltageCount = 0;
        /// <summary>
        /// Static, so one status window is shared by every instance of this class, and closing it
        /// from any instance closes it for all.
        /// </summary>
        private static IAMK2000SKU_Form Form = null;
        /// <summary>
        /// Last seen value of the k_err receive-error counter; a frame counts as received OK only
        /// when the counter has not moved since the previous frame.
        /// </summary>
        private int prevErr = 0;
        /// <summary>
        /// Written by SetFormData; CheckZoneChanging runs before SetFormData in ChannelsCalculated,
        /// so it reads the previous frame's result, while the voltage gating reads the current one.
        /// </summary>
        private bool ReceiveOK = false;

        /// <summary>
        /// Number of wave slots; frame numbers 0..9 each own one wave in the result buffer.
        /// </summary>
        private const int FrameCount = 10;
        /// <summary>
        /// Words kept before the first wave; frame 0 actually starts at index 99 because
        /// RegDataReceived subtracts one.
        /// </summary>
        private const int DataOffset = 100;
        private const int AcWaveLength = 2000;
        /// <summary>
        /// FrameCount * AcWaveLength + DataOffset = 10 * 2000 + 100.
        /// </summary>
        private const int ResultDataSize = 20100;
        /// <summary>
        /// With DataStart 84, frames shorter than 1589 words are dropped, which is exactly the span
        /// GetACRawData needs to read 3000 bytes from byte 177.
        /// </summary>
        private const int MinRawLength = 1505;

        /// <summary>
        /// Value a module's *_err channel holds when the module is fine; anything else shows Ошибка
        /// in the form and blanks the module's channels in PrepareChannes.
        /// </summary>
        private const int StatusOk = 160;
        private const int MemoryOk = 192;
        /// <summary>
        /// Bit 15 alone selects all waves, 0xA000 means no acoustics, and 0xC000 carries three
        /// 4-bit zero-based wave numbers in its low 12 bits.
        /// </summary>
        private const int AllWavesMode = 0x8000;
        private const int NoWaveMode = 0xA000;
        private const int SelectedWavesMode = 0xC000;

        /// <summary>
        /// Word index in the raw frame where device data begins; the frame-number/gain word and the
        /// acoustic bytes are located relative to it.
        /// </summary>
        public int DataStart { get; set; } = 84;

        /// <summary>
        /// Byte offset of the packed acoustic bytes past byte DataStart*2; an odd value means the
        /// samples start in the middle of a word.
        /// </summary>
        public int AcByteOffset { get; set; } = 9;

        /// <summary>
        /// Assembly buffer used when HrzMode is off; each wave stays in it across frames until a
        /// frame with the same number arrives.
        /// </summary>
        private ushort[] Result_Data = new ushort[20100]; // FRAME_COUNT*2000+100 20100
        /// <summary>
        /// Per-gain assembly buffers for HrzMode, created the first time a gain value (0..7, three
        /// bits) is seen.
        /// </summary>
        private Dictionary<int, ushort[]> HrzResultData = new Dictionary<int, ushort[]>();

        public AMK2000SKU()
            : base()
        {

            Brideno.Registrator.GlobalRegComand += OnGlobalCommand;

            // Gives AcDataStart = 84 + 5 = 89 by default, the number of header words copied into
            // the assembled buffer.
            WordsBeforeAC = 5;
        }

        /// <summary>
        /// Only SetRegPrm commands carrying a PriborCommand are examined; the group is checked
        /// first, so a "работа" command inside the line-test group still enters test mode.
        /// </summary>
        private void OnGlobalCommand(object sender, RegCmdEventArgs e)
        {
            if (e.Command.CommandType == RegCommandType.SetRegPrm && e.Command.Param is PriborCommand)
            {
                PriborCommand cmd = e.Command.Param as PriborCommand;
                if (cmd.Group.ToLower().Trim() == "тест линии связи")
                {
                    InTestMode = true;
                    return;
                }

                if (cmd.CommandName.Trim().ToLower() == "работа")
                {
                    InTestMode = false;
                    SkipAutoVoltageCount = FrameCount;
                    return;
                }
            }
        }

        public override void RegistratorDisconnected()
        {
            // UI events are pumped before closing; RealClose is required because the form cancels
            // ordinary close requests.
            GlobalUI.UI.DoEvents();
            if (Form != null)
            {
                Form.RealClose();
                Form = null;
            }
        }

        public override void Close()
        {
            if (Form != null)
            {
                Form.RealClose();
                Form = null;
            }
        }

        public override void RegistratorConnected()
        {
            base.RegistratorConnected();

            // A window is created only if none exists or the old one was disposed, so a reconnect
            // reuses an open window.
            if (Form == null || Form.IsDisposed)
            {
                Form = PluginUIService.Instance.CreateMainWindow<IAMK2000SKU_Form>();
                Form?.Show();
            }
        }

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            // Activating while already connected would not get a connect notification, so the
            // window is opened here as well.
            if (Registrator.CurrentConnected)
            {
                RegistratorConnected();
            }
        }

        /// <summary>
        /// NaN marks an absent channel; callers test IsNaN instead of ContainsKey.
        /// </summary>
        private double GetChannelVal(Dictionary<string, double> ch, string name)
        {
            if (ch.ContainsKey(name))
            {
                return ch[name];
            }

            return Double.NaN;
        }

        /// <summary>
        /// Adds an OK/Ошибка row only when the channel exists, OK meaning the value truncates to
        /// StatusOk; the returned string is always empty.
        /// </summary>
        private string SetStatus(List<KeyValueItem> items, string name, string chName, Dictionary<string, double> channels)
        {
            double v = GetChannelVal(channels, chName);
            if (!double.IsNaN(v))
            {
                bool st = ((int)v) == StatusOk;
                items.Add(new KeyValueItem(name, st ? "ОК" : "Ошибка", st ? Color.Green : Color.Red));
            }
            return "";
        }

        /// <summary>
        /// Builds status rows for a frame with new data and pushes them to the window; it runs
        /// before PrepareChannes, so it sees module values that are about to be blanked.
        /// </summary>
        private void SetFormData(RegistredData data, RegData raw)
        {
            if (Form == null || Form.IsDisposed)
            {
                return;
            }

            if (!raw.HasNewData)
            {
                return;
            }

            List<KeyValueItem> vals = new List<KeyValueItem>();

            double v = GetChannelVal(data.Chanels, "k_err");
            ReceiveOK = false;
            if (!double.IsNaN(v))
            {
                int err = ((int)v);
                // Example: prevErr 3 and k_err 3 gives ReceiveOK true; k_err 4 paints the row red,
                // sets ReceiveOK false and stores 4. Without a k_err channel ReceiveOK stays false
                // and an empty list is sent.
                ReceiveOK = err == prevErr;
                vals.Add(new KeyValueItem("Ошибки приема", err.ToString(), ReceiveOK ? Color.Black : Color.Red));
                prevErr = err;
            }

            // Общие данные
            if (ReceiveOK && !InTestMode)
            {
                double u_mt = GetChannelVal(data.Chanels, "k_mt_u");
                if (!double.IsNaN(u_mt))
                {
                    // Black only strictly between 50 and 65 V; the value is shown truncated to an
                    // integer.
                    vals.Add(new KeyValueItem("Напряжение МТ, В", ((int)u_mt).ToString(), (u_mt > 50 && u_mt < 65) ? Color.Black : Color.Red));
                }

                double i_mt = GetChannelVal(data.Chanels, "k_mt_i");
                if (!double.IsNaN(i_mt))
                {
                    vals.Add(new KeyValueItem("Ток потребления модулей, мА", ((int)i_mt).ToString(), (i_mt > 0 && i_mt < 1000) ? Color.Black : Color.Red));
                }

                double z = GetChannelVal(data.Chanels, "k_z");
                if (!double.IsNaN(z))
                {
                    vals.Add(new KeyValueItem("Номер зоны МТ", ((int)z).ToString()));
                }

                double mem = GetChannelVal(data.Chanels, "mem_state");
                if (!double.IsNaN(mem))
                {
                    bool st = ((int)mem) == MemoryOk;
                    vals.Add(new KeyValueItem("Состояние памяти", st ? "ОК" : "Ошибка", st ? Color.Green : Color.Red));
                }

                double ac_m = GetChannelVal(data.Chanels, "ac_mode");
                if (!double.IsNaN(ac_m))
                {
                    int acm = ((int)ac_m);
                    // ORing in bit 15 makes a raw 0 read as all waves and 0x2000 read as no
                    // acoustics. Example: 0x0210 becomes 0x8210, reaches the default branch and
                    // decodes to waves 1, 2, 3.
                    acm |= AllWavesMode;

                    string mode_str = "";
                    bool err_m = false;

                    switch (acm)
                    {
                        case AllWavesMode:
                            mode_str = "Все волны";
                            break;
                        case NoWaveMode:
                            mode_str = "Без акустики";
                            break;
                        default:
                            int[] waves = new int[3];
                            for (int i = 0; i < waves.Length; i++)
                            {
                                // Each nibble plus one is a wave number; a nibble of 10 or more
                                // exceeds FrameCount and marks the mode as Ошибка.
                                waves[i] = ((acm >> (4 * i)) & 0x0F) + 1;
                                if (waves[i] <= 0 || waves[i] > FrameCount)
                                {
                                    err_m = true;
                                }
                            }
                            if (err_m)
                            {
                                mode_str = "Ошибка";
                            }
                            else
                            {
                                mode_str = $"Волны: : {(acm & 0x0F) + 1}, {((acm >> 4) & 0x0F) + 1}, {((acm >> 8) & 0x0F) + 1}";
                            }
                            break;
                    }

                    vals.Add(new KeyValueItem("Режим акустики:", mode_str, (err_m == false) ? Color.Black : Color.Red));
                }

                double mac_u = GetChannelVal(data.Chanels, "k_mak_u");
                if (!double.IsNaN(mac_u))
                {
                    // The channel holds tenths of a volt, so 245 is shown as 24.5.
                    vals.Add(new KeyValueItem("Напряжение МАК, В", (mac_u / 10.0).ToString()));
                }

                double m_u = GetChannelVal(data.Chanels, "k_sgdt_u");
                if (!double.IsNaN(m_u))
                {
                    vals.Add(new KeyValueItem("Напряжение СГДТ, В", (m_u / 10.0).ToString()));
                }

                vals.Add(new KeyValueItem("", ""));

                // Длина сборки, мертвый конец
                Registration.LineCurve lm_lc = (Planshet.LasCurves.FirstOrDefault(lc => lc.Name.ToUpper().IndexOf("ЛМ") >= 0));
                vals.Add(new KeyValueItem("Длина сборки, м", Planshet.CurrentDeviceLength.ToString("0.00")));
                // The ЛМ curve is the first LAS curve whose upper-cased name contains ЛМ; its dead
                // end is the assembly length minus that curve's record point, e.g. 12.50 - 3.20 =
                // 9.30 m.
                if (lm_lc is object)
                {
                    vals.Add(new KeyValueItem("Мёртвый конец ЛМ, м", (Planshet.CurrentDeviceLength - lm_lc.RecordPoint).ToString("0.00")));
                }
                vals.Add(new KeyValueItem("", ""));

                // Состояние МТ
                v = GetChannelVal(data.Chanels, "k_gkl_err");
                // Each module row appears only if its *_err channel exists.
                SetStatus(vals, "Приём ГКЛ (ПРКЛ)", "k_gkl_err", data.Chanels);
                SetStatus(vals, "Приём МАК-СК", "k_mak_err", data.Chanels);
                SetStatus(vals, "Приём СГДТ", "k_sgdt_err", data.Chanels);

                vals.Add(new KeyValueItem("", ""));

                vals.Add(new KeyValueItem("Номера приборов:", ""));
                // Device numbers are decoded from a new RegistredData built from the raw frame,
                // independent of the channel dictionary that PrepareChannes later blanks; a number
                // of "0" is shown red.
                RawDataReceivedEventArgs args = new RawDataReceivedEventArgs(raw, new RegistredData(raw, PriborConfig, null));
                var nums = PriborConfig.NumberDecoderCollection.GetNumbers(args);
                foreach (string n in nums.Keys)
                {
                    vals.Add(new KeyValueItem(n, nums[n], (nums[n] != "0") ? Color.Black : Color.Red));
                }
            }

            // Also reached when the detail block is skipped, so the window then shows at most the
            // receive-error row.
            Form.SetData(vals.ToArray());
        }

        private bool Recording = false;

        public override void StartRecord()
        {
            // Zones are cleared when recording starts, not after WritingInterval, so one interval
            // holds everything logged since the last start.
            Zones.Clear();
            Recording = true;
            // Parameter 1 starts writing in the device; CheckZoneChanging resends it if the zone
            // number stalls, and StopRecord sends 0.
            Registrator.SendParam(1, 0, 0);
            ZoneChangingLastCheck = DateTime.Now;
        }

        public override void StopRecord()
        {
            Recording = false;
            Registrator.SendParam(0, 0, 0);
        }

        public const string ZonesTagName = "MT_ZONES";
        private int prevZone = 0;

        /// <summary>
        /// Zone, depth and time samples gathered while Recording; serialized into the interval's
        /// MT_ZONES tag.
        /// </summary>
        private List<DepthMT> Zones = new List<DepthMT>();
        private DateTime ZoneChangingLastCheck = DateTime.Now;

        /// <summary>
        /// While recording with good reception and an unchanged zone, resends the start parameter
        /// on every call once 5 s have passed since the timer reset, and after 10 s warns and
        /// restarts the timer, so the warning repeats about every 10 s while the zone is stuck. Any
        /// zone change, bad reception or stopped recording resets the timer.
        /// </summary>
        private void CheckZoneChanging(int z)
        {
            if (Recording && prevZone == z && ReceiveOK)
            {
                if ((DateTime.Now - ZoneChangingLastCheck).TotalSeconds > 5)
                {
                    Registrator.SendParam(1, 0, 0);
                }

                if ((DateTime.Now - ZoneChangingLastCheck).TotalSeconds > 10)
                {
                    SentTextMessage("Внимание!", "Номер зоны записи МТ не изменяется!\r\nЗапись в МТ не производится!", NotifyIconType.Warning);
                    ZoneChangingLastCheck = DateTime.Now;
                }
            }
            else
            {
                ZoneChangingLastCheck = DateTime.Now;
            }
            prevZone = z;
        }

        private void AddZone(RegistredData data, RegData rd)
        {
            // The zone channel name is the activation argument in lower case; if that channel is
            // absent, nothing is logged and the stall check does not run.
            string ch = Argument.ToLower();
            if (Recording && data.Chanels.ContainsKey(ch))
            {
                int z = (int)data.Chanels[ch];
                Zones.Add(new DepthMT(z, rd.DepthCM, data.Time));
                CheckZoneChanging(z);
            }
        }


        public override void WritingInterval(string fileName, Registration.IntervalInfo info, Registration.RecSession session)
        {
            try
            {
                if (Zones.Count > 0)
                {
                    System.IO.MemoryStream ms = new System.IO.MemoryStream();
                    System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
                    // Each entry is written as RecZone, Depth, then the time as an OLE Automation
                    // date double; the byte width of the first two follows the DepthMT member
                    // types.
                    foreach (DepthMT ds in Zones)
                    {
                        bw.Write(ds.RecZone);
                        bw.Write(ds.Depth);
                        bw.Write(ds.Time.ToOADate());
                    }
                    Registration.BinaryTag dt = new Registration.BinaryTag(ZonesTagName, ms.ToArray());
                    info.Tag.Add(dt);
                }
            }
            catch (Exception ex)
            {
                string msg = "Не удалось сохранить данные по зонам\r\n" + ex.Message;
                Logger.LogError(ex, "Не удалось сохранить данные по зонам");
                GlobalUI.UI.ShowErrorMessageBox(msg, "FlashZonesRecorder");
            }
        }

        public int WordsBeforeAC { get; set; }
        /// <summary>
        /// Count of leading raw words copied as header into the assembled buffer: 84 + 5 = 89 by
        /// default.
        /// </summary>
        public int AcDataStart
        {
            get { return DataStart + WordsBeforeAC; }
        }

        /// <summary>
        /// Strips leading characters until the rest parses as an integer and returns it zero-based,
        /// e.g. "W3" -&gt; "3" -&gt; 2; a name with no trailing number ends empty, TryParse leaves
        /// 0 and the result is -1.
        /// </summary>
        private int WaveNameToNum(string name)
        {
            int n = 1;
            while (!int.TryParse(name, out n) && name.Length > 0)
            {
                name = name.Substring(1);
            }
            return n - 1;
        }

        /// <summary>
        /// Maps checked waves to a mode code: more than three checked selects all waves, none
        /// selects no acoustics, and otherwise the list is padded to three with unchecked names in
        /// dictionary order, each name's zero-based number going in its own nibble.
        /// </summary>
        public override void AcWaveInWindowOnOff(string name, Dictionary<string, bool> state)
        {
            int max = 3;
            int wcode = 0;
            List<string> activeWaves = state.Keys.Where(k => state[k]).ToList();
            if (activeWaves.Count > max)
            {
                wcode = AllWavesMode;
            }
            else if (activeWaves.Count == 0)
            {
                wcode = NoWaveMode;
            }
            else
            {
                // Example: keys W1, W2, W3 with only W2 checked pad to W2, W1, W3, giving 0xC000 |
                // 1 | 0<<4 | 2<<8 = 0xC201. With fewer than three names in total, padding stops
                // short, wcode stays 0 and nothing is sent.
                while (activeWaves.Count < max)
                {
                    var key = state.Keys.FirstOrDefault(k => !activeWaves.Contains(k));
                    if (key != null)
                    {
                        activeWaves.Add(key);
                    }
                    else
                    {
                        break;
                    }
                }
                if (activeWaves.Count == max)
                {
                    int[] modes = activeWaves.Select(n => (WaveNameToNum(n) & 0x0F)).ToArray();
                    wcode = SelectedWavesMode;
                    for (int i = 0; i < modes.Length; i++)
                    {
                        wcode |= (modes[i] << (4 * i));
                    }
                }
            }
            if (wcode != 0)
            {
                if (Registrator.CurrentConnected)
                {
                    Registrator.SendParam(wcode, 0, 0);
                }
            }
        }

        /// <summary>
        /// Copies the 3000 packed acoustic bytes (2000 12-bit samples) starting AcByteOffset bytes
        /// past word DataStart, byte 177 by default; if the array is too short, the buffer is
        /// returned all zero.
        /// </summary>
        private unsafe byte[] GetACRawData(ushort[] d)
        {
            int v = 3000;
            int offset = AcByteOffset;

            fixed (ushort* ch_data = d)
            {
                byte[] buff = new byte[v];
                IntPtr dst = (IntPtr)(((byte*)ch_data) + offset + DataStart * 2);
                // (9 + 3000) / 2 + 84 = 1588, so at least 1589 words are required, the same limit
                // RegDataReceived enforces.
                if (d.Length > (offset + v) / 2 + DataStart)
                {
                    System.Runtime.InteropServices.Marshal.Copy(dst, buff, 0, v);
                }
                return buff;
            }
        }

        /// <summary>
        /// Распаковывает байты с атмой данных АК
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private ushort[] UnpackFrame(ushort[] d, bool doConvert)
        {
            byte[] buff = GetACRawData(d);

            //Основной массив С АК
            ushort[] arrAcChanel = new ushort[AcWaveLength];//2000
            for (int j = 0; j < AcWaveLength; j++)
            {
                // Each 3-byte group holds two samples: the even sample is byte 0 plus the low
                // nibble of byte 1 as bits 8-11, and the odd sample is byte 2 plus the high nibble
                // of byte 1.
                int jj = j / 2;
                jj = jj * 3;
                if ((j % 2 == 0))
                {
                    arrAcChanel[j] = (ushort)(buff[jj] + ((buff[jj + 1] & 0x0F) << 8));
                }
                else
                {
                    arrAcChanel[j] = (ushort)(buff[jj + 2] + ((buff[jj + 1] >> 4) << 8));
                }

                //компенсация
                short ft = (short)(2048 - arrAcChanel[j]);
                // Recentres around 2048 and scales by 4, keeping negatives as two's complement:
                // 2000 gives 192, while 2100 gives -208, stored as 65328.
                arrAcChanel[j] = (ushort)(ft * 4);
            }

            // Converted frames keep every second sample, 1000 values in total.
            if (doConvert)
            {
                ushort[] ats = new ushort[AcWaveLength / 2];
                for (int j = 0; j < ats.Length; j++)
                {
                    ats[j] = arrAcChanel[j * 2];
                }
                return ats;
            }
            return arrAcChanel;
        }

        /// <summary>
        /// For each *_err channel whose value is not StatusOk, sets every other channel with the
        /// same prefix to NaN, e.g. k_mak_err of 5 blanks k_mak_u. One-character prefixes are
        /// skipped, so k_err does not blank all k_ channels.
        /// </summary>
        public void PrepareChannes(RegistredData data)
        {
            // Keys are copied to arrays first because the dictionary is written inside the loops.
            string[] keys = data.Chanels.Keys.Where(c => c.EndsWith("_err")).ToArray();
            for (int i = 0; i < keys.Length; i++)
            {
                string errCh = keys[i];
                string prefix = errCh.Substring(0, errCh.Length - 4);
                if (prefix.Length > 1)
                {
                    if (((int)data.Chanels[errCh]) != StatusOk)
                    {
                        foreach (var kid in data.Chanels.Keys.Where(c => c != errCh && c.StartsWith(prefix)).ToArray())
                        {
                            data.Chanels[kid] = Double.NaN;
                        }
                    }
                }
            }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Zones are logged and the form filled before PrepareChannes blanks failed modules.
            AddZone(data, raw);
            SetFormData(data, raw);
            PrepareChannes(data);

            if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
            {
                VulcanRegistrator vr = Registrator.Current as VulcanRegistrator;
                // Automatic voltage correction is suspended on bad reception, in test mode, and
                // for SkipAutoVoltageCount frames after the work command.
                bool normal = ReceiveOK && !InTestMode;
                if (SkipAutoVoltageCount > 0)
                {
                    SkipAutoVoltageCount--;
                    normal = false;
                }
                if (vr.VoltageAutoControl != null && vr.VoltageAutoControl.Working)
                {
                    vr.VoltageAutoControl.SuspendAutoCorrection = !normal;
                }
            }
        }

        public bool HrzMode { get; set; }
        public int GetFrameNum(ushort[] dataB)
        {
            // Frame number is the low nibble of word DataStart + 4 (0..15); GetGain reads bits 4-6
            // of the same word.
            int fn = dataB[DataStart + 4] & 0x0F;
            return fn;
        }

        public int GetGain(ushort[] dataB)
        {
            int g = (dataB[DataStart + 4] >> 4) & 0x07;
            return g;
        }

        public override void RegDataReceived(RegData raw)
        {
            ushort[] rawBytes = raw.DataB;
            // Frames that are too short pass through unchanged.
            if (rawBytes.Length < MinRawLength + DataStart)
            {
                return;
            }

            ushort[] ResultData = Result_Data;
            // In HrzMode each gain value accumulates its own set of waves.
            if (HrzMode)
            {
                int gain = GetGain(raw.DataB);
                if (!HrzResultData.ContainsKey(gain))
                {
                    HrzResultData.Add(gain, new ushort[ResultDataSize]);
                }
                ResultData = HrzResultData[gain];
            }
            int frameNum = GetFrameNum(rawBytes);
            // Values 10..15 have no wave slot, but the header words are still refreshed below.
            if (frameNum >= 0 && frameNum < FrameCount)
            {
                // Frames 8 and 9 are halved to 1000 samples.
                bool doConvert = ((frameNum == 8) || (frameNum == 9));
                ushort[] frm = UnpackFrame(raw.DataB, doConvert);
                // Frame n starts at 100 + 2000n - 1, e.g. frame 3 at 6099 and frame 9 at 18099,
                // whose 1000 samples end at 19098.
                frm.CopyTo(ResultData, DataOffset + frameNum * AcWaveLength - 1);
            }
            // Header words 0..88 overwrite the buffer start, below frame 0's first index 99.
            for (int i = 0; i < AcDataStart; i++)
            {
                ResultData[i] = raw.DataB[i];
            }
            // A copy is handed on, so changes made to raw.DataB downstream do not reach the kept
            // buffer, which keeps collecting waves from later frames.
            ushort[] ret = new ushort[ResultDataSize];
            ResultData.CopyTo(ret, 0);
            raw.DataB = ret;
        }


    }
}
