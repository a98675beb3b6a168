using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;
using Brideno.Registrators.Horiz;
using Brideno.WinForms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SGSL-2 and GKS-SNGK plug-ins' windows while registering, and the Horiz recorder's terminal,
    /// self-test and service windows opened through the WinForms UI helper the program hands it.
    /// </summary>
    public class Sgsl2GksSngkHorizTests
    {
        static Sgsl2GksSngkHorizTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
            RegPaths.CreateRegistrationPaths();
        }

        /// <summary>Start shows the tool's window, a frame's six readings reach its title, and Stop closes it.</summary>
        [Fact]
        public void Sgsl2AndGksSngkShowTheirWindowWhileRegistering()
        {
            foreach (var cfg in new[] { "Brideno : Plugins.SGSL_2_Plugin : 0", "Brideno : Plugins.GKS_SNGK_Plugin : 0" })
            {
                IRegPlugin plugin = Made.Plugin(cfg);
                plugin.StartRegistring();
                var form = Application.OpenForms.OfType<SGSL_2_Form>().Single();
                Assert.True(form.Visible);

                var raw = new RegData(new ushort[0], new ushort[0]) { РИ32 = 1, ПСД32 = 2, ОСД32 = 3, ЗСД32 = 4, С32 = 5, Ф32 = 6 };
                plugin.ChannelsCalculated(new RegistredData(), raw);
                Assert.Equal(form.SpecName + "  РИ:1 ПСД:2 ОСД:3 ЗСД:4 С:5 Ф:6", form.Text);

                plugin.StopRegistring();
                Assert.True(form.IsDisposed);
            }
        }

        /// <summary>
        /// ShowTerminal, StartSelTest and ShowServiceWindow open the WinForms UI helper's terminal,
        /// self-test and service windows for the recorder (the operator closes each).
        /// </summary>
        [Fact]
        public void HorizOpensItsTerminalSelfTestAndServiceWindows()
        {
            var opened = new List<Form>();
            Run.UI(() =>
            {
                IGlobalUI bakUI = GlobalUI.UI;
                var closer = new System.Windows.Forms.Timer { Interval = 200 };
                closer.Tick += (s, e) => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) { opened.Add(f); f.Close(); } };
                try
                {
                    GlobalUI.UI = new GlobalUIWinForms();
                    var horiz = new HorizRegistrator();
                    Registrator.Current = horiz;
                    horiz.RegistratorUIHelper = GlobalUI.UI.GetRegistratorUIHelper(horiz);
                    closer.Start();
                    horiz.ShowTerminal();
                    horiz.StartSelTest();
                    horiz.ShowServiceWindow();
                }
                finally
                {
                    closer.Dispose();
                    Registrator.Current = null;
                    GlobalUI.UI = bakUI;
                }
            });
            Assert.Collection(opened,
                f => Assert.IsType<HorizTerminalForm>(f),
                f => Assert.IsType<HorizSelfTestForm>(f),
                f => Assert.IsType<HorizServiceForm>(f));
        }

        static readonly Assembly TalleTroCtrl = Assembly.LoadFrom(Path.Combine(Run.Bin, "TalleTro.Ctrl.dll"));

        /// <summary>Paints a control of the given size into a bitmap through its OnPaint.</summary>
        static Bitmap Painted(Control c, int width, int height)
        {
            c.Size = new Size(width, height);
            var bmp = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bmp))
                c.GetType().GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(c, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, width, height)) });
            return bmp;
        }

        /// <summary>Points of the sound plot's curve (red) in a bitmap of it.</summary>
        static List<Point> CurvePoints(double[] data)
        {
            Type type = TalleTroCtrl.GetType("TalleTro.Ctrl.SoundCurvePlot");
            using (var plot = (Control)Activator.CreateInstance(type, true))
            {
                type.GetProperty("Data").SetValue(plot, data);
                using (var bmp = Painted(plot, 100, 40))
                    return (from x in Enumerable.Range(0, 100) from y in Enumerable.Range(0, 40)
                            let c = bmp.GetPixel(x, y) where c.R > 200 && c.G < 80 select new Point(x, y)).ToList();
            }
        }

        /// <summary>A rising sound frame is drawn with its maximum at the top, where the plot's top label puts it.</summary>
        [Fact]
        public void SoundPlotDrawsARisingFrameUpToTheTop()
        {
            var curve = CurvePoints(Enumerable.Range(0, 100).Select(i => (double)i).ToArray());
            Assert.Contains(curve, p => p.X > 90 && p.Y < 5);
            Assert.DoesNotContain(curve, p => p.X > 90 && p.Y > 35);
        }

        /// <summary>A frame of equal values (silence) is drawn as a line along the bottom.</summary>
        [Fact]
        public void SoundPlotDrawsSilenceAsALine()
        {
            var curve = CurvePoints(Enumerable.Repeat(5.0, 100).ToArray());
            Assert.True(curve.Count(p => p.Y == 39) > 90, "curve points on the bottom row: " + curve.Count(p => p.Y == 39));
        }

        /// <summary>The colour scale shows the colours of a model assigned after it has painted once.</summary>
        [Fact]
        public void ColorScaleShowsTheColoursOfANewModel()
        {
            Type modelType = TalleTroCtrl.GetType("TalleTro.Ctrl.ColorScaleModel");
            using (var view = (Control)Activator.CreateInstance(TalleTroCtrl.GetType("TalleTro.Ctrl.ColorScaleView"), true))
                foreach (var colour in new[] { Color.Black, Color.White })
                {
                    object model = Activator.CreateInstance(modelType, true);
                    modelType.GetProperty("MinColor").SetValue(model, colour);
                    modelType.GetProperty("MaxColor").SetValue(model, colour);
                    view.GetType().GetProperty("Model").SetValue(view, model);
                    using (var bmp = Painted(view, 200, 30))
                        Assert.Equal(colour.ToArgb(), bmp.GetPixel(100, 5).ToArgb());
                }
        }

        /// <summary>Copying a bitmap into a wider one leaves the columns past the source's width as they were.</summary>
        [Fact]
        public void CopyImageIntoAWiderBitmapDoesNotWrapRows()
        {
            using (var source = new Bitmap(2, 2))
            using (var dest = new Bitmap(4, 2))
            {
                source.SetPixel(0, 0, Color.Red); source.SetPixel(1, 0, Color.Red);
                source.SetPixel(0, 1, Color.Blue); source.SetPixel(1, 1, Color.Blue);
                UIUtils.CopyImage(source, dest);
                Assert.Equal(new[] { Color.Red, Color.Red, Color.Empty, Color.Empty }.Select(c => c.ToArgb()),
                             Enumerable.Range(0, 4).Select(x => dest.GetPixel(x, 0).ToArgb()));
            }
        }
    }
}
