using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brideno;
using Brideno.Controls;
using Brideno.Dialogs.Registration;
using Xunit;
using ZedGraph;

namespace Tests
{
    /// <summary>
    /// The WinForms depth-time selector (Brideno.Controls.LasDepthTimeSelector) that LasDepthExtract,
    /// SovaAsmSvedForm and AksAutonomRestoreForm read their depth-time file and intervals from.
    /// </summary>
    public class LasDepthTimeSelectorTests
    {
        /// <summary>The operator picks the given file in the open-file dialog.</summary>
        class FilePickingUI : Brideno.WinForms.GlobalUIWinForms, IGlobalUI
        {
            public string File;
            Task<string> IGlobalUI.OpenFileAsync(string title, string filter, string initDir) => Task.FromResult(File);
        }

        static T Find<T>(Control root, string name) where T : Control
            => (T)root.Controls.Find(name, true).Single();

        /// <summary>A depth-time LAS of 15/03/2021: 12:00:00 at 1000 m down to 12:00:50 at 1050 m, one row each 10 s.</summary>
        static string DepthTimeLas()
        {
            string file = Made.TempFile("depth.las");
            var rows = Enumerable.Range(0, 6).Select(i => $"{i * 10} {120000 + i * 10} {1000 + i * 10}");
            File.WriteAllLines(file, new[] { "~V", "VERS. 2.0 : LAS", "~W", "DATE. 15/03/2021 : DATE", "~C",
                "ETIM.S : ETIM", "TIME. : TIME", "DEPT.M : DEPT", "~A" }.Concat(rows));
            return file;
        }

        /// <summary>
        /// Opens the depth-time file through the selector's Open button, zooms the graph to
        /// 12:00:12..12:00:38 and applies: the interval runs between the nearest loaded times.
        /// </summary>
        static void OpenAndApply(LasDepthTimeSelector selector, string depthLas)
        {
            var saved = GlobalUI.UI;
            GlobalUI.UI = new FilePickingUI { File = depthLas };
            try { Find<Button>(selector, "btnOpenFile").PerformClick(); }
            finally { GlobalUI.UI = saved; }
            Scale x = Find<ZedGraphControl>(selector, "zgcTimeDepth").GraphPane.XAxis.Scale;
            x.Min = new DateTime(2021, 3, 15, 12, 0, 12).ToOADate();
            x.Max = new DateTime(2021, 3, 15, 12, 0, 38).ToOADate();
            Find<Button>(selector, "btnIntervalsApply").PerformClick();
        }

        [Fact]
        public void SelectorOpensDepthTimeFileAndGivesTheChosenInterval()
        {
            string depthLas = DepthTimeLas();
            Run.UI(() =>
            {
                using (var form = new Form())
                {
                    var selector = new LasDepthTimeSelector();
                    form.Controls.Add(selector);
                    form.Show();
                    // Laid out at its designed size, Apply stands in the interval group, above the
                    // interval list and below the Open file button: nothing covers it.
                    System.Drawing.Rectangle OnScreen(Control c) => c.Parent.RectangleToScreen(c.Bounds);
                    var apply = OnScreen(Find<Button>(selector, "btnIntervalsApply"));
                    Assert.True(OnScreen(Find<GroupBox>(selector, "gbIntervals")).Contains(apply)
                        && apply.Bottom <= OnScreen(Find<GroupBox>(selector, "gbIntervalsList")).Top
                        && apply.Top >= OnScreen(Find<Button>(selector, "btnOpenFile")).Bottom, "Apply is covered");
                    // No file yet: AksAutonomRestoreForm then processes without depths.
                    Assert.False(selector.FileOpened);

                    OpenAndApply(selector, depthLas);

                    Assert.True(selector.FileOpened);
                    Assert.True(selector.IntervalsSelected);
                    Assert.Equal(Enumerable.Range(0, 6).Select(i => new DateTime(2021, 3, 15, 12, 0, i * 10)),
                        selector.Times.Keys.Select(DateTime.FromOADate));
                    Assert.Equal(Enumerable.Range(0, 6).Select(i => 1000.0 + i * 10), selector.Times.Values);
                    var interval = selector.TimeIntervals.Single();
                    Assert.Equal(new DateTime(2021, 3, 15, 12, 0, 10), interval.Begin_Time);
                    Assert.Equal(new DateTime(2021, 3, 15, 12, 0, 40), interval.End_Time);
                    Assert.Equal(1010.0, interval.BeginDepth);
                    Assert.Equal(1040.0, interval.EndDepth);
                    Assert.Single(Find<ListView>(selector, "lvIntervals").Items);
                }
            });
        }

        /// <summary>
        /// Las depth extract (Main_Form → "Las depth extract..."): a time LAS is put on depth over the
        /// interval chosen in the selector, 1 cm per row.
        /// </summary>
        [Fact]
        public void LasDepthExtractPutsATimeLasOnTheSelectorsDepths()
        {
            string depthLas = DepthTimeLas();
            var las = ExtractGk(depthLas);
            Assert.Equal("DEPT", las.LasParams.CurvesInfo[0].MNEM);
            Assert.Equal(1010f, las.DataArray.First()[0]);
            Assert.Equal(1040f, las.DataArray.Last()[0]);
            Assert.Equal(3001, las.DataArray.Count);
            // 12:00:15 lies at 1015 m: its GK row (3) is there.
            Assert.Equal(3f, las.DataArray[500][2]);
        }

        /// <summary>
        /// Las depth extract over a depth-time file whose pace changes after 12:00:30 (1030 m, then
        /// 1060 m at 12:00:40): the rows up to the interval's last reference time take their depth
        /// from the last segment, so the file ends at 1060 m.
        /// </summary>
        [Fact]
        public void LasDepthExtractTakesTheLastRowsFromTheLastSegment()
        {
            string depthLas = Made.TempFile("depth.las");
            var depths = new[] { 1000, 1010, 1020, 1030, 1060, 1070 };
            File.WriteAllLines(depthLas, new[] { "~V", "VERS. 2.0 : LAS", "~W", "DATE. 15/03/2021 : DATE", "~C",
                "ETIM.S : ETIM", "TIME. : TIME", "DEPT.M : DEPT", "~A" }.Concat(Enumerable.Range(0, 6).Select(i => $"{i * 10} {120000 + i * 10} {depths[i]}")));
            var las = ExtractGk(depthLas);
            Assert.Equal(1010f, las.DataArray.First()[0]);
            Assert.Equal(1060f, las.DataArray.Last()[0]);
            // 12:00:40 (GK row 8) lies at 1060 m.
            Assert.Equal(8f, las.DataArray.Last()[2]);
        }

        /// <summary>
        /// Runs Las depth extract on a time LAS of GK every 5 s from 12:00:00 (rows 0..10), put on
        /// depth by the given depth-time file, and reads the file it writes.
        /// </summary>
        private static LASReader ExtractGk(string depthLas)
        {
            string timeLas = Path.Combine(Path.GetDirectoryName(depthLas), "gk.las");
            var rows = Enumerable.Range(0, 11).Select(i => $"{120000 + i * 5} {i}");
            File.WriteAllLines(timeLas, new[] { "~V", "VERS. 2.0 : LAS", "~W", "DATE. 15/03/2021 : DATE", "~C",
                "TIME. : TIME", "GK.UR : GK", "~A" }.Concat(rows));
            Run.UI(() =>
            {
                using (var dlg = new LasDepthExtract())
                {
                    dlg.Show();
                    typeof(LasDepthExtract).GetMethod("AddFiles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(dlg, new object[] { new[] { timeLas } });
                    OpenAndApply(Find<LasDepthTimeSelector>(dlg, "DepthTimeSelector"), depthLas);
                    var make = Find<Button>(dlg, "MakeFiles_button");
                    make.Enabled = true;
                    make.PerformClick();
                }
            });

            string result = Directory.GetFiles(Path.GetDirectoryName(depthLas), "*.las").Single(f => Path.GetFileName(f).StartsWith("gk["));
            var las = new LASReader();
            las.Load(result);
            return las;
        }
    }
}
