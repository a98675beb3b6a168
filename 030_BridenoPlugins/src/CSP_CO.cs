/*
 * Connects one device to the host. Incoming frames go to a display control, and configuration
 * commands go out to the device. Between StartRecord and StopRecord, a packed binary record is
 * appended to a per-Planshet file each time the frame counter drops. Config is loaded from XML in
 * the constructor and feeds both the outgoing commands and the window words stored in each record.
 * The device-control and warning forms are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Brideno;
using Brideno.Registration;
using System.Windows.Interop;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

namespace Brideno.Plugins
{
    public class CSP_CO : BasePlugin
    {
        /// <summary>
        /// Created lazily by GetControl and recreated once disposed. Every data path checks it for
        /// null and disposal before calling OnData.
        /// </summary>
        CSP_CO_Control control;

        string currentFilename;
        /// <summary>
        /// Open only between StartRecord and StopRecord. StartRecord closes any earlier stream
        /// before replacing it.
        /// </summary>
        FileStream CurrentFileStream;

        /// <summary>
        /// Last frame counter seen by ChannelsCalculated. A record is written only when a new
        /// counter is lower than this value.
        /// </summary>
        int TestCounter;
        int RecordCounter;

        /// <summary>
        /// Static, so one form is shared by all instances. The constructor replaces it each time it
        /// runs.
        /// </summary>
        public static CSP_CO_DeviceControlForm DeviceControlForm = null;
        /// <summary>
        /// Set by StartRecord and cleared by StopRecord. Together with the stream null check, it
        /// decides whether WriteRecord runs.
        /// </summary>
        bool Writing;
        public XCOConfig Config;

        /// <summary>
        /// Static and created once per process. Each constructor adds another OFFPressed handler to
        /// it.
        /// </summary>
        public static CSPWarningForm WarningForm = new CSPWarningForm();

        public override object GetControl(object param)
        {
            if (control != null)
                if (!control.IsDisposed)
                    return control;

            control = new CSP_CO_Control();
            return control;
        }

        public override void StartRecord()
        {
            base.StartRecord();

            string catFinal = RegPaths.RecordedDataPath + this.Planshet.Name + @"\";

            if (!System.IO.Directory.Exists(catFinal))
            {
                System.IO.Directory.CreateDirectory(catFinal);
            }

            // The file goes in a folder named after Planshet.Name under RegPaths.RecordedDataPath,
            // named "CSP_CO.", the date string, ".", Planshet.Name, ".hgns".
            currentFilename = Path.Combine(catFinal, "CSP_CO." + StringExtentions.GetDateString(true) + "." + Planshet.Name + ".hgns");

            if (CurrentFileStream != null)
                CurrentFileStream.Close();

            CurrentFileStream = File.Create(this.currentFilename);

            Writing = true;
        }

        public override void StopRecord()
        {
            Writing = false;

            if (CurrentFileStream != null)
            {
                CurrentFileStream.Close();
            }

            CurrentFileStream = null;

        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);

            // Adds the raw record file to the interval's extra files, but only if the file exists.
            if (File.Exists(currentFilename))
                info.OtherFormatFiles.Add(currentFilename);
        }

        public override void StartRegistring()
        {
            // Sends mode Test, then the window words, then the gain, with 200 ms between each.
            // This blocks the calling thread for about 400 ms.
            this.SetMode(CSP_CO_Mode.Test);
            Thread.Sleep(200);
            this.SendWinsCmd();
            Thread.Sleep(200);
            this.SendGainCmd();
        }

        public override void StopRegistring()
        {
            if (DeviceControlForm == null)
                return;

            if (!DeviceControlForm.IsDisposed)
                DeviceControlForm.RealClose();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Example: counters 7, 8, 0 write one record, on the drop from 8 to 0. Because
            // TestCounter starts at 0, the first frame never writes.
            if (raw.Counter < TestCounter)
                if (Writing)
                    if (CurrentFileStream != null)
                        WriteRecord(CurrentFileStream, raw, data);

            TestCounter = raw.Counter;
        }

        public override void RedrawFromInterval(RecSession s, long depth)
        {
            var oneStepRecord = (OneStepRecord)s.GetData(depth);
            if (oneStepRecord != null)
            {
                // Replay fills only the first 32 words. Extra values are ignored and missing ones
                // stay zero. OnData gets offset 1 and counter 0 instead of the live 33 and the
                // frame counter.
                var bigData = new ushort[32];

                if (oneStepRecord.FloatArray.ContainsKey("ZONDKCS_DATA"))
                {
                    var zondRData = oneStepRecord.FloatArray["ZONDKCS_DATA"];

                    for (int i = 0; i < Math.Min(bigData.Length, zondRData.Length); i++)
                        bigData[i] = (ushort)zondRData[i];

                    if (control != null)
                        if (!control.IsDisposed)
                            control.OnData(bigData, 1, Config, 0);
                }
            }
        }

        public override bool WorkInInterval => true;

        public override void RegDataReceived(RegData raw)
        {
            // Copies into a new array, so the summing below never touches the received buffer;
            // DataB is then pointed at the copy.
            var bigData = new ushort[((ushort[])raw.DataB).Length];
            for (int i = 0; i < ((ushort[])raw.DataB).Length; i++)
                bigData[i] = ((ushort[])raw.DataB)[i];

            // расчет суммарных каналов
            if (bigData.Length >= 5395)
                for (int i = 0; i < 1024; i++)
                    bigData[i + 3241] = (ushort)(bigData[i + 3241] + bigData[i + 160]);

            raw.DataB = bigData;

            if (control != null)
                if (!control.IsDisposed)
                    control.OnData(raw.DataB, 33, Config, raw.Counter);
        }

        private void WriteRecord(Stream fs, RegData raw, RegistredData data)
        {
            ushort[] bigData = (ushort[])raw.DataB;

            // The status words start at index 33, the same offset RegDataReceived passes to
            // OnData.
            int shift = 33;

            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);

            #region BinaryData

            byte[] BinaryData;

            bw.Write(raw.DepthCM);
            bw.Write((int)Math.Abs(raw.Speed)); //скорость
            bw.Write(raw.Mark.MMPresent ? 1 : 0); //маркер
            bw.Write(0);
            bw.Write(0);
            bw.Write(bigData[34]);

            for (int i = 0; i < 4; i++)
            {
                // Packs X into the high byte and Y into the low byte. For example, X=3 and Y=5
                // give 0x0305 (773).
                ushort win = (ushort)(Config.Wins[i].Y | (Config.Wins[i].X << 8));
                bw.Write(win);
            }

            double t = bigData[shift + 6] & 0xFF;
            // Converts the low byte t of word 39 linearly. For example, t=70 gives about 1.5,
            // which is stored as byte 1.
            double ds = (1000.0 / 255.0) * t - 273.0;

            int pk = bigData[shift + 7] >> 8;
            // The flag byte is 0 only when the high byte of word 40 and RecordCounter are both
            // zero; otherwise it is 1.
            bool pkEmpty = pk == RecordCounter && pk == 0;

            bw.Write((byte)ds);
            bw.Write((byte)(bigData[shift + 6] >> 8));
            bw.Write((byte)(bigData[shift + 7] & 0xFF));
            bw.Write((byte)(!pkEmpty ? 1 : 0));
            bw.Write(bigData[shift + 8]);
            bw.Write(bigData[shift + 9]);
            bw.Write((byte)(bigData[shift + 10] & 0xFF));
            bw.Write((byte)(bigData[shift + 10] >> 8));
            bw.Write(bigData[shift + 11]);
            bw.Write(bigData[shift + 12]);
            bw.Write(bigData[shift + 13]);
            bw.Write(bigData[shift + 14]);
            bw.Write(bigData[shift + 15]);
            bw.Write(bigData[shift + 16]);
            bw.Write(bigData[shift + 17]);

            // Writes 0 when word 28 equals 3 and 1 otherwise. One zero byte and two zero words
            // follow.
            bw.Write((byte)(bigData[28] == 3 ? 0 : 1));

            bw.Write((byte)0);
            bw.Write((ushort)0);
            bw.Write((ushort)0);

            // Appends every calculated channel as 16-bit words, truncating each float, in the
            // dictionary's key order. ZONDKCS_DATA is skipped, matched case-insensitively, and so
            // is any key containing "EXCLUDED", matched case-sensitively.
            foreach (var key in data.FloatArray.Keys)
            {
                if (key.ToUpper() == "ZONDKCS_DATA")
                    continue;

                if (key.Contains("EXCLUDED"))
                    continue;

                var values = data.FloatArray[key];

                for (int i = 0; i < values.Length; i++)
                    bw.Write((ushort)values[i]);
            }

            // The record is built in memory and handed to the file stream in a single Write call.
            BinaryData = ms.ToArray();

            fs.Write(BinaryData, 0, BinaryData.Length);

            #endregion

        }

        public override void RegistratorDisconnected()
        {
            HideWarning();

            if (DeviceControlForm == null)
                return;

            if (!DeviceControlForm.IsDisposed)
                DeviceControlForm.RealClose();

        }

        /// <summary>
        /// Reuses the open form and brings it to the front. A missing or disposed form is replaced
        /// with a new one.
        /// </summary>
        public override void DeviceControlButton()
        {
            if (DeviceControlForm != null)
                if (!DeviceControlForm.IsDisposed)
                {
                    DeviceControlForm.Show();
                    Utils.ActivateWindow(DeviceControlForm);
                    return;
                }

            DeviceControlForm = new CSP_CO_DeviceControlForm(this);
            DeviceControlForm.Show();
        }

        public CSP_CO()
        {
            // Saved settings are used when the file exists; otherwise defaults are used. In both
            // cases the first window's X is reset to 0 and FileName is set to ConfigFile.
            if (File.Exists(ConfigFile))
                Config = XmlSerrializedObject.FromFile<XCOConfig>(ConfigFile);
            else
                Config = new XCOConfig();

            Config.Wins[0].X = 0;
            Config.FileName = ConfigFile;

            WarningForm.OFFPressed += new EventHandler<EventArgs>(WarningForm_OFFPressed);

            DeviceControlForm = new CSP_CO_DeviceControlForm(this);
        }

        /// <summary>
        /// Maps a selected _izl mode to its plain counterpart, so No1_izl becomes No1 and No2_izl
        /// becomes No2, then applies the result. Any other mode is re-applied unchanged.
        /// </summary>
        private void WarningForm_OFFPressed(object sender, EventArgs e)
        {
            if (DeviceControlForm == null)
                return;

            CSP_CO_Mode selected = DeviceControlForm.SelectedMode;
            CSP_CO_Mode mode = selected;
            if (selected == CSP_CO_Mode.No1_izl)
                mode = CSP_CO_Mode.No1;
            if (selected == CSP_CO_Mode.No2_izl)
                mode = CSP_CO_Mode.No2;
            if (selected != mode)
                DeviceControlForm.SetSelectedMode(mode);

            DeviceControlForm.SetSelectedMode(mode);
        }

        public string ConfigFile => Path.Combine(RegPaths.UserDeviceSettingsPath, "CSP_CO.xml");
        public void ShowWarning()
        {
            WarningForm.Show();
        }

        public void HideWarning()
        {
            WarningForm.Hide();
        }

        /// <summary>
        /// Builds a frame of the command byte followed by the data words, each converted to
        /// decimal. When no device is connected, the command is dropped with no notice.
        /// </summary>
        private void SendCommand(byte a, params ushort[] data)
        {
            var d = new List<ushort>();

            int length = data.Length;
            d.Add((ushort)a);

            for (int i = 0; i < length; i++)
            {
                d.Add(data[i]);
            }

            if (Registrator.CurrentConnected)
                Registrator.SendRegComand(new RegCommand(RegCommandType.SendCmd, d.Select(x => (decimal)x).ToArray()), this);
        }

        public void SetMode(CSP_CO_Mode mode)
        {
            SendCommand(11, (ushort)mode);
        }

        public void SendGainCmd()
        {
            ushort cmd1 = (ushort)Config.Gain;
            ushort cmd2 = 0xFFFF;

            // Command 12 carries the gain word followed by 0xFFFF.
            SendCommand(12, cmd1, cmd2);
        }

        public void SendWinsCmd()
        {
            var d = new List<ushort>();

            // Window words follow a leading 0xFF00 in command 12, packed the same way as the
            // record windows.
            ushort cmd3 = 0xFF00;
            d.Add(cmd3);

            for (int i = 0; i < 4; i++)
            {
                d.Add((ushort)(Config.Wins[i].Y | (Config.Wins[i].X << 8)));
            }
            SendCommand(12, d.ToArray());
        }

        public void SetTestAn()
        {
            var d = new List<ushort>();

            // Command 12 payload: 0xFF00, 0, the test channel number, then TestTime and RazdTime,
            // each packed X-high, Y-low.
            d.Add(0xFF00);
            d.Add((ushort)(0));

            d.Add((ushort)(Config.TestChNum));
            d.Add((ushort)(Config.TestTime.Y | (Config.TestTime.X << 8)));

            d.Add((ushort)(Config.RazdTime.Y | (Config.RazdTime.X << 8)));

            SendCommand(12, d.ToArray());
        }
    }
}
