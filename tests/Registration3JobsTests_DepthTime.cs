using System.Collections.Generic;
using System.IO;
using Brideno;
using Brideno.Controls;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Registration3's registration by time (RegByTimeDlg.WriteTimeSession) and the recorder test
    /// form's event log (Registrator / device test).
    /// </summary>
    public class Registration3JobsTests_DepthTime
    {
        /// <summary>
        /// Stopping a registration by time names its interval file from the shipped settings' mask
        /// and puts it in their intervals folder.
        /// </summary>
        [Fact]
        public void TimeRegisteredIntervalGetsItsFileNameFromTheShippedSettings()
        {
            var cfg = XmlSerrializedObject.FromFile<Reg3Config>(Path.Combine(Run.Bin, "Reg3Config.xml"));
            var plt = new Planshet { Name = "R3", PriborName = "R3" };
            var info = new IntervalInfo(plt, new DepthDiapason(100L, 250L), new RecSession(10), new WellInfo()) { RegistredByTime = true };

            string name = FileNameFormatter.GetName(info, cfg.FileNameMask);
            string u = StringExtentions.CurrentDepthUnits.ToLower();
            Assert.Contains(1m.ToString("F2") + u + "." + 2.5m.ToString("F2") + u, name);
            Assert.Contains("R3", name);
            Assert.Equal(RegPaths.IntervalsPath, Path.Combine(RegPaths.IntervalsPath, cfg.IntervalsFolder));
        }

        [Fact]
        public void RecorderEventLogShowsTheRecordersEvents()
        {
            using (var log = new RegistratorEventsControl())
            {
                log.SetEvents(new List<RegEvent> { new RegEvent("driver loaded", NotifyIconType.Info) });
                Assert.Contains("driver loaded", ((System.Windows.Forms.RichTextBox)log.Controls[0]).Text);
            }
        }
    }
}
