using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plug-in panel code that was kept out and now runs: the MarkaGS panel's scale box and the
    /// Marka panel's status and window values, through the plug-ins PluginCreator makes.
    /// </summary>
    public class FencedPluginCodeTests
    {
        static FencedPluginCodeTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void MarkaGsPanelScaleBoxSetsTheCalibrationViewScale()
        {
            var panel = (MarkaGSControl)Made.Plugin("Brideno : Plugins.MarkaGS : 0").GetControl(null);
            panel.Controls.OfType<NumericUpDown>().Single().Value = 1200;
            Assert.Equal(1200, panel.specClbControl1.dy);
        }

        [Fact]
        public void MarkaPanelTakesTheStatusAndWindowSumsOfAFrame()
        {
            var plt = new Planshet { PriborName = "Test" };
            plt.Curves.Add(new Brideno.Registration.Spectr { Name = "S1", Mnemonic = "S 1" });
            var plugin = PluginCreator.CreateRegPlugin("Brideno : Plugins.Marka : gks", plt, new PriborConfig());
            Assert.IsType<MarkaPluginControl>(plugin.GetControl(null));
            var data = new RegistredData();
            data.FloatArray["_gks"] = new float[] { 1, 2 };
            data.FloatArray["S1"] = Enumerable.Repeat(2f, 100).ToArray();

            plugin.ChannelsCalculated(data, new RegData(new ushort[0], new ushort[0]));

            // The default window is 1..100.
            Assert.Equal(200, data.Chanels["win_s1"]);
        }
    }
}
