using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Slips seen by use: channel masks, exports with a missing record, the LIS
    /// step, calibration from a helper formula, plug-ins, and the interval viewer's question on Mono.
    /// </summary>
    public class SlipsCoreTests
    {
        static SlipsCoreTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        // A counter channel (DiffByCounter) whose total stops growing while the counter goes on:
        // the rate over the window falls to 0 instead of keeping the last consumption.
        [Fact]
        public void CounterRateFallsToZeroWhenTheTotalStopsGrowing()
        {
            var proc = new RKCounterProc { MaxCounter = 255, MaxValue = 65535, TauCounter = 2, NoImp = true };
            for (uint cnt = 1; cnt <= 4; cnt++)
                proc.AddValues(cnt, 100 + cnt * 10, 120);
            Assert.Equal(10, proc.CurrentValue);
            for (uint cnt = 5; cnt <= 8; cnt++)
                proc.AddValues(cnt, 140, 120);
            Assert.Equal(0, proc.CurrentValue);
        }

        // A RegPath file beside the program names the data root: setting the program's path (as
        // every start does) takes it, although the class was first touched before the path was set.
        [Fact]
        public void RegPathFileBesideTheProgramSetsTheDataRoot()
        {
            string bak = RegPaths.ExecutablePath;
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rp" + Path.GetRandomFileName())).FullName;
            string root = Directory.CreateDirectory(Path.Combine(dir, "data")).FullName;
            File.WriteAllText(Path.Combine(dir, "RegPath"), root + "\r\n");
            var external = typeof(RegPaths).GetField("externalRegPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            object bakRoot = external.GetValue(null);
            try
            {
                RegPaths.ExecutablePath = Path.Combine(dir, "Registration3.exe");
                Assert.Equal(root + "\\Registration 3.0 Data\\", RegPaths.RegistrationDataPath);
            }
            finally
            {
                external.SetValue(null, bakRoot);
                RegPaths.ExecutablePath = bak;
                Directory.Delete(dir, true);
            }
        }

        // A frame of the recorder read through the planshet's tool configuration, as the
        // registration loop reads it: each channel's mask in the format ChanelInfo.Mask documents.
        [Fact]
        public void ChannelMasksInTheDocumentedFormatReadTheFrame()
        {
            var cfg = new PriborConfig();
            cfg.Chanels.Add(new ChanelInfo("w1", "ka1") { Mask = "FFFF" });
            cfg.Chanels.Add(new ChanelInfo("w2", "ka1"));                          // default "0xFFFF"
            cfg.Chanels.Add(new ChanelInfo("hi", "ka2") { Mask = "0xFF00>>8" });
            cfg.Chanels.Add(new ChanelInfo("lo4", "ka2") { Mask = "0x0F<<4" });
            cfg.Chanels.Add(new ChanelInfo("dw", "ka3") { Mask = "0xFFFFFFFF" });
            cfg.Chanels.Add(new ChanelInfo("dwhex", "ka3") { Mask = "0xFFFFFFFF:hex" });
            var frame = new RegData(new ushort[] { 9000, 0x12AB, 0x0001, 0x0002 }, new ushort[0]);

            var ch = new RegistredData(frame, cfg, null).Chanels;
            Assert.Equal(9000, ch["w1"]);
            Assert.Equal(9000, ch["w2"]);
            Assert.Equal(0x12, ch["hi"]);
            Assert.Equal(0xB0, ch["lo4"]);
            Assert.Equal(0x00010002, ch["dw"]);
            Assert.Equal(0x00020001, ch["dwhex"]);
        }

        // A Tau channel named in capitals (a configuration made in the editor, not reloaded): the
        // frame stores it lower-cased, and the registration loop still averages it over Tau.
        [Fact]
        public void TauChannelNamedInCapitalsIsAveragedOverItsWindow()
        {
            var cfg = new PriborConfig();
            cfg.Chanels.Add(new ChanelInfo("GK", "ka1") { ProcessingType = ProcessingType.Tau, Tau = 20, Cicle = 10 });
            var tau = new TauProcessor();
            RegistredData data = null;
            foreach (ushort v in new ushort[] { 10, 10, 30 })
            {
                data = new RegistredData(new RegData(new ushort[] { v }, new ushort[0]), cfg, null);
                tau.Process(data, cfg);
            }
            Assert.Equal((10 + 30) / (2 * 10.0) * 60000, data.Chanels["gk"]);
        }

        // A scan view with a single sensor (PointsCount 1): its row is drawn in that sensor's value.
        [Fact]
        public void ScanViewWithOneSensorFillsItsRowWithThatSensor()
        {
            var session = new RecSession(10);
            session.Start(Made.TempFile("scan.dat"), false);
            var rec = new OneStepRecord(1000);
            rec.CurvesData["S1"] = 7.5;
            session.AddRecord(rec);
            var scan = new ScanView { SourceCurveName = "S", PointsCount = 1 };
            Assert.Equal(Enumerable.Repeat(7.5, 4), scan.GetScanData(session, 1000, 4));
        }

        static RecSession GkSession(params long[] missing)
        {
            var session = new RecSession(10);
            session.Start(Made.TempFile("session.dat"), false);
            for (long d = 1000; d <= 1100; d += 10)
            {
                if (missing.Contains(d))
                    continue;
                var rec = new OneStepRecord(d);
                rec.CurvesData["GK"] = d / 10.0;
                session.AddRecord(rec);
            }
            return session;
        }

        static Planshet GkPlanshet()
        {
            var plt = new Planshet { Name = "gk" };
            plt.Roads.Add(new Road("1", 0, 6));
            plt.Curves.Add(new LineCurve { Name = "GK", Road = 1 });
            return plt;
        }

        // The interval export without repeated values (LasWritingParams.RepeataValues off): a
        // missing record is the null value in LIS and in GDT, and every other depth keeps its own
        // (GDT takes a record from each step's window, so its gap is the last depth).
        [Fact]
        public void LisAndGdtExportKeepEveryDepthAroundAMissingRecord()
        {
            var plt = GkPlanshet();
            var session = GkSession(1030);
            var file = Made.TempFile("well.interval");
            RecordInterval.WriteInterval(session, new IntervalInfo(plt, new DepthDiapason(1000, 1100), session), file, false, false);
            session.Close();
            var interval = new RecordInterval(file, false);
            string lis = Made.TempFile("well.lis");
            interval.SaveToLis(lis, false);

            var reader = new LISReader(lis);
            reader.Scan();
            var values = reader.GetData("GK").ToDictionary(r => (int)Math.Round(r.Depth), r => LIS.LIS2IEEEfloat(r.Data, 0));
            reader.CloseFile();
            Assert.Equal(11, values.Count);
            Assert.Equal(-32768f, values[1030]);
            foreach (var v in values.Where(v => v.Key != 1030))
                Assert.Equal(v.Key / 10f, v.Value);

            var gdt = GkSession(1030, 1100);
            string dir = Path.GetDirectoryName(Made.TempFile("x"));
            string gk = gdt.SaveCurvesToGdt(new DepthDiapason(1000, 1100), plt.Curves.ToArray(), dir, false).First(n => Path.GetFileName(n).StartsWith("GK"));
            var r = new GDTReader(gk);
            Assert.Equal(11, r.DataCount);
            Assert.Equal(11, r.Params.Foot, 3);
            r.OpenArray();
            Assert.Equal(100f, r.GetData(10.0));
            Assert.Equal(-9999f, r.GetData(11.0));
            r.CloseArray();
        }

        // LISConverter's LIS → GDT → LIS: a step of 10 cm goes to GDT as 0.1 and back as 10, so
        // every frame comes back.
        [Fact]
        public void LisToGdtAndBackKeepsEveryFrame()
        {
            string dir = Path.GetDirectoryName(Made.TempFile("x")) + "/";
            var gk = new GDTWriter(dir + "GK.gdt", "GK") { DirectionUp = false };
            gk.Params.Format = 1;
            gk.Params.Step = 0.1;
            gk.SetStartDepth(10);
            gk.Start_Record();
            for (int i = 0; i <= 10; i++)
                gk.WriteData(i * 2.0);
            gk.WriteParamData();
            gk.Stop_Record();
            var converter = new LIS_GDT_Converter();
            converter.ConvertGDTToLIS(dir + "a.lis", new List<string> { dir + "GK.gdt" });

            var first = new LISReader(dir + "a.lis");
            first.Scan();
            Assert.Equal(11, first.FramesCount);
            string[] names = converter.ConvertLisToGDT(first, dir + "back/", new List<string> { "GK" });
            first.CloseFile();
            converter.ConvertGDTToLIS(dir + "b.lis", names.ToList());

            var again = new LISReader(dir + "b.lis");
            again.Scan();
            Assert.Equal(11, again.FramesCount);
            Assert.Equal(20f, LIS.LIS2IEEEfloat(again.GetData("GK").OrderBy(f => f.Depth).Last().Data, 0));
            again.CloseFile();
        }

        // Kaskad4SKPOpenClose_RADG reads the base type's channel ОТКРЫТО with its own coding.
        [Fact]
        public void RadgOpenCloseReadsTheOpenChannel()
        {
            var plugin = (Kaskad4SKPOpenClose_RADG)Made.Plugin("Brideno : Plugins.Kaskad4SKPOpenClose_RADG : 0");
            var data = new RegistredData();
            data.Chanels["ОТКРЫТО"] = 1;
            Assert.Equal(KaskadLevState.Close, plugin.GetLevState(data));
            data.Chanels["ОТКРЫТО"] = 2;
            Assert.Equal(KaskadLevState.Open, plugin.GetLevState(data));
        }

        // Mgks writes its header at Stop record: the well under "Скважина", the area under
        // "Месторождение".
        [Fact]
        public void MgksHeaderNamesTheWellAndTheArea()
        {
            var plugin = (BasePlugin)Made.Plugin("Brideno : Plugins.Mgks : 0");
            var well = WellInfo.CurrentWellInfo;
            string dir = RegPaths.RecordedDataPath + "/mgks";
            try
            {
                WellInfo.CurrentWellInfo = new WellInfo { Well = "W123", Fld = "FIELDX" };
                var before = DateTime.Now.AddSeconds(-1);
                plugin.StartRecord();
                plugin.StopRecord();
                var written = new DirectoryInfo(dir).GetFiles("*.mgks").Where(f => f.LastWriteTime >= before).OrderBy(f => f.LastWriteTime).Last();
                string header = Encoding.GetEncoding(866).GetString(File.ReadAllBytes(written.FullName));
                Assert.Contains("Скважина:W123#", header);
                Assert.Contains("Месторождение:FIELDX#", header);
            }
            finally
            {
                WellInfo.CurrentWellInfo = well;
            }
        }

        // Calibration on a curve's helper formula (CurveClb.DataChannel names the helper's
        // parameter): the dialog, fed as Registration.RawDataReceived feeds it, averages the
        // helper's values over the pass.
        [Fact]
        public void CalibrationFromAHelperFormulaAveragesItsValues()
        {
            var cfg = new PriborConfig();
            cfg.Chanels.Add(new ChanelInfo("ka1", "ka1") { Mask = "FFFF" });
            var plt = GkPlanshet();
            var gk = plt.LineCurves[0];
            gk.Expression = "ka1*2";
            gk.AdditionalExpressions = new[] { "x = ka1*3" };
            var clb = new Calibration();
            clb.ClbCollection.Collection.Add(new CurveClb("GK", 1) { DataSourceType = ClbDataSourceType.AdditionalExpression, DataChannel = "x" });
            clb.SetStepCount(1);
            using (var dlg = new CalibrationDlg(clb, cfg, plt))
            {
                var query = (System.Windows.Forms.CheckBox)dlg.Controls.Find("Query_checkBox", true)[0];
                query.Checked = true;
                for (ushort ka1 = 10; ka1 <= 14; ka1++)
                {
                    var raw = new RegData(new ushort[] { ka1 }, new ushort[0]) { HasNewData = true };
                    dlg.OnRawData(null, new RawDataReceivedEventArgs(raw, new RegistredData(raw, cfg, plt)));
                }
                query.Checked = false;
                Assert.Equal(36, dlg.Calibration.ClbCollection.Collection[0].CalibrationInfo[0].SourseValue);
                Assert.Equal(12, dlg.Calibration.ClbCollection.Collection[0].CalibrationInfo[0].AverageDeviation);
            }
        }

        // Registration3 on the Vulcan-3 training recorder with the mobile-app server on (its port
        // 8087): after the planshet is opened, connected and started (Reg3Config.AutoStart), a client
        // gets the planshet's name, its curves and their values; W2 reads W1's word through the default
        // mask.
        [Fact]
        public void MobileAppClientGetsThePlanshetAndTheCurvesOnTheDefaultMask()
        {
            var cfg = new PriborConfig { V3DriverB = "train" };
            cfg.Chanels.Add(new ChanelInfo("w1", "ka1") { Mask = "FFFF" });
            cfg.Chanels.Add(new ChanelInfo("w2", "ka1"));
            var plt = new Planshet { Name = "M3", PriborName = "M3" };
            plt.Roads.Add(new Road("1", 0, 6));
            plt.Curves.Add(new LineCurve { Name = "W1", Road = 1, Expression = "w1" });
            plt.Curves.Add(new LineCurve { Name = "W2", Road = 1, Expression = "w2" });
            Directory.CreateDirectory(Path.Combine(Run.Bin, "plansh", "M3TEST"));
            plt.Save(Path.Combine(Run.Bin, "plansh", "M3TEST", "M3.planshet"));
            Directory.CreateDirectory(Path.Combine(Run.Bin, "Cfg"));
            cfg.Save(Path.Combine(Run.Bin, "Cfg", "M3.pcfg"));
            Directory.CreateDirectory(Path.Combine(Run.Bin, "DRV"));
            File.WriteAllBytes(Path.Combine(Run.Bin, "DRV", "v3a.bit"), new byte[0]);
            string scp = Made.TempFile("m.regscp");
            string dir = Path.GetDirectoryName(scp);
            File.WriteAllText(Path.Combine(dir, "Reg3Config.xml"), File.ReadAllText(Path.Combine(Run.Bin, "Reg3Config.xml"))
                .Replace("<RegType>Gektor</RegType>", "<RegType>Vulcan3Train</RegType>")
                .Replace("<V3TrainImmSpeed>0</V3TrainImmSpeed>", "<V3TrainImmSpeed>3600</V3TrainImmSpeed>")
                .Replace("<RunMobileAppSuport>false</RunMobileAppSuport>", "<RunMobileAppSuport>true</RunMobileAppSuport><AutoStart>true</AutoStart>"));
            File.WriteAllLines(scp, new[] { "connect", "sleep 20000", "close" });

            var psi = new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(Run.Bin, "Registration3.exe") + "\" \"" + scp + "\"") { WorkingDirectory = dir, UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MONO_PATH"] = Path.Combine(Run.Bin, "wpf-mono");
            string state = "";
            var before = Run.Windows();
            using (var p = System.Diagnostics.Process.Start(psi))
            {
                // The operator's Enter on each dialog (the planshet to open, the recorder's warnings).
                for (int i = 0; !p.WaitForExit(1000); i++)
                {
                    Assert.True(i < 90, "Registration3 did not finish its script");
                    Run.Enter(before);
                    try
                    {
                        using (var client = new System.Net.Sockets.TcpClient("127.0.0.1", 8087))
                            state = new StreamReader(client.GetStream()).ReadLine() ?? state;
                    }
                    catch (System.Net.Sockets.SocketException) { }
                    catch (IOException) { }
                    if (state.Contains("\"W2\":"))
                        break;
                }
                if (!p.HasExited)
                    p.Kill();
            }
            var json = Newtonsoft.Json.Linq.JObject.Parse(state);
            Assert.Equal("M3", (string)json["Planshet"]);
            Assert.Equal(new[] { "W1", "W2" }, json["Curves"].Select(c => (string)c));
            Assert.True((double)json["Values"]["W1"] > 0, state);
            Assert.Equal((double)json["Values"]["W1"], (double)json["Values"]["W2"]);
        }

        static IEnumerable<System.Windows.Forms.ToolStripItem> MenuItems(System.Windows.Forms.ToolStripItemCollection items) =>
            items.Cast<System.Windows.Forms.ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is System.Windows.Forms.ToolStripDropDownItem d ? MenuItems(d.DropDownItems) : new System.Windows.Forms.ToolStripItem[0]));

        // The interval viewer's View → Shift curves depth, as Reg3Host opens an interval: the
        // operator gives 1 m in the shift dialog and the question (RalnoRia's WPF MessageBoxWindow,
        // on Mono the stand-in's window, answered as a window closed unanswered) leaves the curves.
        [Fact]
        public void ShiftCurvesDepthAsksItsQuestionAndKeepsTheCurvesOnNo()
        {
            using (var viewer = (Brideno.Dialogs.IntervalViewerDlg)Reg3HostCmd.GetForm(new[] { Made.GkInterval() }))
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    var dlg = System.Windows.Forms.Application.OpenForms.OfType<Brideno.Dialogs.Registration.ShiftDepthDlg>().FirstOrDefault();
                    if (dlg == null)
                        return;
                    timer.Stop();
                    dlg.Controls.Find("Depth_textBox", true)[0].Text = "1";
                    ((System.Windows.Forms.Button)dlg.Controls.Find("OK_button", true)[0]).PerformClick();
                };
                timer.Start();
                MenuItems(viewer.MainMenuStrip.Items).Single(i => i.Name == "shiftCurvesDepthToolStripMenuItem").PerformClick();
                var pane = (GraphPaneControl)viewer.Controls.Find("graphPane", true)[0];
                Assert.Equal(15.0, pane.RecordSession.GetValue("GK", 1500));
            }
        }
    }
}
