using System;
using System.IO;
using System.Linq;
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
        [Fact]
        public void GetFormOpensTheEditorForPriborConfigAndPlanshetFiles()
        {
            var pcfg = Made.TempFile("dev.pcfg");
            new PriborConfig { Name = "dev" }.Save(pcfg);
            using (var form = Reg3HostCmd.GetForm(new[] { "-xml", pcfg }))
            {
                var editor = Assert.IsType<ConfigForm>(form);
                Assert.Equal("dev", ((PriborConfig)editor.SelectedObject).Name);
            }

            var plt = Made.TempFile("gk.planshet");
            new Planshet { Name = "gk" }.Save(plt);
            using (var form = Reg3HostCmd.GetForm(new[] { "-xml", plt }))
            {
                var editor = Assert.IsType<Registration3.PlanshEditor_Form>(form);
                Assert.Equal("gk", editor.CurrentPlanshet.Name);
            }
        }

        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                var found = c as T ?? Find<T>(c);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void GetFormOpensAnIntervalFileInTheIntervalViewer()
        {
            using (var form = Reg3HostCmd.GetForm(new[] { Made.GkInterval() }))
            {
                var viewer = Assert.IsType<Brideno.Dialogs.IntervalViewerDlg>(form);
                Assert.EndsWith(" - well", viewer.Text);
                var pane = Find<GraphPaneControl>(viewer);
                Assert.Equal(new[] { "GK" }, pane.Planshet.LineCurves.Select(c => c.Name));
                Assert.Equal(15.0, pane.RecordSession.GetValue("GK", 1500));
            }
        }

        [Fact]
        public void GetFormGivesNoFormWhenNoArgumentIsAnExistingFile()
        {
            Assert.Null(Reg3HostCmd.GetForm(new[] { "-interval", Made.TempFile("missing.interval") }));
        }
    }
}
