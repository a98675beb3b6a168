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
    /// Plug-ins (030 L–Z, 011 Plugins) made as the program makes them: PluginCreator creates the
    /// class a planshet's config string names, then the recorder's frames are handed to it.
    /// </summary>
    public class PluginsBTests
    {
        static PluginsBTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void Lannolix2AutoStatusRunsFramesThroughTheDetectedTableUnlessSuspended()
        {
            // The string Lannolix2AutoFormModel puts first in the planshet's library list.
            var status = (Lannolix2AutoStatus)Made.Plugin("Brideno : Plugins.Lannolix2AutoStatus : 0");
            status.Table = new Lannolix2AutoTablesData { new MakAsmAutoEntry { StartWord = 20 } };

            // The acoustic module clears its word StartWord+4 unless word 16 marks a dual-channel frame.
            RegData raw = new RegData(new ushort[0], new ushort[64]);
            raw.DataB[24] = 7;
            status.SuspendPlugins = true;
            status.RegDataReceived(raw);
            Assert.Equal(7, raw.DataB[24]);

            status.SuspendPlugins = false;
            status.RegDataReceived(raw);
            Assert.Equal(0, raw.DataB[24]);

            // The table goes with the interval, where the flash restorer reads it back.
            var info = new IntervalInfo();
            status.WritingInterval("x.interval", info, null);
            Assert.Same(status.Table, info.AsmAutoDetectTable);
        }

        // A detected acoustic module places the assembly planshet's waves "Волна 1" and "Волна 2"
        // one after the other in its frame: 600 words give 299 words a wave.
        [Fact]
        public void MakAsmAutoEntryPlacesTheWavesOfTheAssemblyPlanshet()
        {
            var plt = new Planshet();
            plt.Curves.Add(new Acoustic { Name = "Волна 1" });
            plt.Curves.Add(new Acoustic { Name = "Волна 2" });
            new MakAsmAutoEntry { StartWord = 20 }.PrepareAsmPlt(plt);
            Assert.Equal(new[] { 23, 322 }, new[] { plt.Acoustics[0].WaveStartChannel, plt.Acoustics[1].WaveStartChannel });
            Assert.Equal(299, plt.Acoustics[1].WaveLengthChannel);
        }

        // The recorder's bus table (address/status, length pairs from word 17) may run to the end
        // of the data without a zero address; a last word without its pair is not a module.
        [Fact]
        public void Lannolix2AutoTableEndsWithTheData()
        {
            var data = new ushort[20];
            data[17] = 0xA005;
            data[18] = 4;
            data[19] = 0x0006;
            var table = Lannolix2AutoFormModel.GetAsmAutoDetectEntries(data, new Asm(), 0, 600).Result;
            Assert.Equal(new[] { 5 }, table.Select(e => e.Adress));
        }

        [Fact]
        public void Lannolix2AutoStatusTellsTelemetryReplyStateFromWordZero()
        {
            Assert.True(Lannolix2AutoStatus.ReceiveOK(new RegData(new ushort[0], new ushort[] { 0xD000 })));
            Assert.True(Lannolix2AutoStatus.IsNormalData(new RegData(new ushort[0], new ushort[] { 0xD000 })));
            Assert.False(Lannolix2AutoStatus.ReceiveOK(new RegData(new ushort[0], new ushort[] { 0xD100 })));
            Assert.False(Lannolix2AutoStatus.IsTableData(new RegData(new ushort[0], new ushort[] { 0xD200 | 0x01 })));
        }

        // A MIDK-1.34 file starts with a 512-byte text block and a 512-byte binary block; the
        // binary block ends with the bare marker "КОНЕЦ" in its last five bytes.
        [Fact]
        public void Midk134BuildsTheFileHeaderEndingWithItsMarker()
        {
            var plugin = (MIDK_134)Made.Plugin("Brideno : Plugins.MIDK_134 : 0");
            var info = new IntervalInfo { Diapason = new DepthDiapason(1000L, 2000L) };

            byte[] header = plugin.GetHeader(info);

            Assert.Equal(1024, header.Length);
            Assert.Equal("КОНЕЦ", System.Text.Encoding.GetEncoding(866).GetString(header, 1019, 5));
        }

        // A tool standing at 1000 m from the first reading does not start moving; a jump of more
        // than 2 cm does.
        [Fact]
        public void MovementDetectorTakesTheFirstReadingAsTheStandingDepth()
        {
            var detector = new MovementDetector();
            int starts = 0;
            detector.StartMoving += (s, e) => starts++;
            var t = new DateTime(2024, 5, 6, 10, 0, 0);

            detector.SetDepth(100000, t);
            detector.SetDepth(100001, t.AddSeconds(1));
            Assert.Equal(0, starts);

            detector.SetDepth(100050, t.AddSeconds(2));
            Assert.Equal(1, starts);
        }

        [Fact]
        public void Lpk76WidensTheFrameTo2048WordsAndPutsTheBackgroundPulseAt1000()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.LPK76Plugin : 0");
            ushort[] data = new ushort[1200];
            data[5] = 55;
            data[1100] = 9;
            RegData raw = new RegData(new ushort[0], data);

            plugin.RegDataReceived(raw);

            Assert.Equal(2048, raw.DataB.Length);
            Assert.Equal(55, raw.DataB[5]);
            // No background pulse measured yet: its 512 words are zero.
            Assert.Equal(0, raw.DataB[1100]);
        }

        [Fact]
        public void XcoSumsTheTwoSpectrumSlicesIntoTheThirdBlock()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.XcoPlugin : 0");
            ushort[] data = new ushort[2200];
            data[97] = 3;
            data[1633] = 4;
            RegData raw = new RegData(new ushort[0], data);

            plugin.RegDataReceived(raw);

            Assert.Equal(4096, raw.DataB.Length);
            Assert.Equal(7, raw.DataB[3000]);
            Assert.Equal(3, raw.DataB[97]);
        }

        [Fact]
        public void Vak2011MovesBothWavesWithoutTheirMeanBehindTheShift()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.VAK2011 : 0");
            ushort[] data = new ushort[2081];
            data[0] = 11;
            // Default settings: 64-point waves written 16 points after 1000 and 3000.
            for (int i = 0; i < 64; i++)
            {
                data[33 + i] = (ushort)(i % 2 == 0 ? 10 : 20);
                data[1057 + i] = 100;
            }
            RegData raw = new RegData(new ushort[0], data);

            plugin.RegDataReceived(raw);

            Assert.Equal(5000, raw.DataB.Length);
            Assert.Equal(11, raw.DataB[0]);
            Assert.Equal(-5, (short)raw.DataB[1016]);
            Assert.Equal(5, (short)raw.DataB[1017]);
            Assert.Equal(0, (short)raw.DataB[3016]);
        }

        [Fact]
        public void PfInklUnpacksTheTwelveBitReadingsOfEachBlock()
        {
            // Block length from the argument ("Bina", as the plug-in names it).
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.PF_INKL : Bina=81");
            ushort[] data = new ushort[81];
            data[0] = 0xB000;
            data[5] = 0x1234;
            data[6] = 0x5678;
            data[53] = 77;
            RegData raw = new RegData(new ushort[0], data);

            plugin.RegDataReceived(raw);

            // Two readings per three bytes, each scaled to reading * 4 + 6000: 0x123, 0x456, 0x780.
            Assert.Equal(0xB000, raw.DataB[0]);
            Assert.Equal(0x123 * 4 + 6000, raw.DataB[5]);
            Assert.Equal(0x456 * 4 + 6000, raw.DataB[6]);
            Assert.Equal(0x780 * 4 + 6000, raw.DataB[7]);
            // The ten words after the packed part follow the 64 readings.
            Assert.Equal(77, raw.DataB[69]);
        }

        [Fact]
        public void StdSpecAcumKbTakesTheCounterFromItsWordAndPassesAShorterFrame()
        {
            // kb is 1-based: kb=3 reads word 2.
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.StdSpecAcumKb : kb=3");
            RegData raw = new RegData(new ushort[0], new ushort[] { 1, 2, 42, 4 });
            plugin.RegDataReceived(raw);
            Assert.Equal(42, raw.Counter);

            // A frame without that word keeps its counter.
            RegData shortRaw = new RegData(new ushort[0], new ushort[] { 1, 2 }) { Counter = 7 };
            plugin.RegDataReceived(shortRaw);
            Assert.Equal(7, shortRaw.Counter);
        }

        [Fact]
        public void SovaS9NoiseAppendsTheAmplitudeSpectrumOfTheNoiseSamples()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.SovaS9NoiseBrideno : 0");
            ushort[] data = new ushort[2144];
            // 2048 offset-binary samples from word 35: a tone of amplitude 1000 in bin 64.
            for (int i = 0; i < 2048; i++)
                data[35 + i] = (ushort)(32768 + Math.Round(1000 * Math.Cos(2 * Math.PI * 64 * i / 2048)));
            RegData raw = new RegData(new ushort[0], data);

            plugin.RegDataReceived(raw);

            // Bins 1..2047 follow word 3000, amplitude (scaled 1/n) times 100: half the tone's
            // amplitude in its bin, nothing elsewhere.
            Assert.Equal(6000, raw.DataB.Length);
            Assert.InRange(raw.DataB[3064], 49990, 50010);
            Assert.InRange(raw.DataB[3100], 0, 10);
            // The samples are handed on as signed values.
            Assert.Equal(1000, (short)raw.DataB[35]);
        }

        // StopRecord writes the recorded frames into a folder named for the day and time.
        [Fact]
        public void Lpk76WritesItsRecordIntoANewDatedFolderOnStop()
        {
            IRegPlugin plugin = PluginCreator.CreateRegPlugin("Brideno : Plugins.LPK76Plugin : 0",
                new Planshet { PriborName = "Test", Name = "LPK76" }, new PriborConfig());
            var before = Directory.GetDirectories(LPK76Plugin.RecPath);

            plugin.StartRecord();
            plugin.StopRecord();

            string dir = Assert.Single(Directory.GetDirectories(LPK76Plugin.RecPath).Except(before));
            Assert.True(File.Exists(Path.Combine(dir, "LPK76.clb")));
        }

        // Records at the last depth wait for the next depth to spread them; the interval's LAS
        // still holds that depth.
        [Fact]
        public void Las1mmWritesTheLastDepthIntoItsLas()
        {
            var plt = new Planshet { PriborName = "Test", Name = "las1mm" };
            IRegPlugin plugin = PluginCreator.CreateRegPlugin("Brideno : Plugins.LAS_1mm : 0", plt, new PriborConfig());
            plugin.StartRecord();
            foreach (int cm in new[] { 100, 100, 101 })
                plugin.ChannelsCalculated(new RegistredData(), new RegData(new ushort[0], new ushort[4]) { HasNewData = true, DepthCM = cm });

            string interval = Made.TempFile("x.interval");
            var session = new RecSession(10);
            session.Start(Made.TempFile("session.dat"), false);
            plugin.WritingInterval(interval, new IntervalInfo(plt, new DepthDiapason(1000, 1010), session, WellInfo.CurrentWellInfo), session);
            session.Close();

            // The LAS goes next to the interval, one row a millimetre.
            string las = Directory.GetFiles(Path.GetDirectoryName(interval)).Single(f => f != interval);
            Assert.StartsWith("1.010 ", File.ReadAllLines(las).Last().Trim());
        }

        [Fact]
        public void NnkGkLm43ScanSpeedIsPacketsPerSecondFromThePreviousPacket()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.NNK_GK_LM_43_120 : 0");
            var t0 = new DateTime(2020, 1, 1, 12, 0, 0);
            var data = new RegistredData();

            plugin.ChannelsCalculated(data, new RegData(new ushort[0], new ushort[0]) { Time = t0 });
            plugin.ChannelsCalculated(data, new RegData(new ushort[0], new ushort[0]) { Time = t0.AddMilliseconds(100) });

            // Packets 100 ms apart: ten a second.
            Assert.Equal(10, data.Chanels["Скорость сканирования(кс/с)"], 6);
        }

        [Fact]
        public void OktSpecWriterHeaderFieldsKeepTheirFixedWidths()
        {
            var plugin = (OktSpecWriter)Made.Plugin("Brideno : Plugins.OktSpecWriter : 0");
            WellInfo bak = WellInfo.CurrentWellInfo;
            try
            {
                WellInfo.CurrentWellInfo = new WellInfo { Well = "W1", Fld = "F", Operator = "O" };
                byte[] header = plugin.GetHeader();

                // Fields of 10, 30, 30, 10, 12, 12, 16, 10 and 10 characters, each padded with '&'.
                Assert.Equal(140, header.Length);
                Assert.Equal("W1&&&&&&&&", System.Text.Encoding.ASCII.GetString(header, 70, 10));
            }
            finally
            {
                WellInfo.CurrentWellInfo = bak;
            }
        }

        [Fact]
        public void PelnovelTestResultReportsATestWithoutPoints()
        {
            string report = new PelnovelTestResult(1).ToString();

            // No reading yet: the averages are NaN, the report is still written.
            Assert.Contains("Zenit=" + double.NaN.ToString("0.000"), report);
        }
    }
}
