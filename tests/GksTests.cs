using System;
using System.IO;
using System.Linq;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Gitas writers, the TSM/ZAZ time-mode plug-ins and the old plug-in form API, made as the
    /// program makes them: PluginCreator creates the class a config string names.
    /// </summary>
    public class GksTests
    {
        static GksTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        static BasePlugin Create(string prm) => (BasePlugin)Made.Plugin(prm);

        [Fact]
        public void GitasMidsWritesItsHeaderAndOneFramePerRecordedReading()
        {
            var plugin = Create("Brideno : Plugins.GitasMIDS : 0");
            string dir = Path.Combine(Path.GetTempPath(), "gitas" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);

            plugin.RegDataReceived(new RegData(new ushort[0], new ushort[200]));   // before the record: not kept
            plugin.StartRecord();
            for (int n = 0; n < 2; n++)
            {
                var raw = new RegData(new ushort[0], new ushort[200]);
                raw.DataB[129] = 7;
                raw.DataB[1] = (ushort)(10 + n);
                plugin.RegDataReceived(raw);
            }
            plugin.StopRecord();
            var info = new IntervalInfo { Diapason = new DepthDiapason(100L, 300L) };
            plugin.WritingInterval(Path.Combine(dir, "rec"), info, null);

            // The writer joins its folder and name with a backslash: on Linux without IOMAP the
            // file lands beside the folder.
            string file = Directory.GetFiles(dir).Concat(Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(dir) + "*"))
                .Single(f => f.EndsWith("FILE_EXT") && f.Contains("100 - 300"));
            byte[] bytes = File.ReadAllBytes(file);
            File.Delete(file);

            Assert.Equal(1024 + 2 * 274, bytes.Length);
            Assert.Equal(2f, BitConverter.ToSingle(bytes, 707 - 24));                      // frame count in the header
            Assert.Equal(7f, BitConverter.ToSingle(bytes, 1024 + 12));                     // channel 129 of frame 1
            Assert.Equal(11, BitConverter.ToUInt16(bytes, 1024 + 274 + 18));               // first channel of frame 2
        }

        [Fact]
        public void KaMmnk50WritesThePlanshetCurveConstantsAndTheCounters()
        {
            var plt = new Planshet { PriborName = "Test" };
            var gk = new LineCurve { Name = "ГК" };
            gk.Constants.SetConstant("a", 1.5);
            gk.Constants.SetConstant("b", 2.5);
            plt.Curves.Add(gk);
            var plugin = (BasePlugin)PluginCreator.CreateRegPlugin("Brideno : Plugins.KA_MMNK_50 : 0", plt, new PriborConfig());
            string dir = Path.Combine(Path.GetTempPath(), "mmnk" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);

            plugin.StartRecord();
            var raw = new RegData(new ushort[0], new ushort[600]);
            raw.DataB[32] = 9;
            raw.Mark = new MMark { MMPresent = true };
            plugin.RegDataReceived(raw);
            plugin.StopRecord();
            plugin.WritingInterval(Path.Combine(dir, "rec"), new IntervalInfo { Diapason = new DepthDiapason(0L, 50L) }, null);

            string file = Directory.GetFiles(dir).Concat(Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(dir) + "*"))
                .Single(f => f.EndsWith(".IAD") && f.Contains("0 - 50"));
            byte[] bytes = File.ReadAllBytes(file);
            File.Delete(file);

            Assert.Equal(270 + 1164 + 4 + 4, bytes.Length);                  // header, one frame, time and depth counters
            Assert.Equal(0f, BitConverter.ToSingle(bytes, 148));                 // no "Т внутр" curve
            Assert.Equal(1.5f, BitConverter.ToSingle(bytes, 164));
            Assert.Equal(2.5f, BitConverter.ToSingle(bytes, 168));
            Assert.Equal(1, BitConverter.ToUInt16(bytes, 270 + 4));             // depth mark
            Assert.Equal(9, BitConverter.ToUInt16(bytes, 270 + 32));
        }

        [Fact]
        public void Tsm2120SwitchesTheTimeModeByItsChannelSet()
        {
            var plugin = Create("Brideno : Plugins.TSM_2_120 : 0");

            TSM_2_120.FullMode = true;
            plugin.StartRegistring();
            Assert.Equal(RegByTimeMode.Auto, Reg3Config.Instance.RegByTimeMode);

            TSM_2_120.FullMode = false;
            plugin.StartRegistring();
            Assert.Equal(RegByTimeMode.AutoOneFile, Reg3Config.Instance.RegByTimeMode);
        }

        [Fact]
        public void ZazTsh42RegistersByTimeOnlyInTimeMode()
        {
            var plugin = (ZAZ_TSH42)Create("Brideno : Plugins.ZAZ_TSH42 : 0");

            plugin.RecMode = ZasRecMode.Time;
            Assert.Equal(RegByTimeMode.AutoOneFile, Reg3Config.Instance.RegByTimeMode);
            Assert.True(Reg3Config.Instance.RegByTimeStretchToDepth);

            plugin.RecMode = ZasRecMode.Depth;
            Assert.Equal(RegByTimeMode.Manual, Reg3Config.Instance.RegByTimeMode);
        }

        [Fact]
        public void Mak9dOpensItsPluginFormWhichHidesInsteadOfClosing()
        {
            var plugin = (MAK9D)Create("Brideno : Plugins.MAK9D : 0");

            plugin.OLD_OnStart(null);
            var form = Assert.IsType<MAK9DForm>(plugin.OLD_MainForm);
            Assert.True(form.Visible);
            form.Close();

            Assert.False(form.IsDisposed);
            Assert.Equal(0, form.Opacity);
            form.Dispose();
        }
    }
}
