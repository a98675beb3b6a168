using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plug-ins A–K as the program makes them: PluginCreator creates the class a config string
    /// names from Brideno.Plugins.dll, and the registration loop hands it data frames.
    /// </summary>
    public class PluginsATests
    {
        static PluginsATests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void Amk2000SkuPutsEachAcousticFrameIntoItsSlot()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.AMK2000SKU : 0");
            RegData raw = new RegData(new ushort[0], new ushort[1600]);
            raw.DataB[5] = 77;
            raw.DataB[88] = 3;       // frame 3; its 12-bit samples start in the high byte of word 88
            raw.DataB[89] = 0x0201;  // bytes 0x01, 0x02: samples 0x100 and 0x002

            plugin.RegDataReceived(raw);

            Assert.Equal(20100, raw.DataB.Length);
            Assert.Equal(77, raw.DataB[5]);
            Assert.Equal(3, raw.DataB[88]);
            Assert.Equal((2048 - 0x100) * 4, raw.DataB[6099]);
            Assert.Equal((2048 - 2) * 4, raw.DataB[6100]);
            Assert.Equal(2048 * 4, raw.DataB[6101]);
            Assert.Equal(0, raw.DataB[8099]);
        }

        [Fact]
        public void CspCoSumsTheSpectrumChannels()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.CSP_CO : 0");
            RegData raw = new RegData(new ushort[0], new ushort[5395]);
            raw.DataB[160] = 5;
            raw.DataB[3241] = 7;
            raw.DataB[1183] = 9;

            plugin.RegDataReceived(raw);

            Assert.Equal(12, raw.DataB[3241]);
            Assert.Equal(9, raw.DataB[4264]);
        }

        [Fact]
        public void DramenoDriverThresholdsComeFromStableFrames()
        {
            var calc = new DrvParamsCalc();
            var frames = new List<ushort[]>();
            for (int f = 0; f < calc.HistorySize; f++)
            {
                var d = new ushort[48];
                d[12] = 1;                                        // dibit mode
                for (int i = 0; i < 4; i++) { d[33 + i] = 130; d[38 + i] = 100; d[44 + i] = 128; }
                frames.Add(d);
            }

            Assert.Equal(new[] { 105, 115, 125, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, calc.Calc(frames));

            frames[1][40] = 160;                                  // one unstable centre word
            Assert.Null(calc.Calc(frames));
        }
            [Fact]
        public void Avak11UnpacksTheInterleavedWavePair()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.AVAK11 : shift=100");
            RegData raw = new RegData(new ushort[0], new ushort[0x440]);
            raw.DataB[7] = 42;
            raw.DataB[32] = 15;                  // block header: block present
            raw.DataB[33] = 0x2000 + 5;          // sample 0 of wave 0
            raw.DataB[34] = 0x2000 + 6;          // sample 0 of wave 1
            raw.DataB[35] = 0x2000 + 7;          // sample 1 of wave 0

            plugin.RegDataReceived(raw);

            Assert.Equal(100 + 15 * 1000, raw.DataB.Length);
            Assert.Equal(42, raw.DataB[7]);
            Assert.Equal(5, raw.DataB[99]);
            Assert.Equal(7, raw.DataB[100]);
            Assert.Equal(6, raw.DataB[1099]);
        }

        [Fact]
        public void AvakBitsDropsEverySeventeenthBit()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.AvakBits : 1");
            var bits = new List<int>();
            foreach (int word in new[] { 0xABCD, 0x1234 })
            {
                for (int j = 15; j >= 0; j--) bits.Add((word >> j) & 1);
                bits.Add(1);                                      // the bit the tool inserts
            }
            var data = new ushort[32 + 3];
            data[0] = 9;
            for (int b = 0; b < bits.Count; b++)
                data[32 + b / 16] |= (ushort)(bits[b] << (15 - b % 16));
            RegData raw = new RegData(new ushort[0], data);

            plugin.RegDataReceived(raw);

            Assert.Equal(34, raw.DataB.Length);
            Assert.Equal(9, raw.DataB[0]);
            Assert.Equal(0xABCD, raw.DataB[32]);
            Assert.Equal(0x1234, raw.DataB[33]);
        }
            [Fact]
        public void Inm42TurnsTheAxesIntoAngles()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.INM42 : 0");
            var words = new ushort[14];
            byte[] one = BitConverter.GetBytes(1f);            // az = 1 g, ax = ay = 0
            words[6] = BitConverter.ToUInt16(one, 0);
            words[7] = BitConverter.ToUInt16(one, 2);
            RegData raw = new RegData(new ushort[0], words) { HasNewData = true };
            var data = new RegistredData();

            plugin.ChannelsCalculated(data, raw);

            Assert.Equal(1, data.Chanels["accZ"], 3);
            Assert.Equal(90, data.Chanels["Pitch"], 2);
            Assert.Equal(90, data.Chanels["Roll"], 2);
            Assert.Equal(17670 / 52.56 + 20, data.Chanels["Temperature"], 2);
        }
            [Fact]
        public void Kaskad60_4AkRegroupsTheSamplesBySensor()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.Kaskad60_4AK : RecordStep=5;RecordWidth=2;RecordRate=4");
            var words = new ushort[13];
            words[4] = 2 * 4 * 2 + 4;                             // block length header
            for (int i = 0; i < 8; i++)
                words[5 + i] = (ushort)(0x2000 + i + 1);
            RegData raw = new RegData(new ushort[0], words);

            plugin.RegDataReceived(raw);

            Assert.Equal(new ushort[] { 1, 3, 2, 4, 5, 7, 6, 8 }, raw.DataB.Skip(5).ToArray());
        }
            [Fact]
        public void CobraDatInklWritesTheInclinationTableByStep()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.Cobra_DAT_INKL : stepm=0.5");
            plugin.StartRecord();
            foreach (var (depth, az, zen) in new[] { (1100L, 40.0, 2.5), (1000L, 30.0, 1.5), (1050L, 35.0, 2.0) })
            {
                var rec = new OneStepRecord(depth);
                rec.CurvesData["Азимут"] = az;
                rec.CurvesData["Зенит"] = zen;
                plugin.CurvesCalculated(rec);
            }

            plugin.StopRecord();

            string well = WellInfo.CurrentWellInfo.Well.NormalizeFileName();
            if (string.IsNullOrWhiteSpace(well)) well = "NoName";
            string dat = Path.Combine(RegPaths.RecordedDataPath, "Cobra_DAT", well, well + " inklo", "INKLD.dat");
            string[] lines = File.ReadAllLines(dat, System.Text.Encoding.GetEncoding(866));
            Assert.Equal(new[] { " 10.0    30   1.5", "  0.5    35   2.0", "  0.5    40   2.5", "    0     0     0" }, lines.Skip(1).ToArray());
            Assert.True(File.Exists(Path.ChangeExtension(dat, ".sfp")));
        }
            [Fact]
        public void Igo90IpSplitsTheInterleavedChannels()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.Igo90IP : 0");
            RegData raw = new RegData(new ushort[0], new ushort[512]);
            raw.DataB[3 + 10 * 5 + 2] = 77;                      // channel 2, sample 10
            raw.DataB[3 + 53 * 5 + 4] = 88;                      // channel 4, last sample

            plugin.RegDataReceived(raw);

            Assert.Equal(1500, raw.DataB.Length);
            Assert.Equal(77, raw.DataB[1000 + 200 + 10 - 1]);
            Assert.Equal(88, raw.DataB[1000 + 400 + 53 - 1]);
            Assert.Equal(77, raw.DataB[55]);
        }
            [Fact]
        public void CaltevexAkshLaysOutItsWavesAndKeepsTheLineCurves()
        {
            var plt = new Planshet { PriborName = "Test" };
            plt.Curves.Add(new LineCurve { Name = "GK", Road = 1 });
            plt.Save(Path.Combine(Path.GetTempPath(), "CaltevexTest.plt"));

            var plugin = (BasePlugin)PluginCreator.CreateRegPlugin("Brideno : Plugins.Caltevex_AKSH : 0", plt, new PriborConfig());

            var waves = plugin.Planshet.Curves.OfType<Acoustic>().ToList();
            var mode = new Caltevex_AKSH_Mode();
            Assert.Equal(mode.Names, waves.Select(w => w.Name).ToArray());
            Assert.Equal(34 + mode.Size, waves[1].WaveStartChannel);
            Assert.Equal(mode.Names.Length + 1, plugin.Planshet.Curves.OfType<LineCurve>().Single(c => c.Name == "GK").Road);
        }
            [Fact]
        public void AkshNwGivesEachReceiverItsOwnWaveChannels()
        {
            var plt = new Planshet { PriborName = "Test" };
            plt.Save(Path.Combine(Path.GetTempPath(), "AkshNwTest.plt"));

            var plugin = (BasePlugin)PluginCreator.CreateRegPlugin("Brideno : Plugins.AKSH_NW : 0", plt, new PriborConfig());

            var waves = plugin.Planshet.Curves.OfType<Acoustic>().ToList();
            Assert.Equal(new AKSH_NW_Settings().WavesCount, waves.Count);
            Assert.Equal(new[] { 1001, 4001, 7001, 10001 }, waves.Select(w => w.WaveStartChannel).ToArray());
            Assert.Equal(waves.Count + 1, plugin.Planshet.Roads.Count);
        }
            [Fact]
        public void FlashZonesRecorderTagsTheIntervalWithItsZones()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.FlashZonesRecorder : Glub");
            var data = new RegistredData();
            data.Chanels["glub"] = 1234;
            data.Chanels["k_z"] = 0.127;
            plugin.ChannelsCalculated(data, new RegData(new ushort[0], new ushort[0]));   // not recording yet
            plugin.StartRecord();
            plugin.ChannelsCalculated(data, new RegData(new ushort[0], new ushort[0]));
            var info = new IntervalInfo { Tag = new List<BinaryTag>() };

            plugin.WritingInterval("x", info, null);

            var tag = Assert.Single(info.Tag);
            Assert.Equal("MT_ZONES", tag.Name);
            Assert.Equal(16, tag.Data.Length);
            Assert.Equal(13, BitConverter.ToInt32(tag.Data, 0));
            Assert.Equal(1234, BitConverter.ToInt32(tag.Data, 4));
        }
            [Fact]
        public void Akc8CmUnpacksItsSixBitChannels()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.AKC8CM : 0");
            RegData raw = new RegData(new ushort[0], new ushort[1100]);
            raw.DataB[90] = 0x0420;                               // channel 1: samples 1, 2
            raw.DataB[209] = 0xFC00;                              // channel 2: sample 63

            plugin.RegDataReceived(raw);

            Assert.Equal(6000, raw.DataB.Length);
            Assert.Equal(1, raw.DataB[3000]);
            Assert.Equal(2, raw.DataB[3001]);
            Assert.Equal(0, raw.DataB[3002]);
            Assert.Equal(63, raw.DataB[3300]);
        }
            [Fact]
        public void Ign42SumsItsSpectrumWindow()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.IGN42 : 0");
            var words = new ushort[65];
            for (int i = 1; i < words.Length; i++)
                words[i] = 0x0201;                                // every channel byte pair: 1, 2
            plugin.RegDataReceived(new RegData(new ushort[0], words) { HasNewData = true });
            var data = new RegistredData();

            plugin.ChannelsCalculated(data, new RegData(new ushort[0], words));

            Assert.Equal(24 * 2 + 23 * 1, data.Chanels["sum2000"]);   // channels 7..53
            Assert.Equal(24 * 2 + 23 * 1, data.Chanels["doze"]);
        }

        [Fact]
        public void Aink4350WritesNoDltFileForAnIntervalWithoutSteps()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.AINK4350 : 0");
            var info = new IntervalInfo { OtherFormatFiles = new List<string>() };

            plugin.WritingInterval("x", info, null);

            Assert.Empty(info.OtherFormatFiles);
        }

        [Fact]
        public void EllipseGivesTheAreaOfTheFittedCircle()
        {
            var fit = new Ellipse().Calc(Enumerable.Repeat(10.0, 8).ToArray());

            Assert.Equal(10, fit.A, 3);
            Assert.Equal(Math.PI * 100, fit.S, 2);
        }

        [Fact]
        public void FftRebuildsTheSamplesWithTheNyquistTermAtHalfWeight()
        {
            var fft = new FFT(new ushort[] { 1, 3, 1, 3 }, 2);

            fft.GetTransformedData();

            Assert.Equal(new[] { 1.0, 3.0, 1.0, 3.0 }, fft.RealResult.Select(v => Math.Round(v, 6)).ToArray());
        }

        // The temperature correction walks five breakpoints with four slopes; with none set (all
        // 0) a warm frame lies above the highest one and takes the top slope.
        [Fact]
        public void Inkl36GivesItsAnglesForAFrameAboveTheHighestBreakpoint()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.Inkl36 : 0");
            RegData raw = new RegData(new ushort[0], new ushort[9]);
            raw.DataB[4] = 250;                                   // 25 degrees
            var data = new RegistredData();

            plugin.RegDataReceived(raw);
            plugin.ChannelsCalculated(data, raw);

            Assert.Equal(3, data.Chanels.Count);
        }
    }
}
