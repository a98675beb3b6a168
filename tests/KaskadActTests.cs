using System;
using System.IO;
using Brideno;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    public class KaskadActTests
    {
        static KaskadActTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void KaskadActCentresTheWavesAndPassesTheCoolerWords()
        {
            Planshet plt = new Planshet { PriborName = "Test" };
            plt.Curves.Add(new Acoustic { Name = "CAL", Mnemonic = "CAL", WaveStartChannel = 11, WaveLengthChannel = 200 });
            IRegPlugin plugin = PluginCreator.CreateRegPlugin("Brideno : Plugins.Kaskad_ACT : 0", plt, new PriborConfig());
            RegData raw = new RegData(new ushort[0], new ushort[9727]);
            raw.DataB[10] = 2148;
            raw.DataB[10 + 108] = 3000;
            for (int i = 0; i < 5; i++)
                raw.DataB[8754 + i] = (ushort)(i + 1);
            RegistredData data = new RegistredData();

            plugin.RegDataReceived(raw);
            plugin.ChannelsCalculated(data, raw);

            Assert.Equal(100, raw.DataB[10]);
            Assert.Equal(0, raw.DataB[10 + 108]);
            Assert.Equal(1, data.Chanels["TecParam1"]);
            Assert.Equal(5, data.Chanels["TecParamState"]);
        }
    }
}
