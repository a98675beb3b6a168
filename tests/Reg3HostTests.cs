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

        /// <summary>
        /// An interval of one line curve "GK" over 10..20 m (steps of 10 cm), value = depth in m,
        /// written as the recorder writes it.
        /// </summary>
        static string WriteInterval()
        {
            var plt = new Planshet { Name = "gk" };
            plt.Roads.Add(new Road("1", 0, 6));
            plt.Curves.Add(new LineCurve { Name = "GK", Road = 1, ValueCost = 5 });
            var store = TempFile("session.dat");
            var session = new RecSession(10);
            session.Start(store, false);
            for (long d = 1000; d <= 2000; d += 10)
            {
                var rec = new OneStepRecord(d);
                rec.CurvesData["GK"] = d / 100.0;
                session.AddRecord(rec);
            }
            var file = TempFile("well.interval");
            RecordInterval.WriteInterval(session, new IntervalInfo(plt, new DepthDiapason(1000, 2000), session), file, false, false);
            session.Close();
            return file;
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
            using (var form = Reg3HostCmd.GetForm(new[] { WriteInterval() }))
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
            Assert.Null(Reg3HostCmd.GetForm(new[] { "-interval", TempFile("missing.interval") }));
        }
    }
}
