using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Slips seen by use (issues 23 and 24): channel masks, exports with a missing record, the LIS
    /// step, calibration from a helper formula, plug-ins, and the interval viewer's question on Mono.
    /// </summary>
    public class SlipsCoreTests
    {
        static SlipsCoreTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        // Kaskad4SKPOpenClose_RADG reads the base type's channel ОТКРЫТО with its own coding.
        [Fact]
        public void RadgOpenCloseReadsTheOpenChannel()
        {
            var plugin = (Kaskad4SKPOpenClose_RADG)Made.Plugin("Brideno : Plugins.Kaskad4SKPOpenClose_RADG : 0");
            var data = new RegistredData();
            data.Chanels["ОТКРЫТО"] = 1;
            Assert.Equal(KaskadLevState.Close, plugin.GetLevState(data));
            data.Chanels["ОТКРЫТО"] = 2;
            Assert.Equal(KaskadLevState.Open, plugin.GetLevState(data));
        }

        // Mgks writes its header at Stop record: the well under "Скважина", the area under
        // "Месторождение".
        [Fact]
        public void MgksHeaderNamesTheWellAndTheArea()
        {
            var plugin = (BasePlugin)Made.Plugin("Brideno : Plugins.Mgks : 0");
            var well = WellInfo.CurrentWellInfo;
            string dir = RegPaths.RecordedDataPath + "/mgks";
            try
            {
                WellInfo.CurrentWellInfo = new WellInfo { Well = "W123", Fld = "FIELDX" };
                var before = DateTime.Now.AddSeconds(-1);
                plugin.StartRecord();
                plugin.StopRecord();
                var written = new DirectoryInfo(dir).GetFiles("*.mgks").Where(f => f.LastWriteTime >= before).OrderBy(f => f.LastWriteTime).Last();
                string header = Encoding.GetEncoding(866).GetString(File.ReadAllBytes(written.FullName));
                Assert.Contains("Скважина:W123#", header);
                Assert.Contains("Месторождение:FIELDX#", header);
            }
            finally
            {
                WellInfo.CurrentWellInfo = well;
            }
        }
    }
}
