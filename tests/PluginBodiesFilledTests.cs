using System;
using System.Collections.Generic;
using System.IO;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plug-in bodies that were empty in the given code and are now written from their siblings, run as the
    /// program makes the plug-ins (PluginCreator from a config string).
    /// </summary>
    public class PluginBodiesFilledTests
    {
        static PluginBodiesFilledTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
            RegPaths.CreateRegistrationPaths();
        }

        [Fact]
        public void Lannolix2StatusTagsTheIntervalWithTheZonesTheMtAnsweredWhileRecording()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.Lannolix2Status : 0");
            plugin.StartRegistring();
            try
            {
                RegData answered = new RegData(new ushort[0], new ushort[140]) { DepthCM = 12345, HasNewData = true };
                answered.DataB[0] = 0xD000;
                answered.DataB[1] = 0x0010;
                answered.DataB[2] = 0x0001;
                RegData noAnswer = new RegData(new ushort[0], new ushort[140]) { DepthCM = 12400, HasNewData = true };
                noAnswer.DataB[0] = 0xD100;

                plugin.RegDataReceived(answered);
                plugin.ChannelsCalculated(new RegistredData(), answered);   // not recording yet
                plugin.StartRecord();
                foreach (RegData rd in new[] { answered, noAnswer })
                {
                    plugin.RegDataReceived(rd);
                    plugin.ChannelsCalculated(new RegistredData(), rd);
                }
                plugin.StopRecord();
                var info = new IntervalInfo { Tag = new List<BinaryTag>() };
                plugin.WritingInterval("x", info, null);

                BinaryTag tag = Assert.Single(info.Tag);
                Assert.Equal(Lannolix2Status.ZonesTagName, tag.Name);
                Assert.Equal(16, tag.Data.Length);
                Assert.Equal(0x10010, BitConverter.ToInt32(tag.Data, 0));
                Assert.Equal(12345, BitConverter.ToInt32(tag.Data, 4));
            }
            finally
            {
                plugin.RegistratorDisconnected();
            }
        }
    }
}
