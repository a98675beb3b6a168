using System;
using System.IO;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SAS90MT made as the program makes it (its flash restorer hands every replayed record to one
    /// as well): a frame's 3-byte points become distance and amplitude blocks, raw and shifted.
    /// </summary>
    public class Sas90Tests
    {
        static Sas90Tests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void Sas90MTUnpacksThreeBytePointsIntoRawAndShiftedBlocks()
        {
            var plt = new Planshet { PriborName = "Test" };
            var plugin = (SAS90MT)PluginCreator.CreateRegPlugin("Brideno : Plugins.SAS90MT : noform=1", plt, new PriborConfig());
            plugin.Shift = 1;

            // Points from word 48 as bytes: distance low, distance high, amplitude. Point 0 is
            // 0x0102 = 258 with amplitude 7; point 1 has the missing distance 0xFFFF, amplitude 9.
            var b = new ushort[48 + 780];
            b[47] = 520;
            b[48] = 0x0102;
            b[49] = 0xFF07;
            b[50] = 0x09FF;
            var raw = new RegData(new ushort[0], b) { HasNewData = true };
            plugin.RegDataReceived(raw);

            Assert.Equal(48 + 4 * 520, raw.DataB.Length);
            Assert.Equal(520, raw.DataB[47]);
            Assert.Equal(258, raw.DataB[48]);
            Assert.Equal(1200, raw.DataB[49]);
            Assert.Equal(7, raw.DataB[48 + 520]);
            Assert.Equal(9, raw.DataB[48 + 521]);
            // Shifted by one point: point 1 now holds point 0, point 0 wraps round to point 519.
            Assert.Equal(258, raw.DataB[48 + 2 * 520 + 1]);
            Assert.Equal(0, raw.DataB[48 + 2 * 520]);
            Assert.Equal(7, raw.DataB[48 + 3 * 520 + 1]);
        }
    }
}
