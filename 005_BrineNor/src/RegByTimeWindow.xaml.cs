/*
 * Runs a time-based registration window made of a rolling chart of every planshet curve, a cursor
 * that reads values off the chart, and commands that forward to RegByTimeHelper. The helper
 * receives OnAddPoint as its callback, so each new point arrives here, goes to the matching chart
 * curve and may shift the time axis; the helper's AllPointsAdded event then rebuilds the chart.
 * Shift-click places a cursor, and while a cursor exists the axis stops following new data. A
 * normal close only hides the window; RealClose actually closes it.
 */
using Brideno;
using Brideno.Chart;
using Brideno.Registration;
using Registration3;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для RegByTimeWindow.xaml
    /// </summary>
    public partial class RegByTimeWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs( propertyName ));
        }

        public RegByTimeHelper Helper { get; set; }
        private string _CursorText;
        
        private const int PointsCountLimit = 10000;

        /// <summary>
        /// Static, so the list of wrapped mode values is built once and shared by every instance of
        /// the window.
        /// </summary>
        private static List<EnumItem<RegByTimeMode>> _ModesList = Enum.GetValues(typeof(RegByTimeMode)).Cast<RegByTimeMode>().Select(i => new EnumItem<RegByTimeMode>(i)).ToList();
        public List<EnumItem<RegByTimeMode>> ModesList
        {
            get { return _ModesList; }
        }

        public bool StretcVisible
        {
            get { return SelectedMode.Value == RegByTimeMode.AutoOneFile; }
        }

        public bool StartStopEnabled
        {
            get { return SelectedMode.Value == RegByTimeMode.Manual; }
        }

        public EnumItem<RegByTimeMode> SelectedMode
        {
            get
            {
                // The selected mode is stored in the shared Reg3Config instance rather than in the
                // window, so the getter always reflects the saved configuration.
                return ModesList.FirstOrDefault(m => m.Value == Brideno.Reg3Config.Instance.RegByTimeMode);
            }
            set
            {
                Brideno.Reg3Config.Instance.RegByTimeMode = value.Value;
                // The setter saves the configuration at once, then refreshes the two bindings that
                // depend on the mode and lets the helper apply the new mode.
                Brideno.Reg3Config.Save();
                OnPropertyChanged("StartStopEnabled");
                OnPropertyChanged("StretcVisible");
                Helper.ApplyRegMode();
            }
        }

        List<ChartCurveRolling> ChartCurves = new List<ChartCurveRolling>();

        public RegByTimeWindow(Planshet plt, PriborConfig cfg, IRegistration registration)
        {
            InitializeComponent();
            OpenWindowsHelper.LimitWindowHeight(this);
            // The helper reports each point through OnAddPoint, which finds the target chart curve
            // in ChartCurves by curve name.
            Helper = new RegByTimeHelper(plt, cfg, registration, OnAddPoint);
            foreach (var curve in plt.LineCurves)
            {
                // знакомлю кривую графика с нашей кривой
                var cv = new ChartCurveRolling(curve.Name, curve.LineColor, curve.LineWidth);
                cv.CountStart = curve.Count_Start;
                cv.ValueCost = curve.Value_Cost;
                // Both visibility and the legend entry follow the curve's VisibleInRegByTime flag.
                cv.IsVisible = cv.ShowInLegend = curve.VisibleInRegByTime;
                ChartCurves.Add(cv);
                Chart.AddCurve(cv);
            }
            Chart.XScaleValueToText = val =>
            {
                var dt = DateTime.FromOADate(val);
                return dt.ToLongTimeString();
            };
            Chart.YScale.Auto = true;
            Chart.XScale.Auto = false;
            Chart.XScale.Min = DateTime.Now.ToOADate();
            // The initial time axis covers one minute from now, expressed as OLE Automation dates.
            Chart.XScale.Max = DateTime.Now.AddMinutes(1).ToOADate();
            // The cursor is placed by clicking with Shift held.
            ChartCursor = new ChartCursor() { ClickModiferKey = ChartCursorModiferKey.Shift, SetOnClick = true };
            Chart.CursorPositionChanged += Chart_CursorPositionChanged;
            Chart.CursorPositionRemoved += Chart_CursorPositionRemoved;
            Chart.ChartCursors.Add(ChartCursor);
            Helper.ForceHideWinow += Helper_ForceHideWinow;
            Helper.ForceShowWindow += Helper_ForceShowWindow;
            Helper.AllPointsAdded += Helper_AllPointsAdded;
            DataContext = this;
            Registration = registration;
        }

        private void Helper_AllPointsAdded(object sender, EventArgs e)
        {
            Chart.Build();
        }

        private void Helper_ForceShowWindow(object sender, EventArgs e)
        {
            Show();
            Activate();
        }

        private void Helper_ForceHideWinow(object sender, EventArgs e)
        {
            Hide();
        }

        private void Chart_CursorPositionRemoved(object sender, ChartCursorPositionChangedEventArgs e)
        {
            // Removal goes through the same path as a move, so HasCursor and CursorText are
            // refreshed from whatever position the event carries.
            Helper.CurrentCursor = e.Cursor.Position;
            CursorWasSet();
        }

        public string CursorText
        {
            get { return _CursorText; }
            set { _CursorText = value; OnPropertyChanged("CursorText"); }
        }

        /// <summary>
        /// While this is true, OnAddPoint stops moving the time axis, so the view stays where the
        /// cursor is.
        /// </summary>
        public bool HasCursor => Helper.CurrentCursor != null;

        private void CursorWasSet()
        {
            OnPropertyChanged("HasCursor");
            if (Helper.CurrentCursor != null && Helper.Curves.Count > 0)
            {                
                // The cursor time is matched to the nearest point of the first helper curve's
                // chart data. With X values 10, 20 and 30 and a cursor at 24, the distances are
                // 14, 4 and 6, so index 1 wins; a tie keeps the earlier index because the
                // comparison is strict.
                double time = Helper.CurrentCursor.Value;
                string firsrCurve = Helper.Curves[0].Curve.Name;
                int ind = 0;
                double minTime = double.MaxValue;
                var points = ChartCurves.FirstOrDefault( c => c.CurveName == firsrCurve ).Points;
                for (int i=0;i<points.Count;i++)
                {
                    var delt = Math.Abs(points[i].X - time);
                    if (delt < minTime)
                    {
                        minTime = delt;
                        ind = i;
                    }
                }
                // The same index is read from each matching chart curve, and a curve with no more
                // than ind points keeps its previous value.
                foreach (var it in Helper.Curves)
                {
                    var chCurve = ChartCurves.FirstOrDefault(c => c.CurveName == it.Curve.Name);
                    if (chCurve != null && chCurve.Points.Count > ind)
                        it.Value = chCurve.Points[ind].Y;
                }
                var dt = DateTime.FromOADate(time);
                CursorText = "Курсор: " + dt.ToShortDateString() + "  " + dt.ToLongTimeString();
            }
            else CursorText = "";
        }
        
        private void CursorRemoved()
        {
            CursorText = "";
        }

        private void Chart_CursorPositionChanged(object sender, ChartCursorPositionChangedEventArgs e)
        {
            Helper.CurrentCursor = e.Cursor.Position;
            CursorWasSet();
        }

        ChartCursor ChartCursor { get; set; }

        private void OnAddPoint(string name, double x, double y)
        {
            // Points with a NaN coordinate are dropped before they can move the axis or reach a
            // curve.
            if (double.IsNaN(x) || double.IsNaN(y)) return;
            Chart.XScale.Auto = false;
            var scale = Chart.XScale;
            double time = x;
            // The axis follows new data only when no cursor is set and the helper is watching the
            // graph, and it jumps only once a point falls outside the visible range.
            if (HasCursor == false && Helper.IsWatchGraph)
            {
                if (time > scale.Max || time < scale.Min )
                {
                    UpdateScale(time);
                }
            }
            var crv = ChartCurves.FirstOrDefault(c => c.CurveName == name);
            var lc = Helper.Curves.FirstOrDefault(c => c.Curve.Name == name)?.Curve;
            // A point is stored only if its name exists both in the chart curves and in the
            // helper's curve list; AddPoint also receives the 10000-point limit.
            if (crv != null && lc != null)
            {
                crv.AddPoint(x, y, PointsCountLimit);
            }
        }

        public WindowCommand StartCmd
        {
            get
            {
                // Each getter builds a new command object around the helper call.
                return new WindowCommand(async () => await Helper.Start(), null);
            }
        }

        public WindowCommand StopCmd
        {
            get
            {
                return new WindowCommand(async () => await Helper.Stop(), null);
            }
        }

        public WindowCommand AddValuesCmd
        {
            get
            {
                return new WindowCommand(Helper.AddValues, null);
            }
        }

        public WindowCommand SaveValuesCmd
        {
            get
            {
                return new WindowCommand(async () => await Helper.SaveValue(), null);
            }
        }

        public IRegistration Registration { get; }

        private bool RealClosing = false;

        public void RealClose()
        {
            // The flag lets Window_Closing tell a real close apart from the user pressing the
            // close button.
            RealClosing = true;
            Close();
        }

        private async void Window_Closing(object sender, CancelEventArgs e)
        {
            // On a real close the event is not cancelled, so the window closes while the helper is
            // closed asynchronously.
            if (RealClosing) {
                await Helper.Close();
                return;
            }
            // Any other close is cancelled. While time registration runs, the window stays open
            // and shows a message; otherwise it is only hidden, and the helper can show it again.
            e.Cancel = true;
            if (Registration.TimeRegistring)
            {
                RalnoRia.MessageBoxWindow.Message("Stop recording first".Loc("Остановите запись перед закрытием окна.", "Aynanı bağlamazdan əvvəl, yazını dayandırın."), this.Title);
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// Обновляем масштаб по времени, чтобы с последней точкой был минимальный отступ
        /// </summary>
        private void UpdateScale(double time)
        {
            var scale = Chart.XScale;
            // With TimeDiff 10, the axis runs from time − 2 to time + 10. That leaves the newest
            // point one sixth of the width from the left edge, with room for new data on its
            // right.
            scale.Min = time - Helper.TimeDiff / 5;
            scale.Max = time + Helper.TimeDiff;          
            Chart.Build();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        private void VisibleCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var chk = sender as System.Windows.Controls.CheckBox;
            if (chk != null)
            {
                var dcurve = chk.Tag as CurveChecketItem;
                if (dcurve != null)
                {
                    var ch_curve = ChartCurves.FirstOrDefault(c => c.CurveName == dcurve.Curve.Name);
                    if (ch_curve != null)
                    {
                        // Copies the flag of the tagged curve item to the chart curve's visibility
                        // and legend entry, then rescales Y and redraws.
                        ch_curve.ShowInLegend = ch_curve.IsVisible = dcurve.Curve.VisibleInRegByTime;
                        Chart.ScaleYAuto();
                        Chart.Build();
                    }
                }
            }
        }

        /// <summary>
        /// Clears every chart curve, then feeds each helper curve 10000 points one second apart
        /// with values from 500 to 509 through the normal OnAddPoint path.
        /// </summary>
        private void Test()
        {
            foreach(var cur in ChartCurves)
            {
                cur.Points.Clear();
            }            
            var count = PointsCountLimit;
            var dt = DateTime.Now;
            Random r = new Random();
            Chart.XScale.Min = DateTime.Now.ToOADate();
            Chart.XScale.Max = DateTime.Now.AddSeconds(count).ToOADate();            
            for(int i=0;i<count;i++)
            {
                dt = dt.AddSeconds(1);
                foreach (var it in Helper.Curves)
                {
                    OnAddPoint(it.Curve.Name, dt.ToOADate(), 500 + r.Next(10));
                }
            }
        }

        private void RootWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Chart.SetCursorPosition(null, ChartCursor);
            }
        }

        private void TimeDiffDecimalUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Changing TimeDiff recentres the axis on the last graph point, using the new width.
            UpdateScale(Helper.LastGraphPointTime.ToOADate());
        }
    }
}
