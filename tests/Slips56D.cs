extern alias Core;
extern alias R3;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Brideno;
using Brideno.Dialogs.Registration;
using Brideno.Registration;
using Registration3;
using InstanceRegistration = Core::Registration3.Registration;
using Registration = R3::Registration3.Registration;
using Xunit;

namespace Tests
{
    public class Slips56DTests
    {
        /// <summary>
        /// Runs a job on the UI thread; each modal window it opens is answered with its accept
        /// button, a file dialog after the given file name is typed in.
        /// </summary>
        static void WithAccept(Action job, string file = null)
        {
            Run.UI(() =>
            {
                using (var timer = new Timer { Interval = 500 })
                {
                    // Mono's file dialog hangs when it is closed while its file view still loads
                    // the folder, so a window is answered from the sixth tick on.
                    int ticks = 0;
                    timer.Tick += (s, e) =>
                    {
                        if (++ticks < 6)
                            return;
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                        {
                            var name = AksTests.All(f).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                            if (name != null && file != null)
                                name.Text = file;
                            (f.AcceptButton ?? f.Controls.OfType<IButtonControl>().FirstOrDefault())?.PerformClick();
                        }
                    };
                    timer.Start();
                    job();
                }
            });
        }

        // Find 96: samples at 0, 1 and 3 s in steps of 2 s give two steps; the last one, still
        // open when the file ends, is kept, so the interval (two records or more) is written.
        [Fact]
        public void RdRestoreByTimeKeepsTheStepOpenAtTheFileEnd()
        {
            string bakExe = RegPaths.ExecutablePath;
            RegPaths.ExecutablePath = Made.TempFile("Registration3.exe");
            string rd = Made.TempFile("rec.rd");
            var t0 = new DateTime(2024, 5, 6, 10, 0, 0);
            using (var s = File.Create(rd))
                foreach (int sec in new[] { 0, 1, 3 })
                    new RegData(new ushort[0], new ushort[0]) { Time = t0.AddSeconds(sec), DepthCM = 100000 + sec }.Serrialize(s);
            Func<string[]> intervals = () => Directory.Exists(RegPaths.IntervalsPath) ? Directory.GetFiles(RegPaths.IntervalsPath, "*.interval", SearchOption.AllDirectories) : new string[0];
            var before = intervals();
            try
            {
                WithAccept(() => new RegByTimeRDResore(new Planshet { Name = "R3", PriborName = "R3" }, new PriborConfig(), new InstanceRegistration()).Restore(rd, 2));
                File.Delete(Assert.Single(intervals().Except(before)));
            }
            finally
            {
                RegPaths.ExecutablePath = bakExe;
            }
        }

        // Find 98: a registration file dated 31.04.2021 (no such day) is still imported, without a date.
        [Fact]
        public void RegistrationFileWithAnImpossibleDateIsImported()
        {
            RegPaths.ExecutablePath = Made.TempFile("Registration3.exe");
            Directory.CreateDirectory(RegPaths.CfgPath);
            Directory.CreateDirectory(RegPaths.ConstPath);
            new PriborConfig().Save(RegPaths.CfgPath + "R3.pcfg");
            string file = Path.Combine(Path.GetDirectoryName(RegPaths.ExecutablePath), "R3_KS1.gk");
            File.WriteAllLines(file, new[] { "1.5 2", "GK 31.04.2021" }, Encoding.GetEncoding(866));
            WithAccept(() =>
            {
                using (var form = new Main_Form())
                {
                    Registration.MainForm = form;
                    Registration.Planshet = new Planshet { Name = "R3", PriborName = "R3" };
                    typeof(Main_Form).GetMethod("OpenRegistrationFile", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                }
            }, file);
            var saved = Directory.GetFiles(RegPaths.ConstPath);
            Assert.Single(saved);
            Assert.Contains("KS1", File.ReadAllText(saved[0]));
        }

        // Find 99: the depth/time LAS names its columns after what they hold: time in TIME, depth in DEPT.
        [Fact]
        public void DepthTimeLasNamesTheTimeAndDepthColumns()
        {
            string las = Made.TempFile("dt.las");
            DepthTimeRecord.MakeLas(new List<DepthTimeRecord> { new DepthTimeRecord(12345, new DateTime(2024, 5, 6, 13, 5, 9)) }, las);
            var reader = new LASReader();
            reader.Load(las);
            Assert.Equal(new[] { "TIME", "DEPT" }, reader.LasParams.CurvesInfo.Skip(1).Take(2).Select(c => c.MNEM.Trim()).ToArray());
            Assert.Equal(130509f, reader.DataArray[0][1]);
            Assert.Equal(123.45f, reader.DataArray[0][2], 2);
        }
    }
}
