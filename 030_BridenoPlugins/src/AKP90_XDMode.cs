/*
 * Lets the user choose a transmission mode for the tool. It then rebuilds a planshet from a
 * template file in the current planshet's folder and passes a request code, a word count and reply
 * times to the assembly items. OnSelectModeCommand first calls AKP90XD_WaveType.ReadTable, which
 * fills the static ReceiveModes and ReceiveModeTimes maps as a side effect. Everything after that
 * reads those maps, so ReadTable must run first. The dialog shows a live time estimate; on OK the
 * settings are saved, ApplyModeToPlanshet runs, and the assembly is rebuilt. The side panel gets
 * its own name-to-code map from another sheet, plus the tool time and data state on every channel
 * calculation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using Brideno.Office;
using Brideno.Plugins;
using Brideno.Registration;
using BrineNor;


namespace Brideno.Plugins
{
    public class AKP90XD_ModeSelector : BasePlugin
    {
        /// <summary>
        /// Persisted as JSON under the user device settings path. A fresh instance has Mode 0, Len
        /// 0 and Pack true.
        /// </summary>
        public class AKP90XDSettings
        {
            public int Mode { get; set; }
            public int Len { get; set; }
            public bool Pack { get; set; } = true;

            public static string FileName => Path.Combine(RegPaths.UserDeviceSettingsPath, "AKP90XDSettings.json");

            public void Save()
            {
                this.SaveAsJson(FileName);
            }

            /// <summary>
            /// Returns a default instance when the file is absent or reading it throws.
            /// </summary>
            public static AKP90XDSettings Load()
            {
                try
                {
                    if (File.Exists(FileName))
                        return FileName.TryLoadFromJson<AKP90XDSettings>();
                }
                catch { }

                return new AKP90XDSettings();
            }
        }

        /// <summary>
        /// Static, so it is shared by all plugin instances. GetSidePanelControl replaces it on
        /// every call. ChannelsCalculated skips updates while it is null.
        /// </summary>
        static AKP90XDSideControl Control;

        public override PluginMenu[] GetPluginMenus()
        {
            var m = new PluginMenu()
            {
                Command = new PluginCommand(OnSelectModeCommand, CanExecuteSelectMode),
                Caption = "Режим передачи АКП-90ХД",
                Category = PluginMenuCategory.Mode
            };

            return new PluginMenu[] { m };
        }


        /// <summary>
        /// The command is enabled only while Planshet.IsAssembly is true and
        /// Registrator.CurrentConnected is false.
        /// </summary>
        bool CanExecuteSelectMode()
        {
            return Planshet.IsAssembly && !Registrator.CurrentConnected;
        }

        /// <summary>
        /// Starts from the template planshet, not the open one. Every wave gets one acoustic curve
        /// and one new road, and the waves are laid end to end in kb channels from WaveStartKb on.
        /// </summary>
        void ApplyModeToPlanshet(int len, int modeCode, bool pack, List<AKP90XD_WaveType> waves)
        {
            var fn = "АКП-90ХД.planshet";

            var plt = Planshet.FromFile(Path.Combine(Path.GetDirectoryName(Planshet.FileName), fn));

            // Clears the template's acoustic curves so only the chosen mode's waves remain.
            foreach (var acc in plt.Acoustics)
            {
                plt.Curves.Remove(acc);
            }

            // Keeps the first five roads. The wave roads are numbered from 6 onward.
            while (plt.Roads.Count > 5)
                plt.Roads.RemoveAt(plt.Roads.Count - 1);

            int start = AKP90XD_WaveType.WaveStartKb;
            int road = 6;

            foreach (var w in waves)
            {
                int size = len == 1 ? w.LongSize : w.ShortSize;
                int sapWaveSize = size;

                if (pack)
                {
                    // Packing stores 8 words as 5. The division comes first, so the remainder is
                    // dropped: a size of 100 gives 100/8=12, then 12*5=60, not 62.5.
                    sapWaveSize = size / 8 * 5;
                }

                var acc = new Acoustic()
                {
                    WaveStartChannel = start,
                    WaveStartMks = w.StartWave,

                    ValueType = pack ? ArrayValueType.Pack8to5Meltelin : ArrayValueType.TwoBytesSig,
                    Delta = w.Delta,
                    WaveLengthChannel = sapWaveSize,
                    Name = w.Name,
                    Mnemonic = w.Name,
                    Road = road,
                    StartViewMks = w.StartWave
                };

                plt.Roads.AddRoad(4);
                // The next wave starts right after this one. With WaveStartKb 49 and packed sizes
                // 60 and 40, the waves start at 49 and 109, and start ends at 149.
                start += sapWaveSize;

                plt.Curves.Add(acc);
                road++;
            }

            // Taken before the increment below, so 149 gives 298. Meltelin receives 298, and
            // Kaskad receives half of it, 149.
            var receiveEndKbWord = start * 2;

            start++;  //промежуточный массив КБ

            // After the increment, start is 150 in the example, so the error channel is fed from
            // "kb150". Both reply times below are also computed from 150.
            var chn = plt.Channels.FirstOrDefault(ch => ch.ChanelName == "k_akp_err");
            if (chn != null)
            {
                chn.ChanelSource = "kb" + start.ToString();
            }


            int t250 = AKP90XD_WaveType.CalcReceiveTime(start, modeCode, len, true);
            int t1 = AKP90XD_WaveType.CalcReceiveTime(start, modeCode, len, false);

            // Request word: base 0x4C00, mode code in the low bits, len shifted to bit 4, and 0x20
            // when not packed. Mode 3, len 1, unpacked gives 0x4C33. A mode code above 15 or a len
            // above 1 would overlap the other fields.
            int req = 0x4C00;
            req |= modeCode;
            req |= len << 4;

            if (!pack)
            {
                req |= 0x20;
            }

            MeltelinAsm.CurrentMeltelinAsm?.ChangeItemParams("АКП-90ХД", receiveEndKbWord, t1, t250, req);
            SetKaskadParams(plt, req, receiveEndKbWord / 2, t1);

            plt.Save();
        }

        /// <summary>
        /// Writes into plt.KaskadItemParam, so it must run before plt.Save in the caller for the
        /// values to be stored.
        /// </summary>
        void SetKaskadParams(Planshet plt, int req, int wordCount, int time)
        {
            KaskadAsmUniversalItemParam prm = plt.KaskadItemParam;
            prm.RequestCode = req;
            prm.WordCount = wordCount;
            prm.Time = time;
        }

        (int, int) CalcReceiveTime(List<AKP90XD_WaveType> waves, int mode, int len, bool pack)
        {
            // Dialog preview estimate. It sums the sizes of the mode's waves and packs the total
            // once, whereas ApplyModeToPlanshet packs each wave and adds one channel. Two waves of
            // 100 give 200/8*5=125 here, against 60+60=120 there.
            int receiveEndKbWord = waves.Where(w => w.Modes.Contains(mode)).Sum(w => len == 1 ? w.LongSize : w.ShortSize);
            if (pack)
            {
                receiveEndKbWord = receiveEndKbWord / 8 * 5;
            }

            receiveEndKbWord += AKP90XD_WaveType.WaveStartKb;

            // The tuple order is (low speed, high speed), matching how the dialog text reads it.
            int t1 = AKP90XD_WaveType.CalcReceiveTime(receiveEndKbWord, mode, len, false);
            int t250 = AKP90XD_WaveType.CalcReceiveTime(receiveEndKbWord, mode, len, true);

            return (t1, t250);
        }



        /// <summary>
        /// Builds a map from mode name to code for the side panel. Missing file gives an empty map;
        /// errors are logged and the rows read so far are kept.
        /// </summary>
        Dictionary<string, int> ReadReceiveModes(string fileName)
        {
            Dictionary<string, int> res = new Dictionary<string, int>();

            try
            {
                if (File.Exists(fileName))
                {
                    using (var ip = ExcelProvider.CreateProvider())
                    {
                        ip.OpenFile(fileName);
                        ip.SelectSheet(1);

                        // Scans second index 1 to 299. The cell at first index 0 must parse as the
                        // code and the cell at first index 3 must be non-blank, otherwise the row
                        // is skipped. A repeated name keeps the last row's code.
                        for (int i = 1; i < 300; i++)
                        {
                            string k = ip[0, i];
                            string v = ip[3, i]?.Trim();

                            int code = 0;
                            if (!string.IsNullOrWhiteSpace(v) && int.TryParse(k, out code))
                            {
                                res[v] = code;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
            }

            return res;
        }

        string ModesXlsFile => Path.Combine(Path.GetDirectoryName(Planshet.FileName), "AKP90_XD_MODES.xlsx");

        void OnSelectModeCommand()
        {
            // ReadTable has no catch, so a missing file or a non-numeric cell throws out of the
            // command before the dialog opens.
            var waves = AKP90XD_WaveType.ReadTable(ModesXlsFile);

            var modes = AKP90XD_WaveType.ReceiveModes.Values.ToArray();

            var settings = AKP90XDSettings.Load();

            // The first mode name is the fallback when the saved code is not in the table.
            // modes[0] throws if ReadTable left ReceiveModes empty.
            string modeName = modes[0];
            if (AKP90XD_WaveType.ReceiveModes.ContainsKey(settings.Mode))
            {
                modeName = AKP90XD_WaveType.ReceiveModes[settings.Mode];
            }


            var content = new AKP90_ReceiveMode_Control(modes, modeName, settings.Len, settings.Pack, (m, l, p) =>
            {
                // Reverse lookup from name to code. FirstOrDefault yields 0 when no name matches.
                int mode = AKP90XD_WaveType.ReceiveModes.Keys.FirstOrDefault(c => AKP90XD_WaveType.ReceiveModes[c] == m);
                var t = CalcReceiveTime(waves, mode, l, p);

                return $"Время передачи:\r\n" +
                    $"При низкой скорости: {t.Item1} мс\r\n" +
                    $"При высокой скорости: {t.Item2} мс";
            });

            Window dlg = new DialogTemplateWindow(content);
            dlg.Title = "Режим АКП-90ХД";

            if (dlg.ShowDialog() == true)
            {
                string modeName2 = content.Mode;

                settings.Len = content.Len;
                settings.Mode = AKP90XD_WaveType.ReceiveModes.Keys.FirstOrDefault(c => AKP90XD_WaveType.ReceiveModes[c] == modeName2);
                settings.Pack = content.Pack;

                // Only waves flagged for the chosen code are laid out. After that, settings are
                // saved, data is cleared and the assembly is rebuilt.
                ApplyModeToPlanshet(settings.Len, settings.Mode, settings.Pack, waves.Where(w => w.Modes.Contains(settings.Mode)).ToList());
                settings.Save();
                SendClearAllData();
                
                // The builders are picked by a case-insensitive substring of the assembly file
                // name. Both run if both words appear.
                if (Planshet.AssemblyFile.ToLower().Contains("сапфир"))
                {
                    MeltelinAsm.CurrentMeltelinAsm?.RebuildAsm();
                }

                if (Planshet.AssemblyFile.ToLower().Contains("каскад"))
                {
                    KaskadAsmUniversal.ActivePlugin?.RebuildAsm();
                }
            }
        }

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);

        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Updates only on frames with new data and when the time channel exists. Its value is
            // read as an OLE Automation date.
            if (raw.HasNewData && data.Chanels.ContainsKey("k_akp_tool_time"))
            {
                var dt = DateTime.FromOADate(data.Chanels["k_akp_tool_time"]);
                if (Control != null)
                {
                    Control.SetTime(dt);
                    Control.SetDataState(data);
                }
            }
        }

        public override object GetSidePanelControl()
        {
            // Each call builds a new control and rereads the mode map from the spreadsheet.
            Control = new AKP90XDSideControl(ReadReceiveModes(ModesXlsFile)) { Tag = "АКП-90ХД" };

            return Control;
        }
    }

    public class AKP90XD_WaveType
    {
        public string Name { get; set; }

        public int ShortSize { get; set; }
        public int LongSize { get; set; }
        public int StartWave { get; set; }
        public int Delta { get; set; }
        public List<int> Modes { get; set; } = new List<int>();

        /// <summary>
        /// Time = 10 + startTime*l + 20000/f*n, where l is 2 for len 1 and 1 otherwise, and
        /// startTime defaults to 20 for unknown codes. With n=150, startTime 20, len 1: low speed
        /// gives 10+40+140.6, truncated to 190; high speed gives 10+40+37.5, truncated to 87.
        /// </summary>
        public static int CalcReceiveTime(int n, int code, int len, bool hiSpeed)
        {
            int l = len == 1 ? 2 : 1;
            decimal f = hiSpeed ? 80000 : 21333;

            decimal startTime = 20m;

            if (ReceiveModeTimes.ContainsKey(code))
            {
                startTime = ReceiveModeTimes[code];
            }

            return (int)(10m + startTime * l + 20000m / f * n);
        }

        /// <summary>
        /// First kb channel of wave data; the first wave starts here.
        /// </summary>
        public static int WaveStartKb { get; set; } = 49;
        public static Dictionary<int, string> ReceiveModes { get; set; } = new Dictionary<int, string>();
        public static Dictionary<int, int> ReceiveModeTimes { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// Static maps are only overwritten, never cleared, so codes from an earlier read stay.
        /// int.Parse throws on any blank or non-numeric cell it reads.
        /// </summary>
        public static List<AKP90XD_WaveType> ReadTable(string fileName)
        {
            using (var p = ExcelProvider.CreateProvider())
            {
                p.OpenFile(fileName);

                List < AKP90XD_WaveType > res = new List<AKP90XD_WaveType>();

                // For each first index from 5 to 12, the cell at second index 1 holds a mode code,
                // index 2 its name and index 4 its start time.
                for (int i = 5; i < 13; i++)
                {
                    int r = int.Parse(p[i, 1]);
                    int tm = int.Parse(p[i, 4]);

                    string s = p[i, 2];

                    ReceiveModes[r] = s;
                    ReceiveModeTimes[r] = tm;
                }

                for (int i = 1; i < 200; i++)
                {
                    string s = p[0, i];
                    if (s != null && s.StartsWith("W"))
                    {
                        AKP90XD_WaveType w = new AKP90XD_WaveType();
                        w.ShortSize = int.Parse(p[1, i]);
                        w.LongSize = int.Parse(p[2, i]);
                        w.Name = s;
                        w.StartWave = int.Parse(p[3, i]);
                        w.Delta = int.Parse(p[4, i]);

                        // Mode flags sit at first indexes 5 to 12. A "1" adds the offset k (0 to
                        // 7), and that offset is later matched against codes from ReceiveModes.
                        for (int k = 0; k < 8; k++)
                        {
                            if (p[5 + k, i] == "1")
                            {
                                w.Modes.Add(k);
                            }
                        }

                        res.Add(w);
                    }
                }

                return res;
            }
        }
    }
}
