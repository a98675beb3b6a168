using System.IO;
using System.Linq;
using Brideno;
using Brideno.Chart;
using Brideno.PressureClb;
using Brideno.Registration;
using SkiaSharp;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The non-WPF work behind the WPF windows (BrineNor), run through the code the windows call.
    /// </summary>
    public class WpfLogicTests
    {
        // PressureClbWindow keeps its measured points between sessions: SaveClbResults writes them
        // as JSON, LoadClbResults reads them back (a missing file gives empty results).
        [Fact]
        public void PressureClbResultsSurviveTheWindowsSaveAndLoad()
        {
            var results = new PressureClbResults();
            results.TempItems[20] = new PressureClbResult();
            results.TempItems[20].PressureItems[50.5] = new PressureClbResultItem { RealPressure = new PressureItem { Value = 50.5 }, PressureCode = 1234, TempValue = 20.3 };
            results.Consts = "A = 1";
            var file = Path.Combine(Path.GetTempPath(), "wpf_logic_ClbResults.json");

            results.SaveAsJson(file);
            var loaded = file.TryLoadFromJson<PressureClbResults>(true);

            var item = loaded.TempItems[20].PressureItems[50.5];
            Assert.Equal(1234, item.PressureCode);
            Assert.Equal(20.3, item.TempValue);
            Assert.Equal(50.5, item.RealPressure.Value);
            Assert.Equal("A = 1", loaded.Consts);
            Assert.Empty((file + ".none").TryLoadFromJson<PressureClbResults>(true).TempItems);
        }

        // The WPF ChartControl shows its ChartViewModel's bitmap: a curve added with auto scale on
        // fits the scales to its points and is drawn in its colour, as one line through all of
        // them (the segment from the second point to the third is there too).
        [Fact]
        public void ChartModelFitsTheScalesAndDrawsTheCurve()
        {
            var model = new ChartViewModel();
            model.OnSizeChanged(200, 100);
            var curve = new ChartCurve2D("c", 2, SKColors.Red, 2);
            model.AddCurve(curve);
            curve.SetData(new double[] { 0, 500, 1000 }, new double[] { 500, 600, 500 });
            model.ProcessAutoSacale(true);
            model.BuildBitmapObjects();

            Assert.True(model.XScale.Min < 0 && model.XScale.Max > 1000);
            Assert.True(model.YScale.Min < 500 && model.YScale.Max > 600 && model.YScale.Max < 700);
            var bmp = model.Bitmap;
            Assert.Contains(Enumerable.Range(bmp.Width * 2 / 3, bmp.Width / 3).SelectMany(x => Enumerable.Range(0, bmp.Height).Select(y => bmp.GetPixel(x, y))),
                p => p.Red > 200 && p.Green < 50);
        }

        // The constants manager adds a tool number with the planshet's curves in it and lists the
        // numbers in numeric order.
        [Fact]
        public void ConstantsManagerAddsANumberWithThePlanshetsCurves()
        {
            var plt = new Planshet();
            var gk = new LineCurve() { Name = "GK" };
            gk.Constants.Collection.Add(new Constant("a", 2));
            plt.Curves.Add(gk);
            var consts = new ConstantsCollection();
            consts.Collection.Add(new DeviceConstants("10"));

            consts.Collection.Add(consts.GetNewConstans("9", plt));
            consts.SortByNymbers();

            Assert.Equal(new[] { "9", "10" }, consts.Collection.Select(d => d.Number));
            Assert.Equal(2, consts.GetCurveConstants("9", "gk").GetConstant("a").Value);
        }
    }
}
