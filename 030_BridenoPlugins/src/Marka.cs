/*
 * Receives raw frames, overlays stored reference spectra, writes per-frame binary packets to
 * numbered .gks files while recording or while calibrating, and adds window sums over spectra as
 * extra channels. StartRegistring must run before GetControl, because it parses the
 * comma-separated Argument into the device flags that the panel layout and the file header depend
 * on. RegDataReceived sets raw.HasNewData, and ChannelsCalculated then uses that flag to decide
 * whether a packet is written or collected. Header settings are loaded lazily from an XML file and
 * copied to and from the current well info when registration starts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    using Spectr = Brideno.Registration.Spectr;
    public class Marka : BasePlugin
    {
        public static Marka Active;

        List<byte[]> _calibration = new List<byte[]>();

        bool _autocalibration;
        int _autocalibrationCount;

        public bool GKS;
        public bool INGKS;
        public bool INGKS2;
        public bool INGKS2_v2013;

        MarkaPluginControl _control;

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt,cfg);
            // Only the most recently activated instance is reachable through the static Active
            // field.
            Active = this;
        }


        
        /// <summary>
        /// Resets the collected packets, so a new calibration never mixes with an earlier one.
        /// ChannelsCalculated then fills the list until count packets exist.
        /// </summary>
        public void StartCalibration(int count)
        {
            _autocalibrationCount = count;
            _autocalibration = true;
            _calibration.Clear();
        }

        public void EndCalibration()
        {
            // The flag is cleared even when nothing was collected, so an empty calibration stops
            // silently without a file or message.
            _autocalibration = false;

            if (_calibration.Count > 0)
            {
                string path = RegPaths.RecordedDataPath + "\\Марка\\";

                if (Directory.Exists(path) == false) Directory.CreateDirectory(path);

                // Picks the first unused number, e.g. with "1 Калибровка.gks" and "2
                // Калибровка.gks" present the file becomes "3 Калибровка.gks".
                int i = 1;
                while (File.Exists(path + i.ToString() + " Калибровка.gks")) i++;

                string fileName = path + i.ToString() + " Калибровка.gks";

                using (FileStream stream = new FileStream(fileName, FileMode.Create))
                {
                    // The file has the same layout as a recording: the header built from the
                    // current device flags, then the packets in arrival order.
                    byte[] a = MarkaHeader.GetHeader(GKS,INGKS,INGKS2,INGKS2_v2013);
                    stream.Write(a, 0, a.Length);
                    byte[] item;
                    for (int k = 0; k < _calibration.Count; k++)
                    {
                        item = _calibration[k];
                        stream.Write(item, 0, item.Length);
                    }
                }

                MessageBox.Show("Калибровка сохранена: " + fileName, Planshet.Name);

                if (_control != null) _control.EndCalibration();
            }
            // Cleared on every path, so packets never carry over into the next calibration.
            _calibration.Clear();
        }

        private MarkaHeader _MarkaHeader;
        public MarkaHeader MarkaHeader
        {
            get
            {
                if (_MarkaHeader == null)
                {
                    // Loaded once on first access. Later reads reuse the cached object until the
                    // setter replaces it.
                    if (File.Exists(_fieldSettingsPath)) _MarkaHeader = Brideno.XmlSerrializedObject.FromFile<MarkaHeader>(_fieldSettingsPath);
                    else _MarkaHeader = new MarkaHeader();
                }
                return _MarkaHeader;
            }
            set
            {
                _MarkaHeader = value;
            }
        }

        string _fieldSettingsPath = Brideno.RegPaths.UserDeviceSettingsPath + "\\MarkaSettings.xml";
        public override void StartRegistring()
        {
            // Tokens are trimmed and lowercased, so "GKS", " gks" and "Gks" all match. Flags are
            // only ever set to true here, never reset.
            string[] args = Argument.Split(',');
            int i;
            for (i = 0; i < args.Length; i++)
            {
                string a = args[i].ToLower().Trim();
                if (a == "gks")  { GKS = true; }
                if (a == "ingks") { INGKS = true; }
                if (a == "ingks2") { INGKS2 = true; }
                if (a == "ingks2013") { INGKS2_v2013 = true; }
                if (a == "showclb") { ShowClb = true; }
                string[] ss = a.Split('=');
                if (ss.Length != 2) continue;
                // A token such as "нккл=10" sets the minimum accumulation interval to 10. If the
                // value fails to parse, TryParse leaves it at 0.
                if (ss[0].Trim() == "нккл") { int.TryParse(ss[1], out _showIntervalLengthMinCm); continue; }
            }

            base.StartRegistring();

            // Prefills the header with the current well data so the dialog opens with it.
            MarkaHeader.WellNum = WellInfo.CurrentWellInfo.Well;
            MarkaHeader.Field = WellInfo.CurrentWellInfo.Fld;
            MarkaHeader.Region = WellInfo.CurrentWellInfo.Mest;
            MarkaHeader.Oper = WellInfo.CurrentWellInfo.Operator;

            // The dialog edits a clone, so Cancel leaves the cached header untouched and skips
            // both saves below.
            ConfigForm _form = new ConfigForm(MarkaHeader.CloneXml(), false, PropertySort.Categorized);
            _form.Text = "Заголовок каротажа";
            if (_form.ShowDialog() != DialogResult.OK) return;
            MarkaHeader = _form.SelectedObject as MarkaHeader;

            MarkaHeader.Save(_fieldSettingsPath);

            // Copies the edited values back so the well info and the header stay equal.
            WellInfo.CurrentWellInfo.Well = MarkaHeader.WellNum;
            WellInfo.CurrentWellInfo.Fld = MarkaHeader.Field;
            WellInfo.CurrentWellInfo.Mest = MarkaHeader.Region;
            WellInfo.CurrentWellInfo.Operator = MarkaHeader.Oper;

            WellInfo.CurrentWellInfo.Save();
        }

        public bool ShowClb;

        /// <summary>
        /// The panel's display switches (MarkaPluginControl reads ShowState before showing the GKS
        /// and INGKS status); nothing turns them on.
        /// </summary>
        public MarkaVariables Variables = new MarkaVariables();

        int _showIntervalLengthMinCm = 5;
        public override object GetControl(object param)
        {
            _control = new MarkaPluginControl(this, Planshet);
            // Raises a stored time below the minimum, e.g. a time of 3 with minimum 5 becomes 5,
            // so it fits the numeric control's Minimum set next.
            if (MarkaHeader.Time < _showIntervalLengthMinCm)
            {
                MarkaHeader.Time = _showIntervalLengthMinCm;
            }
            _control.Nakopl_numericUpDown.Minimum = _showIntervalLengthMinCm;
            _control.SetTime(MarkaHeader.Time);

            _control.GKS_RECEIVE_label.Visible = GKS;
            _control.GKSInfo_groupBox.Visible = GKS;
            _control.INGKS_RECEIVE_label.Visible = INGKS || INGKS2;
            _control.InGKSInfo_groupBox.Visible = INGKS || INGKS2;
            if (INGKS2) _control.InGKSInfo_groupBox.Text = "ИНГКС-2";
            _control.GeneratorControl_button.Visible = INGKS2||INGKS;

            // Without the GKS group the INGKS group moves up to fill the empty space.
            if (!GKS) _control.InGKSInfo_groupBox.Top = 0;

            return _control;
        }

        public override void StopRegistring()
        {
            // Persists the header, including any time changed on the panel, for the next session.
            MarkaHeader.Save(_fieldSettingsPath);
            if (_control != null) _control.SetRecording(false);
        }

        /// <summary>
        /// Returns the first free "N.gks" path in the Марка folder, creating the folder if needed.
        /// </summary>
        string GetName()
        {
            string path = Brideno.RegPaths.RecordedDataPath + "\\Марка\\";
            if (Directory.Exists(path) == false) Directory.CreateDirectory(path);
            int i = 1;
            while (File.Exists(path + i.ToString() + ".gks")) i++;
            return path + i.ToString() + ".gks";
        }

        bool _isRecord;
        int index;
        FileStream _FileStream;
        string fileName;
        public override void StartRecord()
        {
            _isRecord = true;
            if (_control != null) _control.SetRecording(true);
            index = 0;
            // Closes a stream left open by an earlier StartRecord so a new file can replace it.
            if (_FileStream != null)
            {
                _FileStream.Close();
            }

            fileName = GetName();
            _FileStream = File.Create(fileName);
            // Each recording file starts with the header; ChannelsCalculated appends packets after
            // it.
            byte[] MarkaHeaderBytes = MarkaHeader.GetHeader(GKS, INGKS, INGKS2, INGKS2_v2013);
            _FileStream.Write(MarkaHeaderBytes, 0, MarkaHeaderBytes.Length);
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);
            // Attaches the current .gks file to the interval only if it exists on disk.
            if (File.Exists(this.fileName)) info.OtherFormatFiles.Add(this.fileName);
        }

        public override void StopRecord()
        {
            if (_control != null) _control.SetRecording(false);

            // The progress window is closed in finally only when this call reports that it opened
            // it.
            bool hide = Progress.Show("Конвертация фалов в форматы ...", false);
            try
            {
                _isRecord = false;
                if (_control != null) _control.RecordedFrames_label.Text = "";
                if (_FileStream != null)
                {
                    _FileStream.Close();
                }
                _FileStream = null;
                index = 0;
            }
            finally
            {
                if (hide)
                {
                    Progress.Close();
                }
            }

        }

        void UpdateIndicator(Label label, int status, bool isOn)
        {
            // Labels without a Tag are left unchanged; the Tag text is the key for the counters.
            if (label.Tag == null) return;

            string key = label.Tag.ToString() + ":";
            if (_state.ContainsKey(key) == false) _state.Add(key, new IndicatorState());

            // Counters grow only for new frames, so a repeated status is not counted twice.
            // Example: Tag "GKS" with 2 warnings and 1 error, status 0, reads "GKS: 2/1 OK".
            if (isOn) _state[key].Increment(status);

            string text = key + " " + _state[key].ToString() + " ";

            switch (status)
            {
                case 0:
                    label.Text = text + "OK";
                    label.ForeColor = Color.Green;
                    break;
                case 1:
                    label.Text = text + "WARN";
                    label.ForeColor = Color.Red;
                    break;
                case 2:
                    label.Text = text + "EMERG";
                    label.ForeColor = Color.Red;
                    break;
                default:
                    label.Text = text + "?";
                    label.ForeColor = Color.Red;
                    break;
            }
        }

        Dictionary<string, IndicatorState> _state = new Dictionary<string, IndicatorState>();


        /// <summary>
        /// Per-label tally of warning (status 1) and emergency (status 2) frames; other statuses
        /// are not counted.
        /// </summary>
        private class IndicatorState
        {
            int _warnings;
            int _errors;

            public int Warnings
            {
                get { return _warnings; }
                set { _warnings = value; }
            }

            public int Errors
            {
                get { return _errors; }
                set { _errors = value; }
            }

            public void Increment(int status)
            {
                if (status == 1) { Warnings = Warnings + 1; return; }
                if (status == 2) { Errors = Errors + 1; return; }
            }

            public override string ToString()
            {
                return Warnings.ToString() + "/" + Errors.ToString();
            }
        }


        /// <summary>
        /// Reference spectra keyed by the start channel where each one is copied into every
        /// incoming frame.
        /// </summary>
        public static Dictionary<int, ushort[]> OporSpecs = new Dictionary<int, ushort[]>();
        public static Dictionary<string, string> OporSpecSelection = new Dictionary<string, string>();

        /// <summary>
        /// Caps how many words of a reference spectrum are copied.
        /// </summary>
        int _maxChannel = 992;
        int _lastCounter;

        public override void RegDataReceived(RegData raw)
        {
            // A counter lower than the previous one marks a new frame, e.g. previous 7, now 0
            // gives true. The counter is then set to -1 after being stored.
            raw.HasNewData = raw.Counter < _lastCounter;
            _lastCounter = raw.Counter;
            raw.Counter = -1;

            if (_control != null)
            {
                // Words 2 and 3 of the raw data carry the status values for the two indicators.
                UpdateIndicator(_control.GKS_RECEIVE_label, raw.DataB[2], raw.HasNewData);
                UpdateIndicator(_control.INGKS_RECEIVE_label, raw.DataB[3], raw.HasNewData);
            }

            // Pads the data to a fixed 40000-word array; words beyond that are dropped.
            ushort[] spectr = new ushort[40000];
            for (int i = 0; i < raw.DataB.Length; i++)
            {
                if (i < spectr.Length) spectr[i] = raw.DataB[i];
            }

            ApplyOporSpecs(spectr);
            raw.DataB = spectr;
        }

        void ApplyOporSpecs(ushort[] spectr)
        {
            foreach (int item in OporSpecs.Keys)
            {
                ApplyOporSpec(spectr, item, OporSpecs[item]);
            }
        }

        /// <summary>
        /// Copies min(992, old.Length) words starting at start and skips targets past the array
        /// end. Example: start 1000 with 1024 stored words fills channels 1000 to 1991.
        /// </summary>
        void ApplyOporSpec(ushort[] spectr, int start, ushort[] old)
        {
            for (int i = 0; i < _maxChannel; i++)
            {
                int index = start + i;
                if (index >= spectr.Length) continue;
                if (i >= old.Length) continue;
                spectr[index] = old[i];
            }
        }

        byte[] GetTime(DateTime a)
        {
            // Four bytes: hour, minute, second and a zero pad; the date is not stored.
            return new byte[] { (byte)a.Hour, (byte)a.Minute, (byte)a.Second, 0 };
        }

        byte[] GetPacket(RegistredData data, RegData raw)
        {
            MemoryStream stream = new MemoryStream();

            BinaryWriter writer = new BinaryWriter(stream);

            foreach (Spectr spectr in Planshet.Spectrs)
            {
                // Only unsummed spectra whose names contain no underscore get a block, written in
                // Planshet.Spectrs order.
                if (spectr.SumCount != 0) continue;
                if (spectr.Name.ToLower().Contains("_")) continue;

                // The probe name comes from the raw word two positions before the spectrum start.
                byte[] zondName = MarkaZondNames.GetZondNameArr((byte)raw.DataB[spectr.SpectrStart - 2]);

                writer.Write(raw.DepthCM);
                // Block layout: depth, an int 0, 4 time bytes, 23 zero bytes, the probe name, 16
                // zero bytes, then 992 ushort words.
                writer.Write(0);
                writer.Write(GetTime(raw.Time));
                writer.Write(new byte[23]);
                writer.Write(zondName);
                writer.Write(new byte[16]);

                string name = spectr.Name;
                float[] values;
                if (data.FloatArray.ContainsKey(name)) values = data.FloatArray[name];
                else values = new float[spectr.SpectrLengthChannels];

                // Word 0 is always zero, followed by 991 values truncated from float to ushort.
                writer.Write((ushort)0);
                for (int i = 0; i < 991; i++)
                {
                    writer.Write((ushort)values[i]);
                }
            }

            return stream.ToArray();
        }

        Dictionary<string, double> _windowSums = new Dictionary<string, double>();

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (_control != null)
            {
                // Arrays named "_gks" and "_ingks" only feed the panel status; their names contain
                // underscores, so GetPacket excludes them.
                if (data.FloatArray.ContainsKey("_gks")) _control.SetGKSStatus(data.FloatArray["_gks"]);
                if (data.FloatArray.ContainsKey("_ingks")) _control.SetIngksStatus(data.FloatArray["_ingks"]);
            }

            if (raw.HasNewData)
            {
                // Packets are written only for new frames while a stream is open, and index counts
                // them for the label.
                if (_isRecord == true && _FileStream != null && _FileStream.CanWrite == true)
                {
                    byte[] p = GetPacket(data, raw);
                    _FileStream.Write(p, 0, p.Length);
                    index++;
                }

                if (_autocalibration)
                {
                    _calibration.Add(GetPacket(data, raw));

                    if (_control != null) _control.SetClbStatus(_calibration.Count);

                    // Reaching the requested count finishes the calibration here, which saves the
                    // file and clears the flag.
                    if (_calibration.Count >= _autocalibrationCount) EndCalibration();
                }
            }

            if (_control != null)
            {
                if (_isRecord) _control.RecordedFrames_label.Text = "Записано кадров: " + index.ToString();
                else _control.RecordedFrames_label.Text = "";
            }

            foreach (Spectr item in Planshet.Spectrs)
            {
                if (item.SumCount != 0) continue;

                MarkaWindow window = MarkaHeader.MarkaWindows.GetWindow(item.Name);

                if (data.FloatArray.ContainsKey(item.Name) == false) continue;
                float[] values = data.FloatArray[item.Name];

                // Windows are 1-based and inclusive and must lie within 1..values.Length. If From
                // is greater than To, the sum stays 0.
                if (window.From <= 0 || window.From > values.Length) continue;
                if (window.To <= 0 || window.To > values.Length) continue;

                double sum = 0;
                // Example: From 10, To 12 sums values[9], values[10] and values[11].
                for (int i = window.From; i <= window.To; i++)
                {
                    sum += values[i - 1];
                }

                // Channel name from the mnemonic, e.g. "GK 1" gives "win_gk1".
                string name = "win_" + item.Mnemonic.ToLower().Replace(" ", "");

                if (_control != null) _control.SetWinControlValue(item.Name, (int)sum);

                if (_windowSums.ContainsKey(name)) _windowSums[name] = sum;
                else _windowSums.Add(name, sum);
            }

            // Sums persist across frames, so a spectrum skipped in this frame still reports its
            // last sum.
            foreach (string name in _windowSums.Keys)
            {
                if (data.Chanels.ContainsKey(name)) data.Chanels[name] = _windowSums[name];
                else data.Chanels.Add(name, _windowSums[name]);
            }
        }
    }

    /// <summary>
    /// Holds the panel's display switch.
    /// </summary>
    public class MarkaVariables
    {
        public bool ShowState;
    }
}
