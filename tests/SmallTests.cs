using System;
using System.IO;
using System.Text;
using Brideno;
using Xunit;

namespace Tests
{
    public class SmallTests
    {
        [Fact]
        public void HorizTaskTesterReportsTheMissingInterfaceBlockInItsErrorLog()
        {
            // The program in a folder of its own, with the Horiz config it loads and its log folder.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "htt" + Path.GetRandomFileName())).FullName;
            File.Copy(Path.Combine(Run.Bin, "HorizTaskTester.exe"), Path.Combine(dir, "HorizTaskTester.exe"));
            Directory.CreateDirectory(Path.Combine(dir, "Cfg"));
            Directory.CreateDirectory(Path.Combine(dir, "HorizLogs"));
            new PriborConfig().Save(Path.Combine(dir, "Cfg", "Горизонталь.pcfg"));

            Environment.SetEnvironmentVariable("MONO_PATH", Run.Bin);
            try { Run.Mono(Path.Combine(dir, "HorizTaskTester.exe"), dir, "", "task"); }
            finally { Environment.SetEnvironmentVariable("MONO_PATH", null); }

            string log = File.ReadAllText(Path.Combine(dir, "HorizLogs", "!TaskTester_ERROR_LOG.txt"), Encoding.GetEncoding(1251));
            Assert.Contains("Не удалось подключиться к интерфейсному блоку", log);
            Assert.Contains("Подключение к интерфейсному блоку", File.ReadAllText(Path.Combine(dir, "HorizLogs", "!TaskTesterLOG.txt"), Encoding.GetEncoding(1251)));
        }

        [Fact]
        public void VoltageAutoControlStepsTheSupplyTowardTheWantedDeviceVoltage()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "avc" + Path.GetRandomFileName())).FullName;
            RegPaths.ExecutablePath = Path.Combine(dir, "Registration3.exe");
            var avc = new VoltageAutoControl();
            new VoltageControlConfig { StartU = 40, DisaredU = 50, Tolerance = 2, VoltageChangeStep = 3, AccumFrameCount = 4, MaxRegistratorU = 62 }
                .Save(Path.Combine(dir, "AvtoVoltageConfig", "dev.xml"));
            Assert.True(avc.Start("dev"));
            try
            {
                avc.SetData(30, 45, 10);
                Assert.Equal(40, avc.NewU);
                // Four readings 44, 60, 45, 46: the highest and lowest dropped, the average is 45,
                // 5 V below the wanted 50, so the set voltage 45 goes up one step.
                foreach (int u in new[] { 44, 60, 45, 46 })
                    avc.SetData(u, 45, 10);
                Assert.True(avc.NeedToSet);
                Assert.Equal(48, avc.NewU);
                // A step past the recorder's maximum is held at it.
                foreach (int u in new[] { 45, 45, 45, 45 })
                    avc.SetData(u, 61, 10);
                Assert.Equal(62, avc.NewU);
                foreach (int u in new[] { 50, 51, 49, 50 })
                    avc.SetData(u, 61, 10);
                Assert.False(avc.NeedToSet);
            }
            finally { avc.Stop(); }
        }
    }
}
