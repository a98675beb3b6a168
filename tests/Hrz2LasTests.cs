using System;
using System.IO;
using System.Linq;
using System.Text;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators.Horiz;
using Xunit;

namespace Tests
{
    public class Hrz2LasTests
    {
        [Fact]
        public void Hrz2LasWritesTheChannelValuesOfAnHrzFileToLas()
        {
            // The program in a folder of its own, with its settings and the Horiz planshet it looks the tool up in.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "h2l" + Path.GetRandomFileName())).FullName;
            foreach (var f in new[] { "Hrz2Las.exe", "Reg3Config.xml" })
                File.Copy(Path.Combine(Run.Bin, f), Path.Combine(dir, f));
            Directory.CreateDirectory(Path.Combine(dir, "plansh", "Horiz"));
            var s = new HorizDeviceSettings { Name = "HZ-1", DeviceTypeCode = 77 };
            s.Channels.Collection.Add(new TwoBytes8BitUnSig { Name = "GK" });
            var plt = new Planshet { Name = "HZ-1", PriborName = "HZ-1", HorizDeviceSettings = s };
            plt.Channels.Add(new ChanelInfo("GK", "kb1") { Mask = "FFFF" });
            plt.Curves.Add(new LineCurve { Name = "GK", Expression = "GK", SaveCurveToLas = true });
            plt.Save(Path.Combine(dir, "plansh", "Horiz", "HZ-1.pl"));

            // A 1024-byte header, then 64-byte blocks: 17 bytes of block header, the frame (one
            // two-byte channel), zeros to the end.
            var start = new DateTime(2024, 1, 1, 10, 0, 0);
            var h = new HrzHeader { PribName = "HZ-1", PribType = 77, PribSN1 = 5, BlockSize = 64, RegFreq = 100,
                SyncDateTime = start, RTC_time_started = start, RTC_time_stopped = start.AddSeconds(3) };
            string hrz = Path.Combine(dir, "data.hrz");
            using (var w = new BinaryWriter(File.Create(hrz)))
            {
                h.Write(w);
                for (int i = 0; i < 30; i++)
                {
                    var block = new byte[64];
                    BitConverter.GetBytes((ushort)(1000 + i)).CopyTo(block, 17);
                    w.Write(block);
                }
            }
            File.WriteAllText(Path.Combine(dir, "params.txt"), "\"" + hrz + "\"");

            Environment.SetEnvironmentVariable("MONO_PATH", Run.Bin);
            string output;
            try { output = Run.Mono(Path.Combine(dir, "Hrz2Las.exe"), dir, "", Path.Combine(dir, "params.txt")); }
            finally { Environment.SetEnvironmentVariable("MONO_PATH", null); }

            string[] report = File.ReadAllLines(Path.Combine(dir, "report.txt"), Encoding.GetEncoding(1251));
            Assert.True(report[0] == "OK", output);
            string[] las = File.ReadAllLines(report[1], Encoding.GetEncoding(1251));
            // One LAS row a block at 10 cm a block, GK the block's word; the last block's step is
            // still open when the file ends, so it is not written.
            var rows = las.SkipWhile(l => !l.StartsWith("~A")).Skip(1)
                .Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToList();
            Assert.Equal(29, rows.Count);
            for (int i = 0; i < rows.Count; i++)
            {
                Assert.Equal(i / 10.0, double.Parse(rows[i][0], System.Globalization.CultureInfo.InvariantCulture), 3);
                Assert.Equal(1000 + i, double.Parse(rows[i].Last(), System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}
