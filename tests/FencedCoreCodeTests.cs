using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;
using Brideno.Controls.Registration;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Core and plug-in code that stood behind #if ORIGINAL_API, now built with its calls pointed at
    /// the names that hold them: SovaAsm_TR's merge with depth, the calibration settings' Start,
    /// the list editor's list and NGK_SGK's file header.
    /// </summary>
    public class FencedCoreCodeTests
    {
        static FencedCoreCodeTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void SovaTrMergeWritesTheIntervalFile()
        {
            var plugin = (SovaAsm_TR)PluginCreator.CreateRegPlugin("Brideno : Plugins.SovaAsm_TR : 0",
                new Planshet { PriborName = "SovaMerge" }, new PriborConfig());
            string rd = Path.GetTempFileName();
            DateTime t0 = new DateTime(2024, 5, 6, 10, 0, 0);
            var times = new System.Collections.Generic.Dictionary<double, double> { { t0.ToOADate(), 100 }, { t0.AddMinutes(1).ToOADate(), 110 } };
            var interval = new LasDepthTimeInterval(t0.ToOADate(), t0.AddMinutes(1).ToOADate(), times);
            Func<string[]> written = () => Directory.Exists(RegPaths.IntervalsPath) ? Directory.GetFiles(RegPaths.IntervalsPath, "*SovaMerge*") : new string[0];
            foreach (string old in written()) File.Delete(old);

            plugin.Sved(rd, interval, times).GetAwaiter().GetResult();

            string file = written().Single();
            var interval2 = new RecordInterval(file, true);
            Assert.Equal(10, interval2.IntervalInfo.Step);
            interval2.Close();
            File.Delete(file);
            File.Delete(rd);
        }

        class TimesSeen : SovaAsm_TR
        {
            public readonly System.Collections.Generic.List<RegistredData> Frames = new System.Collections.Generic.List<RegistredData>();
            public override void ChannelsCalculated(RegistredData data, RegData raw) { Frames.Add(data); }
        }

        // Frames of the first clock second, whose cycle count k_cnt is not 0: the first one is that
        // second itself, the next one 8 × 125 ms later, and their depths follow the time table.
        [Fact]
        public void SovaTrMergeTimesTheFirstSecondFromItsFirstFrame()
        {
            var cfg = new PriborConfig();
            string[] names = { "k_year", "k_month", "k_day", "k_hour", "k_minute", "k_second", "k_cnt" };
            for (int i = 0; i < names.Length; i++)
                cfg.Chanels.Add(new ChanelInfo(names[i], "kb" + (21 + i)) { Mask = "FFFF" });
            var plugin = new TimesSeen();
            plugin.Activate("0", new Planshet { PriborName = "SovaFirstSecond" }, cfg);
            string rd = Path.GetTempFileName();
            using (var fs = File.Create(rd))
                foreach (ushort cnt in new ushort[] { 40, 48 })
                {
                    var frame = new RegData(new ushort[0], new ushort[30]) { HasNewData = true };
                    new ushort[] { 24, 5, 6, 10, 0, 0, cnt }.CopyTo(frame.DataB, 20);
                    frame.DataB[29] = 0x0300;
                    frame.Serrialize(fs);
                }
            DateTime t0 = new DateTime(2024, 5, 6, 10, 0, 0);
            var times = new System.Collections.Generic.Dictionary<double, double> { { t0.ToOADate(), 100 }, { t0.AddMinutes(1).ToOADate(), 110 } };
            Func<string[]> written = () => Directory.Exists(RegPaths.IntervalsPath) ? Directory.GetFiles(RegPaths.IntervalsPath, "*SovaFirstSecond*") : new string[0];

            plugin.Sved(rd, new LasDepthTimeInterval(t0.ToOADate(), t0.AddMinutes(1).ToOADate(), times), times).GetAwaiter().GetResult();

            Assert.Equal(new[] { t0, t0.AddSeconds(1) }, plugin.Frames.Select(f => f.Time));
            Assert.Equal(10000, plugin.Frames[0].DepthCM);
            foreach (string file in written()) File.Delete(file);
            File.Delete(rd);
        }

        [Fact]
        public void CalibrationSettingsStartHandsTheDialogToItsHost()
        {
            Run.UI(() =>
            {
                var dlg = new CalibrationSettingsDlg(new Calibration());
                object sender = null;
                dlg.StartCalibration += (s, e) => sender = s;
                typeof(CalibrationSettingsDlg).GetMethod("StartClb_button_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(dlg, new object[] { null, EventArgs.Empty });
                Assert.Same(dlg, sender);
                dlg.Dispose();
            });
        }

        [Fact]
        public void ListEditorHidesTheListButtonsAndShowsTheSelectedEntry()
        {
            Run.UI(() =>
            {
                var goals = new GisGoals();
                goals.Collection.Add(new OneGisGoal());
                var dlg = new RenamableItemListEditorDlg(goals);
                var list = (Brideno.Controls.ItemsListConrtol)dlg.Controls.Find("ItemsList", true).Single();
                var grid = (PropertyGrid)dlg.Controls.Find("propertyGrid", true).Single();
                dlg.Show();
                Assert.False(list.Controls.Find("flowLayoutPanel1", true).Single().Visible);
                list.Items_listBox.SelectedIndex = 0;
                Assert.Same(goals.Collection[0], grid.SelectedObject);
                dlg.Close();
                dlg.Dispose();
            });
        }

        [Fact]
        public void NgkSgkHeaderStartsWithTheServiceCompany()
        {
            WellInfo.CurrentWellInfo.LASParams.LasWellSection.Add(new LasInfo("SRVC", "", "GeoServ", "Service company"));
            try
            {
                byte[] header = new NGK_SGK().GetHeader();
                Assert.Equal("GeoServ ", System.Text.Encoding.ASCII.GetString(header, 0, 8));
            }
            finally
            {
                WellInfo.CurrentWellInfo.LASParams.LasWellSection.RemoveAll(i => i.MNEM == "SRVC");
            }
        }
    }
}
