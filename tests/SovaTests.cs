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
    /// SovaAsm_TR as a planshet's config string makes it: while its .rd recording is open, every
    /// new transmit frame is written to the file, other frames are not.
    /// </summary>
    public class SovaTests
    {
        static SovaTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void SovaTrRecordsOnlyNewTransmitFrames()
        {
            var plugin = (SovaAsm_TR)PluginCreator.CreateRegPlugin("Brideno : Plugins.SovaAsm_TR : 0",
                new Planshet { PriborName = "Test" }, new PriborConfig());
            var before = Directory.Exists(SovaAsm_TR.RdRecPath) ? Directory.GetFiles(SovaAsm_TR.RdRecPath) : new string[0];

            plugin.StartRecRD();
            RegData transmit = new RegData(new ushort[0], new ushort[30]) { HasNewData = true };
            transmit.DataB[29] = 0x0300;
            transmit.DataB[5] = 42;
            RegData other = new RegData(new ushort[0], new ushort[30]) { HasNewData = true };
            other.DataB[29] = 0x0200;
            RegData repeated = new RegData(new ushort[0], new ushort[30]);
            repeated.DataB[29] = 0x0300;
            plugin.RegDataReceived(transmit);
            plugin.RegDataReceived(other);
            plugin.RegDataReceived(repeated);
            plugin.StopRecRD();

            string file = Directory.GetFiles(SovaAsm_TR.RdRecPath).Except(before).Single();
            using (var stream = File.OpenRead(file))
            {
                RegData read = RegData.Deserialize(stream);
                Assert.Equal(42, read.DataB[5]);
                Assert.Equal(stream.Length, stream.Position);
            }
            File.Delete(file);
        }
    }
}
