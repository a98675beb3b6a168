using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class CoreUpdaterTests
    {
        [Fact]
        public void CopiesStagedUpdateIntoProgramFolderAndClearsIt()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cu" + Path.GetRandomFileName())).FullName;
            File.Copy(Path.Combine(Run.Bin, "CoreUpdater.exe"), Path.Combine(dir, "CoreUpdater.exe"));
            var stage = Path.Combine(dir, "CoreUpdate", "Registration3_update");
            Directory.CreateDirectory(Path.Combine(stage, "Cfg", "Sub"));
            File.WriteAllText(Path.Combine(stage, "Brideno.dll"), "new core");
            File.WriteAllText(Path.Combine(stage, "Cfg", "Sub", "a.pcfg"), "cfg");
            File.WriteAllText(Path.Combine(stage, "CoreUpdater.exe"), "must not overwrite");

            var output = Run.Mono(Path.Combine(dir, "CoreUpdater.exe"), dir, "x\n");

            Assert.Equal("new core", File.ReadAllText(Path.Combine(dir, "Brideno.dll")));
            Assert.Equal("cfg", File.ReadAllText(Path.Combine(dir, "Cfg", "Sub", "a.pcfg")));
            Assert.NotEqual("must not overwrite", File.ReadAllText(Path.Combine(dir, "CoreUpdater.exe")));
            Assert.Empty(Directory.GetFiles(stage, "*", SearchOption.AllDirectories));
            Assert.Contains("3", output);
        }
    }
}
