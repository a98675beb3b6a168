using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    public class Slips56CTests
    {
        // Find 93: two RD files merged for the same time interval each keep their own interval file.
        [Fact]
        public void SovaTrMergeOfTwoRdFilesKeepsBothIntervalFiles()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
            string name = "SovaTwo" + Guid.NewGuid().ToString("N");
            var plugin = (SovaAsm_TR)PluginCreator.CreateRegPlugin("Brideno : Plugins.SovaAsm_TR : 0",
                new Planshet { Name = name, PriborName = name }, new PriborConfig());
            DateTime t0 = new DateTime(2024, 5, 6, 10, 0, 0);
            var times = new Dictionary<double, double> { { t0.ToOADate(), 100 }, { t0.AddMinutes(1).ToOADate(), 110 } };
            var interval = new LasDepthTimeInterval(t0.ToOADate(), t0.AddMinutes(1).ToOADate(), times);
            foreach (string rd in new[] { Made.TempFile("a.rd"), Made.TempFile("b.rd") })
            {
                File.WriteAllBytes(rd, new byte[0]);
                plugin.Sved(rd, interval, times).GetAwaiter().GetResult();
            }
            string[] written = Directory.GetFiles(RegPaths.IntervalsPath, "*" + name + "*");
            foreach (string file in written) File.Delete(file);
            Assert.Equal(2, written.Length);
        }

        // Find 95: cancelling the intervals folder dialog keeps the stored folder.
        [Fact]
        public void IntervalsFolderEditorCancelKeepsTheFolder()
        {
            object value = null;
            Run.UI(() =>
            {
                using (var timer = new Timer { Interval = 300 })
                {
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                            f.Close();
                    };
                    timer.Start();
                    value = new IntervalsFolderTypeEditor().EditValue(null, "Well1");
                }
            });
            Assert.Equal("Well1", value);
        }
    }
}
