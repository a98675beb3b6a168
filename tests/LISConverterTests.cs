using System.Collections.Generic;
using System.IO;
using Brideno;
using Xunit;

namespace Tests
{
    public class LISConverterTests
    {
        static string NewDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "lis" + Path.GetRandomFileName())).FullName + "/";

        // LISConverter's GDT → LIS → GDT: LIS_GDT_Converter writes through LISWriter and reads
        // back through LISReader, as Main_Form joins them.
        [Fact]
        public void GdtToLisAndBackKeepsCurveWaveAndDepths()
        {
            string dir = NewDir();
            var gk = new GDTWriter(dir + "GK.gdt", "GK") { DirectionUp = false };
            gk.Params.Format = 1;
            gk.Params.Step = 0.1;
            gk.SetStartDepth(100);
            gk.Start_Record();
            for (int i = 0; i <= 10; i++)
                gk.WriteData(i * 1.5 - 3);
            gk.WriteParamData();
            gk.Stop_Record();

            var wave = new GDTWriter(dir + "WFG1.gdt", "WFG1") { DirectionUp = false };
            wave.Params.Begin = 2;
            wave.Params.End = 9;
            wave.Params.Delta = 1;
            wave.SetStartDepth(100);
            wave.Start_Record();
            for (int i = 0; i <= 10; i++)
                wave.WriteData(new ushort[] { (ushort)i, 100, 200, 300, 400, 500, 600, (ushort)(1000 + i) });
            wave.WriteParamData();
            wave.Stop_Record();

            var converter = new LIS_GDT_Converter();
            converter.ConvertGDTToLIS(dir + "out.lis", new List<string> { dir + "GK.gdt", dir + "WFG1.gdt" });

            var reader = new LISReader(dir + "out.lis");
            reader.Scan();
            Assert.Equal(11, reader.FramesCount);
            Assert.Equal("CONS", reader.Block34Data[0].Name);
            string[] names = converter.ConvertLisToGDT(reader, dir + "back/", new List<string> { "GK", "WFG1" });

            var gkBack = new GDTReader(names[0]);
            Assert.Equal(100, gkBack.Params.Roof, 3);
            Assert.Equal(101, gkBack.Params.Foot, 3);
            Assert.Equal(0.1, gkBack.Params.Step, 3);
            gkBack.OpenArray();
            for (int i = 0; i <= 10; i++)
                Assert.Equal(i * 1.5 - 3, gkBack.GetData(100 + i * 0.1), 4);
            gkBack.CloseArray();

            var waveBack = new GDTReader(names[1]);
            Assert.Equal(3, waveBack.Params.Format);
            Assert.Equal(2m, waveBack.Params.Begin);
            Assert.Equal(1m, waveBack.Params.Delta);
            Assert.Equal(11, waveBack.DataCount);
            byte[] last = waveBack.GetData(10);
            Assert.Equal(10, last[0] | last[1] << 8);
            Assert.Equal(1010, last[14] | last[15] << 8);
        }

        // A one-byte GDT channel (format 2, what view code 66 converts to) goes to LIS as view
        // code 66 and comes back as format 2 with its bytes.
        [Fact]
        public void GdtFormat2ToLisAndBackKeepsItsBytes()
        {
            string dir = NewDir();
            var b = new GDTWriter(dir + "B.gdt", "B") { DirectionUp = false };
            b.Params.Format = 2;
            b.Params.Step = 0.1;
            b.SetStartDepth(100);
            b.Start_Record();
            for (int i = 0; i <= 10; i++)
                b.WriteData(new byte[] { (byte)(i * 20) }, 0, 1);
            b.WriteParamData();
            b.Stop_Record();

            var converter = new LIS_GDT_Converter();
            converter.ConvertGDTToLIS(dir + "out.lis", new List<string> { dir + "B.gdt" });
            var reader = new LISReader(dir + "out.lis");
            reader.Scan();
            Assert.Equal(66, reader.GetDatum("B").ViewCode);
            string[] names = converter.ConvertLisToGDT(reader, dir + "back/", new List<string> { "B" });

            var back = new GDTReader(names[0]);
            Assert.Equal(2, back.Params.Format);
            Assert.Equal(11, back.DataCount);
            Assert.Equal(new byte[] { 0, 20, 40, 60, 80, 100, 120, 140, 160, 180, 200 }, File.ReadAllBytes(names[0] + ".gpd"));
        }

        // A cut-off LIS file is refused with the LISException that LISConverter reports as
        // "Неверный формат файла".
        [Fact]
        public void CutLisFileIsRefused()
        {
            string dir = NewDir();
            var gk = new GDTWriter(dir + "GK.gdt", "GK");
            gk.Params.Format = 1;
            gk.SetStartDepth(10);
            gk.Start_Record();
            gk.WriteData(1.0);
            gk.WriteData(2.0);
            gk.WriteParamData();
            gk.Stop_Record();
            new LIS_GDT_Converter().ConvertGDTToLIS(dir + "a.lis", new List<string> { dir + "GK.gdt" });
            byte[] b = File.ReadAllBytes(dir + "a.lis");
            File.WriteAllBytes(dir + "cut.lis", new List<byte>(b).GetRange(0, b.Length - 20).ToArray());
            Assert.Throws<LISException>(() => new LISReader(dir + "cut.lis").Scan());
        }
    }
}
