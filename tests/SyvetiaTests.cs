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
    /// SyvetiaCardPlugin as a planshet's config string makes it: each written interval carries the
    /// current task and step under the tag name the LAS export reads them back by.
    /// </summary>
    public class SyvetiaTests
    {
        static SyvetiaTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void WrittenIntervalCarriesTheCurrentTaskAndStep()
        {
            IRegPlugin plugin = PluginCreator.CreateRegPlugin("Brideno : Plugins.SyvetiaCardPlugin : 0",
                new Planshet { PriborName = "Test" }, new PriborConfig());
            SyvetiaCard.CurentInfo = new SyvetiaRecInfo { Task = "Test1", Step = "Wait" };
            var info = new IntervalInfo { Well = new WellInfo() };

            plugin.WritingInterval("x.interval", info, null);

            BinaryTag tag = info.Tag.Single(t => t.Name == "SyvetiaRecInfo");
            SyvetiaRecInfo read = Utils.LoadFromXml<SyvetiaRecInfo>(new MemoryStream(tag.Data));
            Assert.Equal("Test1", read.Task);
            Assert.Equal("Wait", read.Step);
        }
    }
}
