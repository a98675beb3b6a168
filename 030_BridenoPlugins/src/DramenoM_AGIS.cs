/*
 * Decodes raw frames from several sensor modules for the DramenoM host, derives rate, inclination
 * and orientation channels, and loads calibration constants from compressed XML kept in flash.
 * PrepareDataB reshapes each module's raw 16-bit words by device type before the base plugin turns
 * them into channels, and ChannelsCalculated then adds derived channels. While recording with
 * module 8 configured, it appends a fixed binary record for each decoded frame to a file made for
 * that session. HandleShm and WriteToolsData share StatCountAll and StatCountAll2, so at most one
 * record is written per decoded module-8 frame. StartRecord must run first, because it sets
 * isRecording and creates that file, which WritingInterval later attaches to the interval.
 */
using DramenoM;
using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using Brideno;
using Brideno.Registration;
using System.Xml;
using System.Text;
using System.Linq;

namespace Brideno.Plugins
{
    public class DramenoM_AGIS : DramenoMPlugin
    {
        const string ToolName = "Rssph500";
        const string DefaultNumber = "000";
        const string NumberPrefix = "No";
        const string RecordFilePrefix = "Rec_";
        const string RecordFileSeparator = "_";
        const string RecordFileExtension = ".dat";
        const string SensitiveName = "Sensitive";
        const string RegChanelPath = "Constants/RegChanel";
        const string ChPath = "Constants/Ch";
        const string SpectrumName = "Spectrum";
        const string PulsesName = "Pulses";
        const string Ch1Name = "Ch1";
        const string Ch2Name = "Ch2";
        const string Ch3Name = "Ch3";
        const string Ch4Name = "Ch4";
        const string CommandName = "Level";
        const string TimeFormat = "{0}{1}{2}";

        /// <summary>
        /// Path of the binary record file for the current session; it stays null until
        /// CreateToolFile runs.
        /// </summary>
        string filename;
        /// <summary>
        /// HandleShm increments StatCountAll for each frame it decodes, and WriteToolsData copies
        /// the value into StatCountAll2, so when the two are equal no new frame has arrived.
        /// </summary>
        int StatCountAll;
        int StatCountAll2;
        double lastGK_Time;
        double lastGk;
        bool isRecording;
        /// <summary>
        /// Rolling counter samples kept per source channel name and used by CalcRate.
        /// </summary>
        Dictionary<string, DramenoRasStat> dictstats;
        /// <summary>
        /// Frame counter kept per device type for HandleGKD; as a byte it wraps from 255 back to 0.
        /// </summary>
        Dictionary<int, byte> ST;
        /// <summary>
        /// Text dump of raw and decoded module-8 values; HandleAllValues and WritingInterval skip
        /// it while it is null.
        /// </summary>
        StringBuilder allmeasStr;

        protected override int ShmToolType { get { return 9; } }

        /// <summary>
        /// True only when FillTools has registered tool type 8, so nothing that checks it works
        /// before FillTools runs.
        /// </summary>
        private bool HasShmTool { get { return ToolDataAdr.ContainsKey(8); } }

        public DramenoM_AGIS()
        {
            dictstats = new Dictionary<string, DramenoRasStat>();
            ST = new Dictionary<int, byte>();
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
            base.CurvesCalculated(data);
        }

        /// <summary>
        /// Makes a new record file whose name has the session date and the last three characters of
        /// the device number. For example, "RS12345" gives "No345", and a null or shorter number
        /// gives "No000". Those header characters are written as ASCII at the start of the file.
        /// </summary>
        private void CreateToolFile()
        {
            // The GK values are reset here so that every new file starts from zero in its last-GK
            // fields.
            lastGK_Time = lastGk = 0;
            string number = Planshet.PriborNumber.GetNumber(ToolName);
            if (number != null && number.Length >= 3)
                number = number.Substring(number.Length - 3);
            else
                number = DefaultNumber;

            string dir = Path.Combine(RegPaths.RecordedDataPath, ToolName);
            Directory.CreateDirectory(dir);
            string header = NumberPrefix + number;
            filename = Path.Combine(dir, RecordFilePrefix + StringExtentions.GetDateString(true) + RecordFileSeparator + header + RecordFileExtension);
            using (FileStream fs = File.Create(filename))
            {
                byte[] bytes = Encoding.ASCII.GetBytes(header);
                fs.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Appends one record of 100 floats (400 bytes) in this order: depth, Ch1, 51 spectrum
        /// values, Ch3, Ch2, 42 pulse values, last GK time, last GK and Ch4.
        /// </summary>
        private void WriteToolsData(RegistredData data)
        {
            if (StatCountAll == StatCountAll2)
                return;
            // The counter is taken before the checks below, so a frame rejected by any of them is
            // not retried on a later call.
            StatCountAll2 = StatCountAll;

            var ch = data.Chanels;
            if (!isRecording || filename == null || !File.Exists(filename))
                return;
            if (!ch.ContainsKey(Ch1Name) || !ch.ContainsKey(Ch2Name))
                return;
            if (!data.FloatArray.ContainsKey(SpectrumName) || !data.FloatArray.ContainsKey(PulsesName))
                return;
            if (!ch.ContainsKey(Ch3Name) || !ch.ContainsKey(Ch4Name))
                return;

            float[] pulses = data.FloatArray[PulsesName];
            float[] spectrum = data.FloatArray[SpectrumName];
            // The sizes must match the 51 and 42 values that HandleShm decodes; otherwise the
            // frame is skipped and no partial record is written.
            if (pulses.Length != 42 || spectrum.Length != 51)
                return;

            // File.OpenWrite does not truncate the file, so the seek to the end makes each write
            // an append after the header and the earlier records.
            using (FileStream fs = File.OpenWrite(filename))
            {
                fs.Seek(0L, SeekOrigin.End);
                BinaryWriter bw = new BinaryWriter(fs);
                bw.Write((float)data.DepthM);
                bw.Write((float)ch[Ch1Name]);
                for (int j = 0; j < 51; j++)
                {
                    bw.Write(spectrum[j]);
                }
                bw.Write((float)ch[Ch3Name]);
                bw.Write((float)ch[Ch2Name]);
                for (int j = 0; j < 42; j++)
                {
                    bw.Write(pulses[j]);
                }
                bw.Write((float)lastGK_Time);
                bw.Write((float)lastGk);
                bw.Write((float)ch[Ch4Name]);
            }
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);

            // The per-session tool file is handed on as an extra output of the interval only when
            // it exists on disk.
            if (HasShmTool && filename != null && File.Exists(filename))
            {
                info.OtherFormatFiles.Add(filename);
            }

            if (allmeasStr != null)
            {
                // The dump is saved next to the interval file, with "_allmeas.txt" added to its
                // name.
                File.WriteAllText(fileName + "_allmeas.txt", allmeasStr.ToString());
            }
        }

        public override void StartRecord()
        {
            base.StartRecord();
            isRecording = true;
            if (HasShmTool)
            {
                // A new file is made at every recording start, so each session gets its own record
                // file.
                CreateToolFile();
            }
        }
        public override void StopRecord()
        {
            isRecording = false;
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // This static flag switches the shared header parser for every DramenoM plugin, not only
            // this one.
            DramenoM.DramenoDataHeader.TwoBytesAdress = true;
        }

        /// <summary>
        /// The flash image begins with a 16-bit byte count, followed by that many gzip bytes
        /// holding UTF-8 XML. The XML is parsed, copied to App/Backups/&lt;hf.Name&gt;.xml, and
        /// then passed to the setter for the device type. Because of the empty catch, any failure
        /// (bad gzip, bad XML, IO error) leaves the constants unchanged and reports nothing. The
        /// backup is written before the dispatch, so it survives even if a setter later fails.
        /// </summary>
        protected override void SetConst(HardFlash hf)
        {
            string xml = null;
            List<DramenoXmlConsts> xmlConsts;

            try
            {
                BinaryReader reader = new BinaryReader(new MemoryStream(hf.ClbFlash));

                ushort t = reader.ReadUInt16();
                GZipStream gz = new GZipStream(new MemoryStream(reader.ReadBytes(t)), CompressionMode.Decompress);
                MemoryStream ms = new MemoryStream();
                gz.CopyTo(ms);
                xml = Encoding.UTF8.GetString(ms.ToArray());
                xmlConsts = ParseXmlConsts(xml);
                var dir=Path.Combine(RegPaths.App, "Backups");
                Directory.CreateDirectory(dir);
                File.WriteAllText(Path.Combine(dir, hf.Name) + ".xml", xml);

                // Device types without a case here are decoded and backed up but have no constants
                // applied.
                switch (hf.DeviceType)
                {
                    case 0:
                        SetGKDForm24Consts(hf.DeviceNumber, xmlConsts);
                        break;
                    case 1:
                        SetGKDForm16Consts(hf.DeviceNumber, xmlConsts);
                        break;
                    case 4:
                        SetAkConsts(hf.DeviceNumber, xmlConsts);
                        break;
                    case 6:
                        SetShm93Consts(hf.DeviceNumber, xmlConsts);
                        break;
                    case 8:
                        SetShmConsts(hf.DeviceNumber, xmlConsts);
                        break;
                }
            }
            catch
            {
            }
        }

        private void SetAkConsts(String deviceName, List<DramenoXmlConsts> xmlConsts)
        {
            String set = "Ak";
            foreach (var kv in xmlConsts)
            {
                if (kv.Name == "Indikators")
                {
                    SetToolConsts(set, deviceName, "Constants/Indikator", kv.Constants);
                }
            }
        }

        private void SetGKDForm16Consts(String deviceName, List<DramenoXmlConsts> xmlConsts)
        {
            String set = "GKDForm16";
            foreach (var kv in xmlConsts)
            {
                switch (kv.Name)
                {
                    case "Chanels":
                        SetToolConsts(set, deviceName, "Constants/Chanel", kv.Constants);
                        break;
                    case "Coords":
                        SetToolConsts(set, deviceName, "Constants/Coord", kv.Constants);
                        break;
                    case "Sensitive2":
                        SetToolConsts(set, deviceName, "Constants/Channel", kv.Constants);
                        break;
                    // The sensitivity set is written under two paths, and RegChanelPath is the key
                    // that ChannelsCalculated later passes to CalcInclination with suffix "1".
                    case SensitiveName:
                        SetToolConsts(set, deviceName, "Constants/Ampl", kv.Constants);
                        SetToolConsts(set, deviceName, RegChanelPath, kv.Constants);
                        break;
                }
            }
        }

        private void SetGKDForm24Consts(String deviceName, List<DramenoXmlConsts> xmlConsts)
        {
            String set = "GKDForm24";
            foreach (var kv in xmlConsts)
            {
                if (kv.Name == SensitiveName)
                {
                    SetToolConsts(set, deviceName, "Constants/Sensitive", kv.Constants);
                    // ChPath is the second key that CalcInclination reads, with suffix "2".
                    SetToolConsts(set, deviceName, ChPath, kv.Constants);
                }
            }
        }

        private void SetShmConsts(String deviceName, List<DramenoXmlConsts> xmlConsts)
        {
            String set = ToolName;
            foreach (var kv in xmlConsts)
            {
                if (kv.Name == SensitiveName)
                {
                    // The same sensitivity list is stored under three constant paths for this
                    // module.
                    SetToolConsts(set, deviceName, "Constants/Chanels", kv.Constants);
                    SetToolConsts(set, deviceName, "Constants/Trs", kv.Constants);
                    SetToolConsts(set, deviceName, "Constants/Sens", kv.Constants);
                }
            }
        }

        private void SetShm93Consts(String deviceName, List<DramenoXmlConsts> xmlConsts)
        {
            String set = "Shm93";
            foreach (var kv in xmlConsts)
            {
                switch (kv.Name)
                {
                    case "Sensors":
                        SetToolConsts(set, deviceName, "Constants/Sensor", kv.Constants);
                        break;
                    case "Curvs":
                        SetToolConsts(set, deviceName, "Constants/Track", kv.Constants);
                        break;
                }
            }
        }

        /// <summary>
        /// Splits the constants into parallel name and value arrays that keep the list order, so
        /// index i in one matches index i in the other.
        /// </summary>
        private void SetToolConsts(string set, string deviceName, string path, List<Constant> constants)
        {
            SetConsts(set, deviceName, path, constants.Select(x => x.Name).ToArray(), constants.Select(x => x.Value).ToArray());
        }

        /// <summary>
        /// Walks root &gt; hardware &gt; Sets &gt; Device and returns one entry per Device that has
        /// a Name attribute. Its Set children become constants only when they have a name and a
        /// Value that parses as a number. Elements with other names are ignored at every level.
        /// </summary>
        private List<DramenoXmlConsts> ParseXmlConsts(string xml)
        {
            List<DramenoXmlConsts> res = new List<DramenoXmlConsts>();
            XmlDocument docXml = new XmlDocument();
            // Trailing or leading NUL characters from the flash buffer are trimmed so the XML
            // loader accepts the text.
            docXml.LoadXml(xml.Trim('\0'));

            foreach (XmlElement sh in docXml.DocumentElement)
            {
                if (sh.Name == "hardware")
                {
                    foreach (XmlElement set in sh)
                    {
                        if (set.Name == "Sets")
                        {
                            foreach (XmlElement dev in set)
                            {
                                if (dev.Name == "Device")
                                {
                                    XmlElement d = dev;

                                    string devname = null;
                                    string devdate = null;
                                    DateTime? devdat = null;
                                    foreach (XmlAttribute attr in d.Attributes)
                                    {
                                        if (attr.Name == "Name") devname = attr.Value;
                                        if (attr.Name == "EntryTime") devdate = attr.Value;
                                        // The parse runs again for every attribute, so a null or
                                        // badly formatted EntryTime throws and is ignored, leaving
                                        // Date null or at its last good value.
                                        try
                                        {
                                            devdat = DateTime.ParseExact(devdate, "yyyy-MM-ddTHH:mm:ss", null);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    if (devname != null)
                                    {
                                        DramenoXmlConsts sconsts = new DramenoXmlConsts() { Name = devname, Date = devdat };
                                        res.Add(sconsts);
                                        foreach (var item in d)
                                        {
                                            XmlElement sd = (item as XmlElement);
                                            if (sd == null) continue;
                                            if (sd.Name == "Set")
                                            {
                                                string setname = null;
                                                double setval = double.NaN;
                                                foreach (XmlAttribute attr in sd.Attributes)
                                                {
                                                    if (attr.Name == "Name") setname = attr.Value;
                                                    if (attr.Name == "Value")
                                                    {
                                                        // A value that fails to parse becomes 0 rather than
                                                        // NaN, because TryParse writes 0 on failure; such a
                                                        // Set is still added.
                                                        double.TryParse(attr.Value.NormDecimal(), out setval);
                                                    }
                                                }
                                                if ((setname != null) && !double.IsNaN(setval))
                                                    sconsts.Constants.Add(new Constant(setname, setval));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return res;
        }

        protected override void SetCommandscValues()
        {
            // Resets command 1 to "0"; ChannelsCalculated calls this once, on the first data
            // frame.
            SetCommandValue(1, CommandName, "0");
        }

        /// <summary>
        /// Runs for every frame, but only frames flagged as new data update derived channels; the
        /// counter from word 31 is stored in either case.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {

            var ch = data.Chanels;
            int counter = raw.DataB[31];

            if (raw.HasNewData)
            {
                LastegistredData = data;
                if (FirstDataFrame)
                {
                    FirstDataFrame = false;
                    SetCommandscValues();
                }

                if (HasShmTool)
                {
                    WriteToolsData(data);
                }

                // GK and GKTime are treated as 16-bit counters, so a negative delta is corrected
                // by adding 0xFFFF. For example, a previous value of 65530 and a current value of
                // 5 give 10 counts. Ten counts over 500 time units gives 10/500*60000 = 1200 per
                // minute.
                if (ch.ContainsKey("GKTime") && ch.ContainsKey("GK"))
                {
                    double del_gk = ch["GK"] - PrevGK;
                    double del_t = ch["GKTime"] - PrevGKTime;
                    if (del_gk < 0)
                        del_gk += 0xFFFF;
                    if (del_t < 0)
                        del_t += 0xFFFF;

                    // A zero time delta makes this division produce an infinite or NaN value.
                    double res = (del_gk / del_t) * 1000 * 60;

                    Utils.Set(ch, "t5anTrsEnd", res);

                    PrevGKTime = ch["GKTime"];
                    PrevGK = ch["GK"];
                }

                CalcInclination(RegChanelPath, "1", ch);
                CalcInclination(ChPath, "2", ch);
                CalcRate(ch, "Counter1", "Counter1Rate");
                CalcRate(ch, "Counter2", "Counter2Rate");

                // Noise-stay data is gathered only while recording in the NoiseSpec mode held in
                // the shared static state.
                if (isRecording && DramenoMPlugin.CurrentMode != null
                    && DramenoMPlugin.CurrentMode.Mode == DramenoM.DramenoShMode.NoiseSpec)
                {
                    SetNoiseStayData(data);
                }
            }

            PrevCounter = counter;
        }

        /// <summary>
        /// Keeps the last 10 samples for each source channel, paired with the Counter_s time value,
        /// and writes the rate over that window to resChanel. If Counter_s is absent, no sample is
        /// added and the result channel is left unchanged.
        /// </summary>
        private void CalcRate(Dictionary<string, double> chanels, string keyChanel, string resChanel)
        {
            if (!dictstats.ContainsKey(keyChanel))
                dictstats[keyChanel] = new DramenoRasStat();
            var ch4_stat = dictstats[keyChanel];
            const String CounterName = "Counter_s";
            if (chanels.ContainsKey(keyChanel) && chanels.ContainsKey(CounterName))
            {
                double val = chanels[keyChanel];
                uint timeCounter = (uint)chanels[CounterName];
                ch4_stat.Add(timeCounter, val);
                ch4_stat.Limt(10);
                chanels[resChanel] = ch4_stat.Calc();
            }
        }

        /// <summary>
        /// Applies offset and sensitivity constants to the X, Y and Z sums and writes IncX and
        /// Orientation channels in degrees. Nothing is written unless all six constants and all
        /// three sums are present.
        /// </summary>
        private void CalcInclination(string constsKey, string suffix, Dictionary<string, double> raschanels)
        {
            const string prefix = "sq4entrsum_";
            if ((DramenoMPlugin.ReadedConsts != null) && DramenoMPlugin.ReadedConsts.ContainsKey(constsKey)
               && raschanels.ContainsKey(prefix + suffix + "XSum")
               && raschanels.ContainsKey(prefix + suffix + "YSum")
               && raschanels.ContainsKey(prefix + suffix + "ZSum"))
            {
                double x = raschanels[prefix + suffix + "XSum"];
                double y = raschanels[prefix + suffix + "YSum"];
                double z = raschanels[prefix + suffix + "ZSum"];
                System.Collections.Generic.Dictionary<string, System.Double> dictSetConsts = DramenoMPlugin.ReadedConsts[constsKey];
                if (dictSetConsts.ContainsKey("Constants/AkXOffset")
                   && dictSetConsts.ContainsKey("Constants/AkXSensitive")
                   && dictSetConsts.ContainsKey("Constants/YOffset")
                   && dictSetConsts.ContainsKey("Constants/YSensitive")
                   && dictSetConsts.ContainsKey("Constants/ZOffset")
                   && dictSetConsts.ContainsKey("Constants/ZSensitive"))
                {
                    double x1 = dictSetConsts["Constants/AkXOffset"] + dictSetConsts["Constants/AkXSensitive"] * x;
                    double y1 = dictSetConsts["Constants/YOffset"] + dictSetConsts["Constants/YSensitive"] * y;
                    double z1 = (-1) * (dictSetConsts["Constants/ZOffset"] + dictSetConsts["Constants/ZSensitive"] * z);
                    // Since z1 is negated, -z1 is the calibrated Z itself. For example, x1 = y1 =
                    // 0 with a positive calibrated Z gives an inclination of 0.
                    double incl = Math.Atan2(Math.Sqrt(x1 * x1 + y1 * y1), -z1) / Math.PI * 180.0;
                    // The +180 shifts the range to (0, 360]. For example, x1 = 0 and y1 = 1 give
                    // atan2(0, 1) = 0, so the orientation is 180.
                    double orient = Math.Atan2(-x1, y1) / Math.PI * 180 + 180;
                    
                    Utils.Set(raschanels, "IncX" + suffix, incl);
                    Utils.Set(raschanels, "Orientation" + suffix, orient);
                }
            }
        }

        public override object GetSidePanelControl()
        {
            System.Windows.Forms.Control control = (System.Windows.Forms.Control)base.GetSidePanelControl();
            if (DramenoMPlugin.DramenoMControl != null)
            {
                // Passes this plugin's tool type (9) to the shared control so it matches this
                // plugin.
                DramenoMPlugin.DramenoMControl.SmToolType = ShmToolType;
            }
            return control;
        }

        /// <summary>
        /// Maps each tool type to its data address. Adding key 8 is what makes HasShmTool true, and
        /// calling this twice would throw on the duplicate keys.
        /// </summary>
        protected override void FillTools()
        {
            ToolDataAdr.Add(0, 20000);
            ToolDataAdr.Add(1, 20100);
            ToolDataAdr.Add(3, 20300);
            ToolDataAdr.Add(4, 20350);
            ToolDataAdr.Add(5, 20400);
            ToolDataAdr.Add(6, 20500);
            ToolDataAdr.Add(7, 20600);
            ToolDataAdr.Add(8, 20700);
            ToolDataAdr.Add(9, 22000);
            Commands.Add(new DramenoCmdDesc(1, CommandName, 66, 0, 100, 1, Array.Empty<string>()));
        }

        protected override void FirstPartialFrame(int toolType)
        {
            // FirstShmFrame is static, so the selector opens once across all DramenoM plugins
            // until something sets the flag again.
            if (toolType != 9 || !DramenoMPlugin.FirstShmFrame)
                return;
            DramenoMPlugin.FirstShmFrame = false;
            // The mode selector is skipped when frames come from a file registrator, that is, when
            // replaying.
            if (!(Registrator.Current is FileRegistrator))
            {
                ShowShmModeSelector(false);
            }
        }

        /// <summary>
        /// Routes each device's raw words to its decoder; each decoder returns a new word array in
        /// the layout the base plugin reads.
        /// </summary>
        protected override ushort[] PrepareDataB(int deviceType, ushort[] data)
        {
            switch (deviceType)
            {
                case 1:
                    return HandleGRD(data);
                case 3:
                case 4:
                    return HandleGKD(deviceType, data);
                case 8:
                    return HandleShm(data);
                case 9:
                    return HandleGR(data);
                default:
                    return base.PrepareDataB(deviceType, data);
            }
        }

        /// <summary>
        /// Returns a copy that is two words longer, with a per-device counter in the second-to-last
        /// word and zero in the last. The first call for a device gives 1, and the counter wraps
        /// after 255.
        /// </summary>
        UInt16[] HandleGKD(int deviceType, UInt16[] data)
        {
            byte counter;
            if (!ST.ContainsKey(deviceType))
            {
                ST[deviceType] = 0;
            }
            ST[deviceType]++;
            counter = ST[deviceType];
            var res=new UInt16[data.Length + 2];
            data.CopyTo(res, 0);
            res[res.Length - 2] = counter;
            return res;
        }
        /// <summary>
        /// Turns each 16-bit word into two little-endian bytes, so N words give 2N bytes.
        /// </summary>
        byte[] GetByteArray(UInt16[] data)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            for (int j = 0; j < data.Length; j++)
            {
                bw.Write(data[j]);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Reads a 24-bit little-endian signed value and writes it as a 4-byte int, so each value
        /// grows by one byte. For example, bytes 255-255-255 give -1, and bytes 1-0-0 give 1.
        /// </summary>
        private MID_ValuePair ReadByteValue(BinaryReader br, BinaryWriter bw)
        {
            byte b0;
            byte b1; byte b2; int signedValue;
            byte signByte = 0;
            b0 = br.ReadByte();
            b1 = br.ReadByte();
            b2 = br.ReadByte();
            if (b2 >> 7 == 1)
                signByte = 255;
            else
                signByte = 0;

            // signByte is a byte promoted to int, so shifting 255 left by 24 sets the int sign bit and
            // yields a negative result as intended.
            signedValue = signByte << 24 | b2 << 16 | b1 << 8 | b0;
            bw.Write(signedValue);
            return new MID_ValuePair()
            { Bytes = String.Format("{0}-{1}-{2}", b0, b1, b2), Value = signedValue.ToString() };
        }

        /// <summary>
        /// Reads three bytes and writes four in the order b2, 0, b0, b1. For example, input bytes
        /// 1, 2, 3 are written as 3, 0, 1, 2.
        /// </summary>
        private void ReadTwoBytesValue(BinaryReader br, BinaryWriter bw)
        {
            var b0 = br.ReadByte();
            var b1 = br.ReadByte();
            var b2 = br.ReadByte();
            bw.Write(new byte[] { b2, 0, b0, b1 });
        }
        private void WriteBinaryParam(BinaryReader br, BinaryWriter bw)
        {
            bw.Write(br.ReadUInt16());
        }

        /// <summary>
        /// Reverses GetByteArray by reading little-endian words; an odd final byte is dropped
        /// because the count is data.Length / 2.
        /// </summary>
        private UInt16[] BinaryToData16(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            var res = new List<UInt16>();
            for (int j = 0; j < data.Length / 2; j++)
            {
                res.Add(br.ReadUInt16());
            }
            return res.ToArray();
        }

        /// <summary>
        /// Frames whose word 1 is not 0x8000 pass through unchanged. Otherwise the first 10 words
        /// are copied and each following float is squared and turned into decibels relative to
        /// 1024³.
        /// </summary>
        UInt16[] HandleGR(UInt16[] data)
        {
            if (data[1] != 0x8000) return data;
            BinaryReader br = new BinaryReader(new MemoryStream(GetByteArray(data)));
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            for (int j = 0; j < 10; j++)
            {
                WriteBinaryParam(br, bw);
            }
            int t = (data.Length - 10) / 4;
            for (int j = 0; j < t; j++)
            {
                double a = br.ReadSingle();
                a = a * a;
                // For example, a = 1024 gives a² = 2^20, and 10·log10(2^20) - 10·log10(2^30) ≈
                // -30.1.
                a = 10d * Math.Log10(a) - 10 * Math.Log10(1024d * 1024d * 1024d);
                bw.Write((float)a);
            }
            return BinaryToData16(ms.ToArray());
        }

        /// <summary>
        /// Copies 10 words, expands 9 three-byte values with ReadTwoBytesValue, then copies 10 more
        /// words. That reads 67 bytes and gives 76 bytes (38 words); any input after that is
        /// dropped.
        /// </summary>
        UInt16[] HandleGRD(UInt16[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(GetByteArray(data)));
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            for (int j = 0; j < 10; j++)
            {
                WriteBinaryParam(br, bw);
            }
            for (int j = 0; j < 9; j++)
            {
                ReadTwoBytesValue(br, bw);
            }
            for (int j = 0; j < 10; j++)
            {
                WriteBinaryParam(br, bw);
            }
            return BinaryToData16(ms.ToArray());
        }

        /// <summary>
        /// Expands 51 and then 42 three-byte signed values to 4-byte ints, copies 9 words, builds
        /// two time values, copies 8 words and passes on one final byte. The 51 and 42 counts match
        /// the spectrum and pulse lengths that WriteToolsData requires.
        /// </summary>
        UInt16[] HandleShm(UInt16[] data)
        {
            // Marks a new decoded frame so that WriteToolsData writes one record for it.
            StatCountAll++;
            BinaryReader br = new BinaryReader(new MemoryStream(GetByteArray(data)));
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            List<MID_ValuePair> all16Values = new List<MID_ValuePair>();
            for (int j = 0; j < 51; j++)
            {
                all16Values.Add(ReadByteValue(br, bw));
            }
            HandleAllValues("Префиксы и время импульсов", all16Values);
            all16Values = new List<MID_ValuePair>();
            for (int j = 0; j < 42; j++)
            {
                all16Values.Add(ReadByteValue(br, bw));
            }
            HandleAllValues("Время включения вспышки", all16Values);
            for (int j = 0; j < 9; j++)
            {
                WriteBinaryParam(br, bw);
            }
            byte b1 = br.ReadByte();
            byte b2 = br.ReadByte();
            byte b3 = br.ReadByte();
            // The fourth byte is read only to skip it, so it is not part of either time value.
            br.ReadByte();
            byte b4 = br.ReadByte();
            byte b5 = br.ReadByte();
            byte b6 = br.ReadByte();
            int time1, time2;
            // The bytes' decimal digits are joined rather than combined numerically. For example,
            // b3 = 12, b2 = 34 and b1 = 56 give 123456. The largest case, "255255255", still fits
            // in an int.
            int.TryParse(String.Format(TimeFormat, b3, b2, b1), out time1);
            bw.Write(time1);
            int.TryParse(String.Format(TimeFormat, b4, b5, b6), out time2);
            bw.Write(time2);
            for (int j = 0; j < 8; j++)
            {
                WriteBinaryParam(br, bw);
            }
            bw.Write(br.ReadByte());
            return BinaryToData16(ms.ToArray());
        }

        /// <summary>
        /// Adds the label, then a row of raw byte triples and a row of decoded values, each padded
        /// to 12 characters. It does nothing unless recording is on and the buffer exists.
        /// </summary>
        void HandleAllValues(String text, List<MID_ValuePair> l)
        {
            if (!isRecording || allmeasStr == null) return;
            allmeasStr.AppendLine(text);
            foreach (var item in l)
            {
                allmeasStr.Append(item.Bytes.PadLeft(12));
            }
            allmeasStr.AppendLine();
            foreach (var item in l)
            {
                allmeasStr.Append(item.Value.PadLeft(12));
            }
            allmeasStr.AppendLine();
            allmeasStr.AppendLine();
        }

        public class DramenoRasStatItem
        {
            public double Cnt { get; set; }
            public uint Time { get; set; }
        }

        /// <summary>
        /// Rolling window of counter samples that turns the first and last samples into a rate per
        /// minute.
        /// </summary>
        public class DramenoRasStat
        {
            List<DramenoRasStatItem> li = new List<DramenoRasStatItem>();
            public List<DramenoRasStatItem> Items { get { return li; } set { li = value; } }

            public void Add(uint time, double cnt)
            {
                var l = Items;
                var r = new DramenoRasStatItem() { Time = time };
                r.Cnt = cnt;
                l.Add(r);
            }

            /// <summary>
            /// Drops the oldest samples so that at most count remain.
            /// </summary>
            public void Limt(int count)
            {
                while (Items.Count > count)
                    Items.RemoveAt(0);
            }

            /// <summary>
            /// Returns 0 with fewer than two samples. The count delta is corrected for 16-bit wrap.
            /// For example, first = (65530, t = 1000) and last = (20, t = 3000) give -65510 + 65535
            /// = 25, and 60000·25/2000 = 750. Equal times give an infinite or NaN result.
            /// </summary>
            public double Calc()
            {
                if (Items.Count <= 1) return 0;
                var first = Items[0];
                var last = Items[Items.Count - 1];
                double add = last.Cnt - first.Cnt;
                if (add < -32768) add += 65535;
                if (add > 32768) add -= 65535;
                return 60000 * add / (last.Time - first.Time);
            }
        }

        /// <summary>
        /// Pairs the raw bytes, as a dash-separated text, with the decoded signed value for the
        /// measurement dump.
        /// </summary>
        public class MID_ValuePair
        {
            string b;
            string v;
            public String Bytes { get { return b; } set { b = value; } }
            public String Value { get { return v; } set { v = value; } }
        }
    }
}
