/*
 * Shows a calibration measurement model as a results grid plus a rolling time chart. The
 * constructor subscribes to the model's events, builds one grid column per curve name and attaches
 * chart curves that the model itself fills with points. After that, the model's NewPoint event
 * rebuilds the chart and NewMeasure restarts the time window. The buttons only forward to the
 * model's Start, Stop and SaveTXT.
 */
using Brideno;
using Brideno.Chart;
using RalnoRia.Chart;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для MetrolTableLorronoWindow.xaml
    /// </summary>
    public partial class MetrolTableLorronoWindow : Window
    {
        private MetrolTableLorronoModel Model;

        public MetrolTableLorronoWindow(MetrolTableLorronoModel model)
        {
            InitializeComponent();
            Model = model;
            Model.NewValue += Model_NewValue;
            Model.NewPoint += Model_NewPoint;
            Model.NewMeasure += Model_NewMeasure;
            DataContext = Model;
            // Builds columns and chart curves from Model.Curves and Model.Planshet, so both must
            // already be set on the model when the window is created.
            ApplyGridView();
            Chart.YScale.Max = 1;
            Chart.YScale.Auto = true;
            Chart.XScaleValueToText = val =>
            {
                var dt = DateTime.FromOADate(val);
                return dt.ToLongTimeString();
            };
        }
        private void Model_NewMeasure(object sender, EventArgs e)
        {
            ResetXScale();
        }

        private void Model_NewPoint(object sender, EventArgs e)
        {
            // The X axis jumps rather than scrolls: once the current time passes the right edge,
            // the window restarts at now and covers the next XRange seconds.
            if (DateTime.Now.ToOADate() > Chart.XScale.Max) ResetXScale();
            Chart.Build();
        }

        private void Model_NewValue(object sender, NewValueEventArgs e)
        {            
        }

        private void ApplyGridView()
        {
            Results_GridView.Columns.Clear();
            foreach(var curveName in Model.Curves)
            {
                GridViewColumn gvc = new GridViewColumn()
                {
                    Width = 100,
                    Header = curveName,
                    DisplayMemberBinding = new Binding("CurveValues[" + curveName + "]")
                };
                Results_GridView.Columns.Add(gvc);
                var curve = Model.Planshet.LineCurves.FirstOrDefault(c => c.Name == curveName);
                if(curve != null)
                {
                    var chartCurve = new ChartCurveRolling(curveName, curve.LineColor, curve.LineWidth);
                    Chart.AddCurve(chartCurve);
                    // Adding the curve to RollingCurves is what lets the model push live values
                    // into it; names absent from Planshet.LineCurves get a grid column but no
                    // chart curve.
                    Model.RollingCurves.Add(chartCurve);
                }
            }
            Results_GridView.Columns.Add(new GridViewColumn()
            {
                Width = 70,
                Header = "Физ. знач.",
                DisplayMemberBinding = new Binding("PhisValueName")
            });
            ResetXScale();
        }

        private void ResetXScale()
        {
            Chart.XScale.Auto = false;
            Chart.XScale.Min = DateTime.Now.ToOADate();
            // Times are OLE Automation dates measured in days, so with XRange 30 the visible span
            // is 30/86400 of a day.
            Chart.XScale.Max = DateTime.Now.AddSeconds(Model.XRange).ToOADate();
        }

        private void StartStopButton_Click(object sender, RoutedEventArgs e)
        {
            ResetXScale();
            // Start raises NewMeasure, which resets the scale once more through Model_NewMeasure.
            Model.Start();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Model.Stop();
        }

        private async void SaveTXTButton_Click(object sender, RoutedEventArgs e)
        {
            await Model.SaveTXT();
        }
    }
}
