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

        // LISConverter's LIS → GDT → LIS: a step of 10 cm goes to GDT as 0.1 and back as 10, so
        // every frame comes back.
        [Fact]
        public void LisToGdtAndBackKeepsEveryFrame()
        {
            string dir = Path.GetDirectoryName(Made.TempFile("x")) + "/";
            var gk = new GDTWriter(dir + "GK.gdt", "GK") { DirectionUp = false };
            gk.Params.Format = 1;
            gk.Params.Step = 0.1;
            gk.SetStartDepth(10);
            gk.Start_Record();
            for (int i = 0; i <= 10; i++)
                gk.WriteData(i * 2.0);
            gk.WriteParamData();
            gk.Stop_Record();
            var converter = new LIS_GDT_Converter();
            converter.ConvertGDTToLIS(dir + "a.lis", new List<string> { dir + "GK.gdt" });

            var first = new LISReader(dir + "a.lis");
            first.Scan();
            Assert.Equal(11, first.FramesCount);
            string[] names = converter.ConvertLisToGDT(first, dir + "back/", new List<string> { "GK" });
            first.CloseFile();
            converter.ConvertGDTToLIS(dir + "b.lis", names.ToList());

            var again = new LISReader(dir + "b.lis");
            again.Scan();
            Assert.Equal(11, again.FramesCount);
            Assert.Equal(20f, LIS.LIS2IEEEfloat(again.GetData("GK").OrderBy(f => f.Depth).Last().Data, 0));
            again.CloseFile();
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
