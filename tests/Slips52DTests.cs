using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;
using Brideno.Plugins.LPK76;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plug-ins made as the program makes them (PluginCreator from a config string) and fed as the
    /// registration loop feeds them: the Kaskad MKMBK lever panel and the LPK-76 pulse correction.
    /// </summary>
    public class Slips52DTests
    {
        static Slips52DTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void KaskadMkmbkReadsTheLeversApartFromTheErrorChannel()
        {
            var plugin = (KaskadOpenClose)Made.Plugin("Brideno : Plugins.KaskadMKMBKOpenClose : 0");
            var data = new RegistredData();
            data.Chanels["ОТКРЫТО"] = 8;
            data.Chanels["ОШ"] = 0;

            Assert.Equal(KaskadLevState.Open, plugin.GetLevState(data));
            Assert.False(plugin.ISErr(data));
        }

        [Fact]
        public void Lpk76FindsThePointAtFivePercentOfThePeakAndCorrectsTowardIt()
        {
            var plugin = (LPK76Plugin)Made.Plugin("Brideno : Plugins.LPK76Plugin : 0");
            var control = (LPK76Control)plugin.GetControl(null);
            control.CorrectionOn = true;
            control.CurrentP005 = 3;                      // window 10, step 2 (the panel's defaults)
            // Background pulse: rises to 1000 at 10, falls by 10 a sample; 5 % of the peak lies near 105.
            var bg = Enumerable.Range(0, 200).Select(i => i <= 10 ? 100f * i : Math.Max(0f, 1000f - 10f * (i - 10))).ToArray();
            var data = new RegistredData();
            data.FloatArray["BG"] = bg;
            var raw = new RegData(new ushort[0], new ushort[2048]) { HasNewData = true };
            raw.DataB[1] = 10;                            // the tool's current setting

            plugin.ChannelsCalculated(data, raw);

            Assert.Contains(AksTests.All(control), c => c is Label && c.Text == "a: a\nb: 2\nТпмт: 12\n");
        }
    }
}
