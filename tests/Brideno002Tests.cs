using System;
using System.IO;
using System.Linq;
using System.Text;
using Brideno;
using Xunit;

namespace Tests
{
    /// <summary>The core's file-format jobs: GDT curve files and LAS logs.</summary>
    public class Brideno002Tests
    {
        static string TempDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "b2" + Path.GetRandomFileName())).FullName;

        [Fact]
        public void GdtCurveWrittenByDepthReadsBackAtEveryDepth()
        {
            var file = Path.Combine(TempDir(), "GR");
            var w = new GDTWriter(file, "GR");
            w.Params.Format = GDTWriter.FileFormat.S3FMT;
            w.Params.Measure = "API";
            w.Params.Step = 0.1;
            w.SetStartDepth(1000);
            w.Start_Record();
            for (int i = 0; i < 10; i++)
                w.WriteData(10.0 + i);
            w.Stop_Record();
            w.WriteParamData();

            var r = new GDTReader(file);
            Assert.Equal("GR", r.Params.Caption);
            Assert.Equal("API", r.Params.Measure);
            Assert.Equal(1000, r.Params.Roof, 3);
            Assert.Equal(1000.9, r.Params.Foot, 3);
            Assert.Equal(10, r.DataCount);
            r.OpenArray();
            try
            {
                for (int i = 0; i < 10; i++)
                    Assert.Equal(10f + i, r.GetData(1000 + i * 0.1));
                Assert.Throws<System.Exception>(() => r.GetData(1001.5));
            }
            finally
            {
                r.CloseArray();
            }
        }

        static LASReader Log(bool up)
        {
            var las = new LASReader { StartDepth = 100, EndDepth = 100.2, Step = 0.1 };
            las.AddStandardInfo();
            las.LasParams.CurvesInfo.Add(new LasInfo("GR", "API", "", "Gamma"));
            las.DecimalPieces["GR"] = 2;
            las.DataArray.Add(new[] { 100f, 12.345f });
            las.DataArray.Add(new[] { 100.1f, float.NaN });
            las.DataArray.Add(new[] { 100.2f, 23.456f });
            las.DirectionUp = up;
            return las;
        }

        [Fact]
        public void LasLogFromCurvesWritesHeaderAndRowsAndLoadsBack()
        {
            var file = Path.Combine(TempDir(), "log.las");
            Log(false).WriteLAS(file);

            var text = File.ReadAllText(file);
            Assert.Contains("~Well information", text);
            Assert.Contains("~Curve information", text);
            Assert.Contains("~A", text);

            var back = new LASReader();
            back.Load(file);
            Assert.Equal(new[] { "DEPT", "GR" }, back.LasParams.CurvesInfo.Select(c => c.MNEM).ToArray());
            Assert.Equal("API", back.LasParams.CurvesInfo[1].UNITS);
            Assert.Equal(100, back.StartDepth, 3);
            Assert.Equal(100.2, back.EndDepth, 3);
            Assert.Equal(3, back.DataArray.Count);
            Assert.Equal(12.35f, back.DataArray[0][1], 3);
            Assert.Equal((float)back.Null, back.DataArray[1][1]);
            Assert.Equal(23.46f, back.DataArray[2][1], 3);
        }

        [Fact]
        public void LasLogRecordedUpwardIsWrittenBottomUp()
        {
            var file = Path.Combine(TempDir(), "up.las");
            Log(true).WriteLAS(file);
            var back = new LASReader();
            back.Load(file);
            Assert.Equal(new[] { 100.2f, 100.1f, 100f }, back.DataArray.Select(r => r[0]).ToArray());
        }

        /// <summary>A calibration file with one frame: serial 123 of 5 March 2024, constant K_GK 1.5, table SRC 10/20 against PHIS1..2 0/100.</summary>
        static void WriteCls(string file)
        {
            var enc = Encoding.GetEncoding(866);
            using (var f = File.Create(file))
            {
                foreach (var line in new[] { "Tool: Code=GK Name=Gamma", "/METADATA", "SEQUENCE..7902=0:Sequence", "SM_LOT_SN..7902=0:Serial",
                    "DM_DATE_DDMMYY..6508=:Date", "K_GK..6804=0:K", "SRC..6804=0:Source 1", "SRC..6804=0:Source 2",
                    "PHIS1..6804=0:Value 1", "PHIS2..6804=0:Value 2", "/ENDMETADATA" })
                {
                    var b = enc.GetBytes(line + "\r\n");
                    f.Write(b, 0, b.Length);
                }
                var w = new BinaryWriter(f);
                w.Write((short)123);
                w.Write((short)123);
                w.Write(enc.GetBytes("05-03-24"));
                foreach (var v in new[] { 1.5f, 10f, 20f, 0f, 100f })
                    w.Write(v);
            }
        }

        [Fact]
        public void ClsCalibrationBecomesModuleConstants()
        {
            RegPaths.ExecutablePath = Path.Combine(TempDir(), "Registration3.exe");
            Directory.CreateDirectory(CLStoCONSTConverter.ProfilesPath);
            File.WriteAllLines(Path.Combine(CLStoCONSTConverter.ProfilesPath, "GK.txt"), new[]
            {
                "GKMOD",
                "MODE=CONST; CLS_CONST=K_GK; CURVE=GR; REG_CONST=k;",
                "MODE=TABLE; CLS_CONST=SRC; CURVE=NGR; PHIS_CONST=PHIS; TABLE_SIZE=2;",
            });
            WriteCls(Path.Combine(RegPaths.ConstPath, "GK.cls"));

            CLStoCONSTConverter.Convert();

            var col = Brideno.Registration.ConstantsCollection.FromFile(RegPaths.ConstPath + "GKMOD.constants");
            Assert.Equal(1.5, col.GetCurveConstants("123", "GR").GetConstant("k").Value);
            var table = col.GetCurveConstants("123", "NGR").Calibration.CalibrationInfo;
            Assert.Equal(new[] { 10d, 20d }, table.Select(e => e.SourseValue));
            Assert.Equal(new[] { 0d, 100d }, table.Select(e => e.PhisValue));
        }

        /// <summary>A section with a wrong row count, or rows before the first header, drops only itself: the next full section still becomes a mask.</summary>
        [Fact]
        public void QualityMaskSectionWithWrongRowCountLeavesTheNextMask()
        {
            var file = Path.Combine(TempDir(), "masks.txt");
            var lines = new System.Collections.Generic.List<string> { "byte0=0001" };
            foreach (var name in new[] { "Full1", "Short", "Full2" })
            {
                lines.Add("[" + name + "]");
                for (int i = 0; i < (name == "Short" ? 15 : 16); i++)
                    lines.Add("byte" + i + "=0003");
            }
            File.WriteAllLines(file, lines);

            var masks = Brideno.Registration.QualityMask.ReadMasks(file);
            Assert.Equal(new[] { "Full1", "Full2" }, masks.Select(m => m.Name));
            Assert.Equal(256, masks[1].Array.Length);
            Assert.Equal(new[] { 1, 1, 0 }, masks[1].Array.Take(3));
        }

        /// <summary>An adapter saved by HorizAdapter.Save is listed again by HorizAdapters.GetAdapters.</summary>
        [Fact]
        public void HorizAdapterSavedIsListedAgain()
        {
            string bak = RegPaths.ExecutablePath;
            RegPaths.ExecutablePath = Path.Combine(TempDir(), "Registration3.exe");
            try
            {
                Directory.CreateDirectory(Brideno.Registrators.Horiz.HorizAdapters.Path);
                new Brideno.Registrators.Horiz.HorizAdapter { Name = "A1", LengthM = 1.5m }.Save();

                var a = Assert.Single(Brideno.Registrators.Horiz.HorizAdapters.GetAdapters());
                Assert.Equal("A1", a.Name);
                Assert.Equal(1.5m, a.LengthM);
            }
            finally
            {
                RegPaths.ExecutablePath = bak;
            }
        }
    }
}
