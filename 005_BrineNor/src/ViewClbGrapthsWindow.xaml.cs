/*
 * Draws the calibration table of each curve, with source value on x and physical value on y. The
 * points appear both as labelled markers and as a connecting line. When the metrological constants
 * computed for a curve include an expression equal to metrExpr, ignoring case, that fitted
 * function is also drawn across the source range. Colors follow curve order, and the chart
 * auto-scales once the window has loaded.
 */
using System;
using System.Linq;
using System.Windows;

using System.Runtime.CompilerServices;

using Brideno;
using Brideno.Chart;
using Brideno.Registration;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для ViewClbGrapthsWindow.xaml
    /// </summary>
    public partial class ViewClbGrapthsWindow : Window
    {
        public ViewClbGrapthsWindow(CurveClbCollection clb, string metrExpr)
        {
            InitializeComponent();

            Chart.XScale.Auto = Chart.YScale.Auto = true;

            int i = 0;

            foreach (CurveClb c in clb.Collection)
            {
                System.Drawing.Color col = ColorCollection.GetColor(i++);

                ChartCurvePoints calPoints = new ChartCurvePoints(c.Name, col, 5, 2)
                {
                    ShowInLegend = false
                };

                // The arrays follow CalibrationInfo order, so the line joins the points in step
                // order, not sorted by x.
                double[] x = new double[c.CalibrationInfo.Length];
                double[] y = new double[c.CalibrationInfo.Length];


                for (int j = 0; j < c.CalibrationInfo.Length; j++)
                {
                    x[j] = c.CalibrationInfo[j].SourseValue;
                    y[j] = c.CalibrationInfo[j].PhisValue;
                    string ainfo = string.Format("Точка {0}\r\n{1} -> {2}", j+1, x[j], y[j]);
                    calPoints.AddPoint(x[j], y[j], ainfo);
                }


                ChartCurve2D  ch1 = new ChartCurve2D(c.Name, x.Length, col, 2);

                Chart.AddCurve(ch1);
                Chart.AddCurve(calPoints);

                ch1.SetData(x, y);

                foreach (MetrConstsEntry entry in CalcMetrConsts.CalcConsts(c.ToMetrTable(), false))
                {
                    if (entry.Expression.ToLower() == metrExpr.ToLower())
                    {
                        SetGraphics(entry, col, metrExpr + " для " + c.Name);
                    }
                }
            }

            Chart.Build();
        }

        /// <summary>
        /// Samples the fitted function at 100 points; any exception is logged and this curve is
        /// left out.
        /// </summary>
        private void SetGraphics(MetrConstsEntry e, System.Drawing.Color col, string name)
        {
            try
            {
                int points = e.CurveConstants.Calibration.CalibrationInfo.Length;

                double maxxval = double.MinValue, minxval = double.MaxValue;

                var vals = e.CurveConstants.Calibration.CalibrationInfo.Select(c => c.SourseValue);

                if (vals.Count() == 0)
                {
                    return;
                }

                maxxval = vals.Max();
                minxval = vals.Min();

                const int pts = 100;
                double[] x = new double[pts];
                double[] y = new double[pts];

                // Widens the range by about 10%: sources 10..50 give 9.09..55 and a step of 0.459,
                // and since i stops at 99 the last x is about 54.54.
                maxxval *= 1.1;
                minxval /= 1.1;

                double step = (maxxval - minxval) / pts;

                for (int i = 0; i < pts; i++)
                {
                    x[i] = minxval + step * i;
                    y[i] = e.Calculate(x[i]);
                }

                ChartCurve2D ch1 = new ChartCurve2D(name, pts, col, 2)
                {
                    ShowInLegend = false
                };

                Chart.AddCurve(ch1);

                ch1.SetData(x, y);
            }
            catch (Exception exc)
            {
                Logger.LogError("Не удалось отобразить графики:\r\n" + exc.Message, exc);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Chart.ScaleAuto();
        }
    }
}
