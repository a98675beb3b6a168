using System;
using System.IO;
using Brideno;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// POS-SVK as the program makes it (PluginCreator from a config string), fed one frame of
    /// 17-word packets.
    /// </summary>
    public class PosSvkTests
    {
        static PosSvkTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void PosSvkTakesTheCourseFromASyncedUserDataPacket()
        {
            var plugin = Made.Plugin("Brideno : Plugins.POS_SVK : 0");
            var raw = new RegData(new ushort[0], new ushort[32 + 17 * 200 + 1]) { HasNewData = true };
            // Packet 0 (words 33..49): long sync 0x9B with a service id, user-data code 119, course 0xFE.
            raw.DataB[33] = 0x9B80;
            raw.DataB[34] = 119;
            raw.DataB[35] = 0x00FE;
            // Packet 1: the same packet without a sync byte is not a packet.
            raw.DataB[50] = 0x1280;
            raw.DataB[51] = 119;
            raw.DataB[52] = 5;

            plugin.RegDataReceived(raw);
            var data = new RegistredData();
            plugin.ChannelsCalculated(data, raw);

            Assert.Equal(-2, data.Chanels["Курс"]);
        }
    }
}
