/*
 * Lets the user load a depth-over-time file through Helper, plot it, and pick time intervals for
 * LAS output. The chart's X axis holds OLE Automation dates, and Y holds depth. Clicking the chart
 * moves a cursor, which snaps Helper.CursorTime to the nearest loaded time; SetStart and SetEnd
 * then record begin and end in Helper. Intervals is a display copy of Helper.TimeIntervals,
 * refilled by UpdateIntervals after every change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using IOPath = System.IO.Path;
using WPF = System.Windows.Controls;
using Brideno;
using RalnoRia.Chart;
using Brideno.Chart;
using SkiaSharp;
using Microsoft.WindowsAPICodePack.Dialogs;
using Brideno.Controls;

namespace BrineNor
{
    public partial class LasDepthTimeSelectorWPF : UserControl, INotifyPropertyChanged
    {
        public new event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }

        private ChartCurve2D? DepthCurve;
        /// <summary>
        /// SetOnClick with no modifier key makes a plain click place the cursor.
        /// </summary>
        private ChartCursor ChartCursor = new ChartCursor { ClickModiferKey = ChartCursorModiferKey.None, SetOnClick = true };

        public LasDepthTimeSelectorHelper Helper { get; } = new LasDepthTimeSelectorHelper();


        public ObservableCollection<LasDepthTimeInterval> Intervals { get; } = new ObservableCollection<LasDepthTimeInterval>();

        public LasDepthTimeSelectorWPF()
        {
            InitializeComponent();
            Chart.ChartCursors.Add(ChartCursor);
            Chart.CursorPositionChanged += Chart_CursorPositionChanged;
            // X values are OLE Automation dates, so axis labels show them as times of day.
            Chart.XScaleValueToText = val => DateTime.FromOADate(val).ToLongTimeString();
            this.DataContext = this;
        }

        private void Chart_CursorPositionChanged(object? sender, ChartCursorPositionChangedEventArgs e)
        {
            double? pos = e.Cursor.Position;
            if (Helper.Times != null && pos != null)
            {
                // Picks the loaded time nearest to the cursor. Example: keys 10, 20 and 30 with
                // the cursor at 24 give distances 14, 4 and 6, so CursorTime becomes 20.
                Helper.CursorTime = Helper.Times.Keys.OrderBy(k => Math.Abs(pos.Value - k)).First();
            }
        }

        public int SelectedDepthTypeIndex { get; set; }
        /// <summary>
        /// The index is cast to the enum, so the order of the selector's items must match the order
        /// of the enum's values.
        /// </summary>
        public LasDepthTimeSelectorHelper.DepthLasType SelectedDepthType => (LasDepthTimeSelectorHelper.DepthLasType)SelectedDepthTypeIndex;

        public WindowCommand OpenCmd => new WindowCommand(OpenFile);

        private async void OpenFile()
        {
            if (await Helper.OpenDepthTimeFile(SelectedDepthType))
            {
                UpdateIntervals();
                // The plot is skipped for an empty file, because SetDepthGraphs calls Max and Min,
                // which throw on empty arrays.
                if (Helper.Times.Count>0)
                    SetDepthGraphs(Helper.Times);
            }
        }

        public WindowCommand SetStartCmd => new WindowCommand(SetStart);
        private void SetStart()
        {
            Helper.SetBegin();
        }

        public WindowCommand SetEndCmd => new WindowCommand(SetEnd);
        private void SetEnd()
        {
            Helper.SetEnd();
        }

        public WindowCommand AddSelectedCmd => new WindowCommand(AddSelected, CanAddSelected);
        private void AddSelected()
        {
            if (CanAddSelected())
            {
                Helper.TimeIntervals.Add(new LasDepthTimeInterval(Helper.BeginTime, Helper.EndTime, Helper.Times));
                UpdateIntervals();
            }
        }

        private bool CanAddSelected()
        {
            // Begin and end must be exact keys of Times; they are meant to come from the snapped
            // cursor.
            return Helper.Times != null && Helper.Times.ContainsKey(Helper.BeginTime) && Helper.Times.ContainsKey(Helper.EndTime);
        }

        private bool CanAddFull()
        {
            // At least two points are needed for an interval with distinct ends.
            return Helper.Times != null && Helper.Times.Count > 1;
        }

        public WindowCommand AddFullCmd => new WindowCommand(AddFull, CanAddFull);
        private void AddFull()
        {
            if (CanAddFull())
            {
                // Uses the first and last keys in the dictionary's enumeration order as the
                // interval's bounds.
                List<double> keys = Helper.Times.Keys.ToList();
                Helper.TimeIntervals.Add(new LasDepthTimeInterval(keys[0], keys[keys.Count - 1], Helper.Times));
                UpdateIntervals();
            }
        }

        private void UpdateIntervals()
        {
            Intervals.Clear();
            foreach (LasDepthTimeInterval info in Helper.TimeIntervals)
            {
                Intervals.Add(info);
            }
        }

        private void SetDepthGraphs(Dictionary<double, double> times)
        {
            double[] XArray = times.Keys.ToArray();
            double[] YArray = times.Values.ToArray();

            Chart.ClearCurves();

            DepthCurve = new ChartCurve2D("Depth", times.Count, SKColors.Blue, 2);
            Chart.AddCurve(DepthCurve);
            DepthCurve.SetData(XArray, YArray);

            // Depth is padded by 5% at each end. Example: depths 100..200 give a Y scale from 95
            // to 210.
            Chart.YScale.Max = YArray.Max() * 1.05;
            Chart.YScale.Min = YArray.Min() * 0.95;

            Chart.XScale.Max = XArray.Max();
            Chart.XScale.Min = XArray.Min();

            Chart.Build();
        }

        private void ClearMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Clears the helper's list too, not just the displayed copy.
            Helper.TimeIntervals.Clear();
            UpdateIntervals();
        }
    }
}
