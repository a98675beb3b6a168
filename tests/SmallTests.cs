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
    }
}
