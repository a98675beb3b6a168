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
    /// The Marka plug-in as the program makes it from a config string, run on device frames.
    /// </summary>
    public class MarkaTests
    {
        static MarkaTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void FrameEndsOnCounterWrapAndTakesTheChosenReferenceSpectra()
        {
            IRegPlugin plugin = PluginCreator.CreateRegPlugin("Brideno : Plugins.Marka : gks,ingks",
                new Planshet { PriborName = "Test" }, new PriborConfig());
            Marka.OporSpecs = new Dictionary<int, ushort[]> { { 30000, new ushort[] { 7, 8 } } };
            try
            {
                RegData first = new RegData(new ushort[0], new ushort[] { 1, 2, 0, 0 }) { Counter = 5 };
                plugin.RegDataReceived(first);
                RegData next = new RegData(new ushort[0], new ushort[] { 3, 4, 0, 0 }) { Counter = 2 };
                plugin.RegDataReceived(next);

                Assert.False(first.HasNewData);
                Assert.True(next.HasNewData);
                Assert.Equal(-1, next.Counter);
                Assert.Equal(40000, next.DataB.Length);
                Assert.Equal(3, next.DataB[0]);
                Assert.Equal(7, next.DataB[30000]);
                Assert.Equal(8, next.DataB[30001]);
                Assert.Equal(0, next.DataB[30002]);
            }
            finally
            {
                Marka.OporSpecs = new Dictionary<int, ushort[]>();
            }
        }
    }
}
