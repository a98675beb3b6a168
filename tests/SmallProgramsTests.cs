using System;
using System.IO;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    public class SmallProgramsTests
    {
        static string ConstSaver(string dir, params string[] args)
        {
            // The program is copied alone into a folder of its own; Mono finds Brideno.dll in bin/.
            Environment.SetEnvironmentVariable("MONO_PATH", Run.Bin);
            try { return Run.Mono(Path.Combine(dir, "ConstSaver.exe"), dir, "", args); }
            finally { Environment.SetEnvironmentVariable("MONO_PATH", null); }
        }

        static string NewProgramFolder()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cs" + Path.GetRandomFileName())).FullName;
            File.Copy(Path.Combine(Run.Bin, "ConstSaver.exe"), Path.Combine(dir, "ConstSaver.exe"));
            Directory.CreateDirectory(Path.Combine(dir, "const"));
            return dir;
        }

        static void SaveConsts(string file, string num, string curve, double k)
        {
            var col = File.Exists(file) ? ConstantsCollection.FromFile(file) : new ConstantsCollection();
            var c = new CurveConstants(curve);
            c.SetConstant("k", k);
            col.SetCurveConstants(num, c);
            col.Save(file);
        }

        static double? K(ConstantsCollection col, string num, string curve) => col.GetCurveConstants(num, curve)?.Collection[0].Value;

        [Fact]
        public void ConstSaverSavesToItsOwnFolderAndRestoreKeepsLiveCurves()
        {
            var dir = NewProgramFolder();
            var live = Path.Combine(dir, "const", "dev.constants");
            SaveConsts(live, "101", "GK", 1.5);

            ConstSaver(dir, "-save");
            Assert.True(File.Exists(Path.Combine(dir, "Consts_OLD", "dev.constants")));

            var col = ConstantsCollection.FromFile(live);
            col.Collection[0].DeviceLength = 3.5m;
            col.Save(live);
            SaveConsts(live, "101", "GK", 7.7);

            ConstSaver(dir, "-restore");
            col = ConstantsCollection.FromFile(live);
            Assert.Equal(7.7, K(col, "101", "GK"));
            Assert.Null(col.Collection[0].DeviceLength);
        }

        [Fact]
        public void ConstSaverCombinesAFileIntoTheLiveConstants()
        {
            var dir = NewProgramFolder();
            var live = Path.Combine(dir, "const", "dev.constants");
            SaveConsts(live, "101", "GK", 1.5);
            SaveConsts(live, "101", "NK", 2);
            var other = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "in")).FullName, "dev.constants");
            SaveConsts(other, "101", "GK", 9.9);
            SaveConsts(other, "202", "AK", 3);

            var output = ConstSaver(dir, "-combine", "file=" + other);

            var col = ConstantsCollection.FromFile(live);
            Assert.Contains("Combining file", output);
            Assert.Equal(9.9, K(col, "101", "GK"));
            Assert.Equal(2, K(col, "101", "NK"));
            Assert.Equal(3, K(col, "202", "AK"));
        }
    }
}
