using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Brideno.Registration.Print;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Registration3's print of a recorded interval (Main_Form's print / save-as-picture through
    /// RegPrinter) draws the session's curves on the planshet.
    /// </summary>
    public class Registration3Tests
    {
        [Fact]
        public void PrintToPictureDrawsTheRecordedCurveOnItsRoad()
        {
            var plt = new Planshet { Name = "gk" };
            plt.Roads.Clear();
            plt.Roads.Add(new Road("1", 0, 6));
            plt.Curves.Add(new LineCurve { Name = "GK", Road = 1, LineColor = Color.Red, LineWidth = 3 });

            var session = new RecSession(10);
            session.Start(Path.Combine(Path.GetTempPath(), "reg3_" + Guid.NewGuid().ToString("N") + ".rd"), false);
            for (long d = 0; d <= 2000; d += 10)
            {
                var rec = new OneStepRecord(d) { TrueDepth = d };
                rec.CurvesData["GK"] = 50 + 40 * Math.Sin(d / 200.0);
                session.AddRecord(rec);
            }

            // The planshet colours come from the user's settings (Reg3Config.ColorSettings).
            if (Reg3Config.Instance.ColorSettings == null)
                Reg3Config.Instance.ColorSettings = new PlanshColorSettings();
            var diap = new DepthDiapason(0L, 2000L);
            var printer = new RegPrinter(session, new IntervalInfo(plt, diap, session));
            string png = Path.Combine(Path.GetTempPath(), "reg3_" + Guid.NewGuid().ToString("N") + ".png");
            printer.PrintToPicture(diap, png, 200, 32);

            using (var bmp = new Bitmap(png))
            {
                // The lower half lies below the header table: only the curve itself is red there.
                int red = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = bmp.Height / 2; y < bmp.Height; y++)
                    {
                        var c = bmp.GetPixel(x, y);
                        if (c.R > 200 && c.G < 80 && c.B < 80) red++;
                    }
                Assert.True(red > 50, "red curve pixels: " + red);
            }
        }

        [Fact]
        public void AcousticPaletteDialogGivesItsIntervalsBackSortedByValue()
        {
            using (var dlg = new Registration3.AcousticPalletDialog())
            {
                var set = new PalettIntervals();
                set.Add(new AcPalettInterval(300, Color.Red));
                set.Add(new AcPalettInterval(100, Color.Blue));
                dlg.Intervals = set;
                var got = dlg.Intervals;
                Assert.Equal(new[] { 100, 300 }, got.Select(i => i.Value).ToArray());
                Assert.Equal(Color.Blue.ToArgb(), got[0].Color.ToArgb());
            }
        }
    }
}
