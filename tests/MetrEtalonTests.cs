using System;
using System.IO;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// MetrEtalon as a planshet's config string makes it: its side panel loads the reference check
    /// saved for the planshet's curve, and writing an interval puts the panel's values into the
    /// interval's well variables under the port's suffix.
    /// </summary>
    public class MetrEtalonTests
    {
        static MetrEtalonTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void SavedCheckReachesTheIntervalsWellVariables()
        {
            var plt = new Planshet { PriborName = "Test", Name = "MetrEtalonTest" };
            string dir = Path.Combine(RegPaths.RegistrationDataPath, plt.Name);
            Directory.CreateDirectory(dir);
            WellInfo well = WellInfo.CurrentWellInfo;
            File.WriteAllText(Path.Combine(dir, "GK_Etalon.xml"),
                10.0.ToString() + "↕" + 10.5.ToString() + "↕" + 0.5.ToString() + "↕" + new DateTime(2024, 5, 6, 7, 8, 9) + "↕True");
            try
            {
                IRegPlugin plugin = PluginCreator.CreateRegPlugin("Brideno : Plugins.MetrEtalon : curvename=GK; portnumber=1", plt, new PriborConfig());
                Assert.IsType<MetrEtalonControl>(plugin.GetSidePanelControl());

                WellInfo.CurrentWellInfo = new WellInfo();
                var info = new IntervalInfo { Well = new WellInfo(), Planshet = plt };
                plugin.WritingInterval("x.interval", info, null);

                VaribleCollection vars = info.Well.ReferInfo.CustomVaribles;
                Assert.Equal(10.0.ToString("0.00"), vars.Get("Metr.Etalon1").Data);
                Assert.Equal(10.5.ToString("0.00"), vars.Get("Metr.Value1").Data);
                Assert.Equal(0.5.ToString("0.00") + " мин", vars.Get("Metr.Time.User1").Data);
            }
            finally
            {
                WellInfo.CurrentWellInfo = well;
                Directory.Delete(dir, true);
            }
        }
    }
}
