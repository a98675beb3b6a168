using System;
using System.IO;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Reg3Host.exe shows the form Reg3HostCmd.GetForm gives for its command line (run under Xvfb).
    /// </summary>
    public class Reg3HostTests
    {
        static string TempFile(string name)
        {
            var dir = Path.Combine(Path.GetTempPath(), "reg3host_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        [Fact]
        public void GetFormOpensTheEditorForPriborConfigAndPlanshetFiles()
        {
            var pcfg = TempFile("dev.pcfg");
            new PriborConfig { Name = "dev" }.Save(pcfg);
            using (var form = Reg3HostCmd.GetForm(new[] { "-xml", pcfg }))
            {
                var editor = Assert.IsType<ConfigForm>(form);
                Assert.Equal("dev", ((PriborConfig)editor.SelectedObject).Name);
            }

            var plt = TempFile("gk.planshet");
            new Planshet { Name = "gk" }.Save(plt);
            using (var form = Reg3HostCmd.GetForm(new[] { "-xml", plt }))
            {
                var editor = Assert.IsType<Registration3.PlanshEditor_Form>(form);
                Assert.Equal("gk", editor.CurrentPlanshet.Name);
            }
        }

        [Fact]
        public void GetFormGivesNoFormWhenNoArgumentIsAnExistingFile()
        {
            Assert.Null(Reg3HostCmd.GetForm(new[] { "-interval", TempFile("missing.interval") }));
        }
    }
}
