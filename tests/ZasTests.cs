using System;
using System.IO;
using Brideno;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ZAS-TSH-OPV as the program makes it (PluginCreator from a config string), fed one frame.
    /// </summary>
    public class ZasTests
    {
        static ZasTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void ZasTshOpvKeepsTheToolsLevelsInItsBandScaledByTheShift()
        {
            var plugin = Made.Plugin("Brideno : Plugins.Zas_TSH_OPV : 0");
            var raw = new RegData(new ushort[0], new ushort[17066]) { HasNewData = true };
            raw.DataB[32] = 100;        // a wave with a flat spectrum
            raw.DataB[16038] = 2;       // band from bin 2
            raw.DataB[16039] = 4;       // to bin 4
            raw.DataB[16041] = 0xF1;    // shift 1 (low four bits): levels halved
            raw.DataB[16043] = 10;
            raw.DataB[16044] = 20;

            plugin.RegDataReceived(raw);

            Assert.Equal(30000, raw.DataB.Length);
            Assert.Equal(5, raw.DataB[16043 + 2]);
            Assert.Equal(10, raw.DataB[16043 + 3]);
            // Outside the band the flat spectrum is brought to the band's mean level.
            Assert.Equal(7, raw.DataB[16043 + 100]);
        }
    }
}
