using System;
using System.IO;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>Plug-ins and readers of Brideno.Plugins fed as the recorder and the tool feed them.</summary>
    public class Slips52CTests
    {
        static Slips52CTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
            RegPaths.CreateRegistrationPaths();
        }

        // A device file of the chosen number gives its pressure, Tin, Tout and voltage, each to a channel of its own.
        [Fact]
        public void AcmMonitorKeepsEachValueOfTheDeviceFile()
        {
            string dir = Path.GetDirectoryName(Made.TempFile("x"));
            File.WriteAllText(Path.Combine(dir, "77.json"), "{\"Pressure\":1,\"Tin\":2,\"Tout\":3,\"Voltage\":4}");
            var data = new RegistredData();
            Run.UI(() =>
            {
                var plugin = (BasePlugin)Made.Plugin("Brideno : Plugins.ACM_Monitor : 0");
                var control = (ACMMonitorControl)plugin.GetSidePanelControl();
                Registration3SlipsTests.Field<Label>(control, "lblSelected").Text = dir;
                var row = Registration3SlipsTests.Field<ComboBox>(control, "ComboRow1");
                row.Items.Add("77");
                row.SelectedItem = "77";
                plugin.ChannelsCalculated(data, null);
            });
            Assert.Equal(1, data.Chanels["SensorValue_1"]);
            Assert.Equal(2, data.Chanels["Tin_1"]);
            Assert.Equal(3, data.Chanels["Tout_1"]);
            Assert.Equal(4, data.Chanels["Chanel1"]);
        }

        // A frame of exactly the 32 header values and 7000 samples is taken: its samples are saved
        // at the start flag and put into the next frame.
        [Fact]
        public void Asgt48TakesAFrameOfHeaderAndSevenThousandSamples()
        {
            var plugin = (BasePlugin)Made.Plugin("Brideno : Plugins.ASGT_48 : 0");
            plugin.RegistratorConnected();
            var first = new ushort[7032];
            first[20] = 1;
            first[32] = 5;
            plugin.RegDataReceived(new RegData(new ushort[0], first));
            var next = new ushort[7032];
            plugin.RegDataReceived(new RegData(new ushort[0], next));
            Assert.Equal(5, next[32]);
        }

        // The TP block's t0 and circulation get constants of their own, and opv1 stays OPV1.
        [Fact]
        public void Drameno38TpStoresT0AndCirculationUnderTheirOwnNames()
        {
            var reader = new Drameno38_TP { Num = "5" };
            var buf = new byte[reader.StartOffset + 78];
            BitConverter.GetBytes(1.5f).CopyTo(buf, reader.StartOffset + 42);
            BitConverter.GetBytes(2.5f).CopyTo(buf, reader.StartOffset + 46);
            BitConverter.GetBytes(3.5f).CopyTo(buf, reader.StartOffset + 50);
            reader.DataMetr = buf;
            var col = new ConstantsCollection();
            reader.SetConsts(col);
            var heat = col.GetCurveConstants("5", "HEAT SOURCE EFFICENCY").Collection;
            Assert.Equal(new[] { "T0", "CIR", "OPV1" }, heat.ConvertAll(c => c.Name).ToArray());
            Assert.Equal(new[] { 1.5, 2.5, 3.5 }, heat.ConvertAll(c => c.Value).ToArray());
        }
    }
}
