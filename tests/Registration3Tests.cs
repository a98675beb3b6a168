using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Brideno.Registration.Print;
using Registration3;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Registration3's print of a recorded interval (Main_Form's print / save-as-picture through
    /// RegPrinter) draws the session's curves on the planshet.
    /// </summary>
    public class Registration3Tests
    {
        [Fact]
        public void PrintToPictureDrawsTheRecordedCurveOnItsRoad()
        {
            var plt = new Planshet { Name = "gk" };
            plt.Roads.Clear();
            plt.Roads.Add(new Road("1", 0, 6));
            plt.Curves.Add(new LineCurve { Name = "GK", Road = 1, LineColor = Color.Red, LineWidth = 3 });

            var session = new RecSession(10);
            session.Start(Path.Combine(Path.GetTempPath(), "reg3_" + Guid.NewGuid().ToString("N") + ".rd"), false);
            for (long d = 0; d <= 2000; d += 10)
            {
                var rec = new OneStepRecord(d) { TrueDepth = d };
                rec.CurvesData["GK"] = 50 + 40 * Math.Sin(d / 200.0);
                session.AddRecord(rec);
            }

            // The planshet colours come from the user's settings (Reg3Config.ColorSettings).
            if (Reg3Config.Instance.ColorSettings == null)
                Reg3Config.Instance.ColorSettings = new PlanshColorSettings();
            var diap = new DepthDiapason(0L, 2000L);
            var printer = new RegPrinter(session, new IntervalInfo(plt, diap, session));
            string png = Path.Combine(Path.GetTempPath(), "reg3_" + Guid.NewGuid().ToString("N") + ".png");
            printer.PrintToPicture(diap, png, 200, 32);

            using (var bmp = new Bitmap(png))
            {
                // The lower half lies below the header table: only the curve itself is red there.
                int red = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = bmp.Height / 2; y < bmp.Height; y++)
                    {
                        var c = bmp.GetPixel(x, y);
                        if (c.R > 200 && c.G < 80 && c.B < 80) red++;
                    }
                Assert.True(red > 50, "red curve pixels: " + red);
            }
        }

        [Fact]
        public void AcousticPaletteDialogGivesItsIntervalsBackSortedByValue()
        {
            using (var dlg = new Registration3.AcousticPalletDialog())
            {
                var set = new PalettIntervals();
                set.Add(new AcPalettInterval(300, Color.Red));
                set.Add(new AcPalettInterval(100, Color.Blue));
                dlg.Intervals = set;
                var got = dlg.Intervals;
                Assert.Equal(new[] { 100, 300 }, got.Select(i => i.Value).ToArray());
                Assert.Equal(Color.Blue.ToArgb(), got[0].Color.ToArgb());
            }
        }
    
        /// <summary>
        /// Script mode (Registration3.exe x.regscp): the script that Program.Main builds, its
        /// parameters, the monitors Main_Form's script commands set and the report they write.
        /// </summary>
        [Fact]
        public void ScriptModeParsesTheScriptAndReportsAMonitorOutOfRange()
        {
            string scp = Made.TempFile("t.regscp");
            File.WriteAllLines(scp, new[] { "; a comment", "open_plt #1", "connect", "kb_monitor 2 7", "ch_monitor GK 10-20", "", "bogus" }, Encoding.GetEncoding(1251));
            var script = new RegScript(scp, "a b.planshet");
            Assert.Equal(new[] { RegScriptCmdType.open_plt, RegScriptCmdType.connect, RegScriptCmdType.kb_monitor, RegScriptCmdType.ch_monitor, RegScriptCmdType.unknown },
                script.Commands.Select(c => c.CmdType).ToArray());
            // A substituted parameter is taken whole, spaces and all.
            Assert.Equal("a b.planshet", script.Commands[0].StringParams.Single());

            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            foreach (var cmd in script.Commands.Skip(2).Take(2))
                typeof(RegScript).GetMethod("ApplyMonitorCommand", flags).Invoke(script, new object[] { cmd });
            var data = new RegistredData();
            data.Chanels["gk"] = 25;
            typeof(RegScript).GetMethod("UpdateMonitors", flags).Invoke(script, new object[] { new RegData(new ushort[2], new ushort[] { 0, 7 }), data });

            Assert.True(script.Monitors[0].OK);
            Assert.False(script.Monitors[1].OK);
            Assert.Equal(1, script.ErrorsCount);
            script.AddLog(script.Monitors[1].Result, true);
            string report = File.ReadAllText(scp + ".report.txt", Encoding.GetEncoding(1251));
            Assert.Contains("****ERROR", report);
            Assert.Contains("gk:25ВНИМАНИЕ: должно быть в диапазоне 10-20", report);
        }

        /// <summary>
        /// Registration3.exe started in script mode as its users start it: it asks for a planshet
        /// (the operator's Enter, sent with xdotool), runs the script's commands, writes the report
        /// beside the script and exits with the number of failed steps.
        /// </summary>
        [Fact]
        public void ScriptModeRunsFromTheProgramsStartWritesTheReportAndExitsWithTheErrorCount()
        {
            var (exit, report) = RunScript("<RegType>Gektor</RegType>", "sleep 10", "no_such_command", "close");
            Assert.Equal(1, exit);
            Assert.Contains("no_such_command", report);
            Assert.Contains("****ERROR", report);
            Assert.Contains("close", report);
        }

        /// <summary>
        /// Connecting the program's own Vulcan-3 training recorder from a script: its frames reach the
        /// script's monitor, which counts each frame outside its range as an error (the exit code),
        /// while no step of the script fails.
        /// </summary>
        [Fact]
        public void ScriptModeConnectsTheTrainingRecorderAndItsFramesReachTheMonitor()
        {
            var (exit, report) = RunScript("<RegType>Vulcan3Train</RegType>", "kb_monitor 2 70000-80000", "connect", "sleep 3000", "close");
            Assert.DoesNotContain("****ERROR", report);
            Assert.True(exit > 0, "frames counted by the monitor: " + exit);
        }

        /// <summary>
        /// The planshet R3 with its tool configuration and a Vulcan driver file in bin/, the settings in the script's
        /// folder with the recorder settings given in place of the shipped RegType.
        /// </summary>
        internal static (int, string) RunScript(string regSettings, params string[] lines)
        {
            var plt = new Planshet { Name = "R3", PriborName = "R3" };
            Directory.CreateDirectory(Path.Combine(Run.Bin, "plansh", "R3TEST"));
            plt.Save(Path.Combine(Run.Bin, "plansh", "R3TEST", "R3.planshet"));
            Directory.CreateDirectory(Path.Combine(Run.Bin, "Cfg"));
            new PriborConfig { V3DriverB = "train" }.Save(Path.Combine(Run.Bin, "Cfg", "R3.pcfg"));
            Directory.CreateDirectory(Path.Combine(Run.Bin, "DRV"));
            File.WriteAllBytes(Path.Combine(Run.Bin, "DRV", "v3a.bit"), new byte[0]);
            string scp = Made.TempFile("t.regscp");
            string dir = Path.GetDirectoryName(scp);
            File.WriteAllText(Path.Combine(dir, "Reg3Config.xml"), File.ReadAllText(Path.Combine(Run.Bin, "Reg3Config.xml")).Replace("<RegType>Gektor</RegType>", regSettings));
            File.WriteAllLines(scp, lines);

            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Run.Bin, "Registration3.exe") + "\" \"" + scp + "\"") { WorkingDirectory = dir, UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MONO_PATH"] = Path.Combine(Run.Bin, "wpf-mono");
            var before = Run.Windows();
            using (var p = Process.Start(psi))
            {
                // The operator's Enter on each dialog: the planshet to open, the recorder's warnings.
                for (int i = 0; !p.WaitForExit(1000); i++)
                {
                    Assert.True(i < 90, "Registration3 did not finish its script");
                    Run.Enter(before);
                }
                return (p.ExitCode, File.ReadAllText(scp + ".report.txt", Encoding.GetEncoding(1251)));
            }
        }
    }
}
