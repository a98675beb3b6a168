extern alias R3;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Registration3;
using Registration = R3::Registration3.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Registration3's main window as its operator uses it: the tool-bar buttons and combos, the
    /// View menu, and script-mode commands.
    /// </summary>
    public class Registration3SlipsTests
    {
        internal static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        static void Set(object o, string name, object value) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);

        /// <summary>
        /// The main window with a planshet as the program opens it; the program's folder is a
        /// temporary one holding the planshet's tool configuration.
        /// </summary>
        static Main_Form FormWithPlanshet(string name)
        {
            RegPaths.ExecutablePath = Made.TempFile("Registration3.exe");
            Directory.CreateDirectory(RegPaths.CalibrationsPath);
            Directory.CreateDirectory(RegPaths.CfgPath);
            new PriborConfig().Save(RegPaths.CfgPath + "R3.pcfg");
            var form = new Main_Form();
            Registration.MainForm = form;
            Registration.Planshet = new Planshet { Name = name, PriborName = "R3" };
            return form;
        }

        /// <summary>
        /// Runs a Main_Form handler with the operator's Enter on each dialog it opens: the
        /// dialog's accept button.
        /// </summary>
        static void WithEnter(Main_Form form, string method, params object[] args)
        {
            using (var timer = new System.Windows.Forms.Timer { Interval = 500 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                        (f.AcceptButton ?? f.Controls.OfType<IButtonControl>().FirstOrDefault())?.PerformClick();
                };
                timer.Start();
                typeof(Main_Form).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
            }
        }

        /// <summary>The tool-bar Table and Follow depth buttons do what their View menu items do.</summary>
        [Fact]
        public void ToolBarTableShowsTheTableAndFollowDepthLocksTheDepth()
        {
            using (var form = new Main_Form())
            {
                // The table is shown from the start; the button hides it and shows it again.
                var graph = Field<GraphPaneControl>(form, "graphPane");
                var table = Field<ToolStripButton>(form, "gridCheckMenuItem");
                table.PerformClick();
                Assert.False(graph.TableVisible);
                Assert.False(table.Checked);
                Assert.False(Field<ToolStripMenuItem>(form, "gridMenuItem").Checked);
                table.PerformClick();
                Assert.True(graph.TableVisible);

                // Start sets the menu item's Checked alone; the button and the graph follow.
                Field<ToolStripMenuItem>(form, "AutoScaleMenu").Checked = true;
                Assert.True(Field<ToolStripButton>(form, "activeMenuItem").Checked);
                Assert.False(graph.DepthScrollBar.Enabled);
            }
        }

        /// <summary>View / Channels and the tool-bar combo set the scale, each showing the other's choice.</summary>
        [Fact]
        public void ScaleChangesFromViewChannelsAndTheToolBarCombo()
        {
            // The scale is saved: to a file of the test's own, once the settings are read.
            string saved = Reg3Config.FileName;
            Assert.NotNull(Reg3Config.Instance);
            Reg3Config.FileName = Made.TempFile("Reg3Config.xml");
            try
            {
                using (var form = new Main_Form())
                {
                    var menu = Field<ToolStripMenuItem>(form, "channelsMenu");
                    var combo = Field<ToolStripComboBox>(form, "channelCombo");
                    var graph = Field<GraphPaneControl>(form, "graphPane");
                    graph.Planshet = new Planshet { Name = "R3" };
                    menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "1:500").PerformClick();
                    Assert.Equal(500, Reg3Config.Instance.Scale);
                    Assert.Equal("1 : 500", combo.SelectedItem);

                    combo.SelectedItem = "1 : 200";
                    Assert.Equal(200, Reg3Config.Instance.Scale);
                    Assert.Equal(new[] { "1:200" }, menu.DropDownItems.Cast<ToolStripMenuItem>().Where(i => i.Checked).Select(i => i.Text).ToArray());
                }
            }
            finally
            {
                Reg3Config.FileName = saved;
            }
        }

        /// <summary>Script kb_monitor with a format word: Int16 shows 65535 as -1, Int32 as hex.</summary>
        [Fact]
        public void ScriptByteMonitorShowsItsValueInTheFormatWritten()
        {
            string scp = Made.TempFile("t.regscp");
            File.WriteAllLines(scp, new[] { "kb_monitor 1 Int16", "kb_monitor 2 Int32" });
            var script = new RegScript(scp, "");
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            foreach (var cmd in script.Commands)
                typeof(RegScript).GetMethod("ApplyMonitorCommand", flags).Invoke(script, new object[] { cmd });
            typeof(RegScript).GetMethod("UpdateMonitors", flags).Invoke(script, new object[] { new RegData(new ushort[2], new ushort[] { 65535, 65535 }), new RegistredData() });
            Assert.Equal("#1:-1", script.Monitors[0].Result);
            Assert.Equal("#2:0xFFFF", script.Monitors[1].Result);
        }

        /// <summary>Script kb_monitor with a range around zero: -5-5 passes 0 and flags 7.</summary>
        [Fact]
        public void ScriptByteMonitorKeepsTheMinusOfItsRange()
        {
            string scp = Made.TempFile("r.regscp");
            File.WriteAllLines(scp, new[] { "kb_monitor 1 -5-5" });
            var script = new RegScript(scp, "");
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(RegScript).GetMethod("ApplyMonitorCommand", flags).Invoke(script, new object[] { script.Commands.Single() });
            var update = typeof(RegScript).GetMethod("UpdateMonitors", flags);
            update.Invoke(script, new object[] { new RegData(new ushort[1], new ushort[] { 0 }), new RegistredData() });
            Assert.True(script.Monitors[0].OK);
            update.Invoke(script, new object[] { new RegData(new ushort[1], new ushort[] { 7 }), new RegistredData() });
            Assert.False(script.Monitors[0].OK);
        }

        /// <summary>
        /// Registration3.exe in script mode: hrz_update_firmware asks the update server (none set
        /// here) through the client the program hands on, and hrz_update_firmware_usb without a
        /// file names itself.
        /// </summary>
        [Fact]
        public void ScriptFirmwareCommandsReportTheirOwnErrors()
        {
            var (exit, report) = Registration3Tests.RunScript("<RegType>Gektor</RegType>", "hrz_update_firmware", "hrz_update_firmware_usb", "close");
            Assert.Equal(2, exit);
            Assert.DoesNotContain(new NullReferenceException().Message, report);
            Assert.Contains("hrz_update_firmware_usb: no params", report);
        }

        /// <summary>Stop record writes the interval with the record's start and stop times.</summary>
        [Fact]
        public void RecordedIntervalKeepsItsStartAndEndTimes()
        {
            string saved = RegPaths.ExecutablePath;
            using (var form = FormWithPlanshet("R3"))
            {
                var session = Registration.Session;
                session.Start(Made.TempFile("session.dat"), false);
                for (long d = 1000; d <= 1200; d += 10)
                    session.AddRecord(new OneStepRecord(d));
                Set(form, "lastRecordNumber", 1000L);
                var start = new DateTime(2026, 12, 13, 19, 54, 0);
                form.StartDateTime = start;
                form.EndDateTime = start.AddSeconds(17);
                DateTime before = DateTime.Now;
                WithEnter(form, "WriteRecordedData");

                string file = Directory.GetFiles(RegPaths.IntervalsPath, "*", SearchOption.AllDirectories)
                    .Where(f => File.GetLastWriteTime(f) >= before.AddSeconds(-1) && f.Contains("2026_12_13___19_54_00")).First();
                string head = File.ReadAllText(file, System.Text.Encoding.UTF8);
                Assert.Equal(start, DateTime.Parse(Regex.Match(head, "<StartDateTime>([^<]*)<").Groups[1].Value));
                Assert.Equal(start.AddSeconds(17), DateTime.Parse(Regex.Match(head, "<EndDateTime>([^<]*)<").Groups[1].Value));
                File.Delete(file);
            }
            RegPaths.ExecutablePath = saved;
        }

        /// <summary>
        /// Compare to current works on the depth coefficient in percent: 50 cm more over 10 m
        /// gives 105 %, applied on the 98 % in use; the marks per metre stay.
        /// </summary>
        [Fact]
        public void CompareToCurrentCorrectsTheDepthCoefficientInPercent()
        {
            var cfg = Reg3Config.Instance;
            decimal sk = cfg.SkIn1M;
            try
            {
                using (var form = new Main_Form())
                {
                    cfg.DepthCoefficient = 98;
                    Set(form, "depthCm", 10000);
                    Set(form, "baselineDepthCm", 0);
                    Set(form, "currentData", new RegData(new ushort[1], new ushort[1]) { DepthCM = 9000, Nabeg = 50 });
                    WithEnter(form, "ShowRegistrationReport");
                    Assert.Equal(102.9m, cfg.DepthCoefficient);
                    Assert.Equal(sk, cfg.SkIn1M);
                }
            }
            finally
            {
                cfg.DepthCoefficient = 100;
            }
        }

        /// <summary>Compare to current at the stored depth tells so and leaves the coefficient.</summary>
        [Fact]
        public void CompareToCurrentAtTheStoredDepthLeavesTheCoefficient()
        {
            var cfg = Reg3Config.Instance;
            cfg.DepthCoefficient = 100;
            using (var form = new Main_Form())
            {
                Set(form, "depthCm", 9000);
                Set(form, "baselineDepthCm", 0);
                Set(form, "currentData", new RegData(new ushort[1], new ushort[1]) { DepthCM = 9000, Nabeg = 50 });
                WithEnter(form, "ShowRegistrationReport");
                Assert.Equal(100m, cfg.DepthCoefficient);
            }
        }

        /// <summary>The constants import takes the curve name from the folder's .crc file.</summary>
        [Fact]
        public void ConstantsImportTakesTheCurveNameFromTheCrcFile()
        {
            string saved = RegPaths.ExecutablePath;
            using (var form = FormWithPlanshet("R3"))
            {
                string folder = Path.GetDirectoryName(Made.TempFile("devn0012.gk"));
                File.WriteAllText(Path.Combine(folder, "names.crc"), ".gk=GKNEW");
                File.WriteAllLines(Path.Combine(folder, "devn0012.gk"), new[] { "1 2", "K1 K2" });
                string constants = RegPaths.ConstPath + "pts#8570";
                Directory.CreateDirectory(RegPaths.ConstPath);
                new ConstantsCollection().Save(constants);
                typeof(Main_Form).GetMethod("LoadPlanshetData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { folder, ".gk", "GK", false, "pts" });
                var col = ConstantsCollection.FromFile(constants);
                Assert.NotNull(col.GetCurveConstants("0012", "GKNEW"));
            }
            RegPaths.ExecutablePath = saved;
        }

        /// <summary>A closed statistics dialog no longer follows the graph's cursor.</summary>
        [Fact]
        public void ClosedStatisticsDialogLeavesTheGraphCursor()
        {
            string saved = RegPaths.ExecutablePath;
            using (var form = FormWithPlanshet("R3"))
            {
                Field<ToolStripMenuItem>(form, "statistics_MenuItem").PerformClick();
                var dlg = Application.OpenForms.OfType<Brideno.Dialogs.Registration.StatisticForm>().Single();
                dlg.Close();
                var handlers = Field<Delegate>(Field<GraphPaneControl>(form, "graphPane"), "CursorWasSet");
                Assert.DoesNotContain(dlg, handlers?.GetInvocationList().Select(d => d.Target) ?? new object[0]);
            }
            RegPaths.ExecutablePath = saved;
        }

        /// <summary>
        /// Calibration / Create calibration file writes the file the planshet export copies:
        /// Calibrations/&lt;name&gt;.calibration beside the program.
        /// </summary>
        [Fact]
        public void CreatedCalibrationFileIsTheOneThePlanshetExportCopies()
        {
            string saved = RegPaths.ExecutablePath;
            try
            {
                using (var form = FormWithPlanshet("AudxClb"))
                    WithEnter(form, "CreateCalibrationFile", null, EventArgs.Empty);
                Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(RegPaths.ExecutablePath), "Calibrations", "AudxClb.calibration")));
            }
            finally
            {
                RegPaths.ExecutablePath = saved;
            }
        }
    }
}
