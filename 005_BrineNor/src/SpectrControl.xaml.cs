/*
 * Displays one group of spectra as curves on a chart, with selection windows and a click-placed
 * cursor. The constructor seeds selections from a spectrum's saved colors and windows, adds a
 * curve per visible spectrum and wires the chart events. SetData pushes new arrays into the curves
 * and caches them in LastData, which UpdateCursors reads to list each curve's value at the cursor.
 * Whenever selections change, they are rounded and copied into every visible spectrum's Windows as
 * clamped index pairs, and the windows panel is refreshed.
 */
using Brideno;
using Brideno.Chart;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BrineNor
{
    /// <summary>
    /// Interaction logic for SpectrControl.xaml
    /// </summary>
    public partial class SpectrControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for IsLogScale; writing it directly skips the notification and the chart's
        /// Y-scale switch.
        /// </summary>
        public bool _IsLogScale;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public SpectrControl(Spectr[] specs, int selectionCount, string group)
        {
            InitializeComponent();
            Spectrs = specs;
            Group = group;
            // Ends up as the last visible spectrum of the group in array order; its saved colors
            // and windows seed the selections.
            Spectr spc = null;
            foreach (var spectr in this.Spectrs)
            {
                if (spectr.Visible && spectr.WindowGroup == group)
                {
                    spc = spectr;
                }
            }
            if (selectionCount > 0)
            {
                // Selections are named "0", "1" and so on; a slot with no saved color gets
                // ColorCollection index i+1, and one with no saved window starts at 0..0.
                for (int i = 0; i < selectionCount; i++)
                {
                    System.Drawing.Color color = ColorCollection.GetColor(i + 1);
                    if (spc != null && i < spc.SelectionsColors.Count)
                    {
                        color = spc.SelectionsColors[i].Color;
                    }
                    int x = 0;
                    int y = 0;
                    if (spc != null && i < spc.Windows.Count)
                    {
                        x = spc.Windows[i].X;
                        y = spc.Windows[i].Y;
                    }
                    Chart.AddSelection(string.Format("{0}", i), RalnoRia.SystemColorToSolidBrushConverter.ColorToColor(color));
                    Chart.SetSelectionValues(string.Format("{0}", i), x, y);
                }
            }
            else
            {
                // Without selections, stale windows of the group are dropped so SpectrsWindow
                // computes no sums from them, and the windows panel is hidden.
                foreach (var spectr in this.Spectrs.Where(s => s.WindowGroup == group))
                {
                    spectr.Windows.Clear();
                }
                WindowsStackPanel.Visibility = Visibility.Collapsed;
            }

            Chart.SelectionChanged += Chart_SelectionChanged;
            // The item list shows the chart's own selection objects, so edits made through the
            // chart appear after a refresh.
            this.WindowsItemsControl.ItemsSource = Chart.Selections;

            foreach (var sp in Spectrs)
            {
                if (sp.Visible)
                {
                    var curve = new ChartCurve1D(sp.Name, sp.SpectrLength, sp.LineColor, 1d);
                    // MaxLen starts at 1 and grows to the longest visible spectrum, fixing the X
                    // axis to sample indices 0..MaxLen.
                    if (sp.SpectrLength > MaxLen)
                        MaxLen = sp.SpectrLength;
                    Curves[sp.Name] = curve;
                    Chart.AddCurve(curve);
                }
            }

            Chart.XScale.Auto = false;
            Chart.XScale.Min = 0;
            Chart.XScale.Max = MaxLen;

            Chart.ChartCursors.Add(ChartCursor);
            Chart.CursorPositionChanged += Chart_CursorPositionChanged;

            // The axis stays in sample indices and only the labels are scaled by Delta, e.g. index
            // 40 with Delta 0.5 maps to 20.
            Chart.XScaleValueToText = val => (val * (double)Delta).ToString(Brideno.Chart.ChartViewModel.CalcScaleFormat(Chart.XScale.Range));
            Chart.ChartMouseMove += Chart_ChartMouseMove;
            Chart.ChartMouseLeave += Chart_ChartMouseLeave;
            // The legend appears only when more than one curve was added.
            Chart.Model.LegendVisible = Chart.CurvesCount > 1;
            this.DataContext = this;
        }
        public string MouseCursorText
        {
            get; set;
        }

        private void Chart_ChartMouseLeave(object sender, EventArgs e)
        {
            MouseCursorText = "";
            OnPropertyChanged(nameof(MouseCursorText));
        }

        private void Chart_ChartMouseMove(object sender, ChartMouseMoveEventArgs e)
        {
            // Same index-to-unit scaling as the axis, rounded to a whole number: X 41.3 with Delta
            // 0.5 gives 20.65, shown as 21.
            MouseCursorText = String.Format("Позиция мыши: {0}", Math.Round(e.X * (double)Delta));
            OnPropertyChanged(nameof(MouseCursorText));
        }

        private void Chart_CursorPositionChanged(object sender, ChartCursorPositionChangedEventArgs e)
        {
            UpdateCursors();
        }

        private void Chart_SelectionChanged(object sender, EventArgs e)
        {
            // Snap selection edges to whole sample indices before they are stored as integer
            // windows.
            foreach (var sel in Chart.Selections)
            {
                sel.Start = Math.Round(sel.Start);
                sel.End = Math.Round(sel.End);
            }
            foreach (var spc in Spectrs)
            {
                // Each visible spectrum's Windows is rebuilt from all selections; with no
                // selections it is left as it is.
                if (spc.Visible && Chart.Selections.Count > 0)
                {
                    spc.Windows.Clear();
                    foreach (var sel in Chart.Selections)
                    {
                        var start = sel.Start;
                        var end = sel.End;
                        //i: от 0 до (длинаспектра-1)
                        {
                            // Clamp to 0..SpectrLength-1, e.g. length 256 with a selection from
                            // 300 to -5 becomes 255 and 0.
                            var sl = spc.SpectrLength;
                            if (start < 0)
                                start = 0;
                            if (end < 0)
                                end = 0;
                            if (start >= sl)
                                start = sl - 1;
                            if (end >= sl)
                                end = sl - 1;
                        }
                        // Stored as Point(min, max), so X is always the lower index: the example
                        // above is saved as (0, 255).
                        var min = Math.Min(start, end);
                        var max = Math.Max(start, end);
                        spc.Windows.Add(new System.Drawing.Point((int)min, (int)max));
                    }
                }
            }
            UpdateWindowsCursor();
        }

        /// <summary>
        /// Scaling factor from sample index to display units, taken from the first spectrum; 1 when
        /// there are none.
        /// </summary>
        private decimal Delta => Spectrs.Length > 0 ? Spectrs[0].Delta : 1;

        public Spectr[] Spectrs { get; }
        public string Group { get; }

        public bool IsLogScale { get { return _IsLogScale; }
            // The replacement of non-positive values in SetData applies only to arrays passed in
            // after this is set.
            set { _IsLogScale = value; OnPropertyChanged(nameof(IsLogScale)); Chart.SetYScaleType(value); } }

        public string CursorText { get; set; }
        public bool IsCursorVisible { get; set; }

        private bool AllowNegaiveScale
        {
            get
            {
                return Spectrs[0].AllowNegaiveScale;
            }
        }

        public class CursorValueItem
        {
            public string Name { get; set; }
            public string Value { get; set; }
            public Color Color { get; set; }
        }
        public ObservableCollection<CursorValueItem> CursorValueItems { get; set; } = new ObservableCollection<CursorValueItem>();
        /// <summary>
        /// Placed by a plain click with no modifier key; its position is a sample index read by
        /// UpdateCursors.
        /// </summary>
        ChartCursor ChartCursor = new ChartCursor() { SetOnClick = true, Name = "Cursor", ClickModiferKey = ChartCursorModiferKey.None };
        Dictionary<string, ChartCurve1D> Curves = new Dictionary<string, ChartCurve1D>();
        int MaxLen = 1;
        /// <summary>
        /// Most recent array per curve name, kept so cursor readouts can be recomputed when only
        /// the cursor moves.
        /// </summary>
        Dictionary<string, float[]> LastData = new Dictionary<string, float[]>();
        bool SelectionsEnabled = true;

        private void SetLastData(string name, float[] sp)
        {
            if (LastData.ContainsKey(name))
            {
                LastData[name] = sp;
            }
            else
            {
                LastData.Add(name, sp);
            }
        }

        public void DisableSelections()
        {
            // Turns off selection editing in the chart and makes ClearWindowsButtonClick return at
            // once; its button is hidden too.
            SelectionsEnabled = Chart.SelectionsEnabled = false;
            ClearWindowsButton.Visibility = Visibility.Collapsed;
        }

        public void SetData(RecSession ses, int depth)
        {
            foreach (var curve1d in Spectrs)
            {
                // Each spectrum reads the record at its own offset: depth 1000 with RecordPointCm
                // 150 reads depth 850. A null record skips that spectrum.
                var rd = ses.GetData(depth - curve1d.RecordPointCm);
                if (rd != null)
                {
                    if (rd.FloatArray.ContainsKey(curve1d.Name) && curve1d.Visible)
                    {
                        try
                        {
                            var data = rd.FloatArray[curve1d.Name];
                            // A log axis gets 1 in place of every value at or below 0; this edits
                            // the record's array in place.
                            if (IsLogScale)
                            {
                                for (int i = 0; i < data.Length; i++)
                                {
                                    if (data[i] <= 0)
                                    {
                                        data[i] = 1;
                                    }
                                }
                            }
                            // Failures inside the curve's SetData are ignored so the cache and the
                            // cursor readout still update.
                            try
                            {
                                if (Curves.ContainsKey(curve1d.Name))
                                {
                                    Curves[curve1d.Name].SetData(data);
                                }
                            }
                            catch
                            {
                            }

                            SetLastData(curve1d.Name, data);
                            UpdateCursors();
                        }
                        catch (IndexOutOfRangeException)
                        {
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Live counterpart of the playback overload: presence is checked in data.FloatArray, but
        /// the array comes from the spectrum's GetFloatArray on rd.
        /// </summary>
        public void SetData(RegData rd, RegistredData data)
        {
            foreach (var curve1d in Spectrs)
            {

                if (data.FloatArray.ContainsKey(curve1d.Name) && curve1d.Visible)
                {
                    try
                    {
                        var d = curve1d.GetFloatArray(rd);
                        // Same log-scale replacement as the other overload, applied to the array
                        // GetFloatArray returned.
                        if (IsLogScale)
                        {
                            for (int i = 0; i < d.Length; i++)
                            {
                                if (d[i] <= 0)
                                {
                                    d[i] = 1;
                                }
                            }
                        }
                        try
                        {
                            if (Curves.ContainsKey(curve1d.Name))
                            {
                                Curves[curve1d.Name].SetData(d);
                            }
                        }
                        catch
                        {
                        }

                        SetLastData(curve1d.Name, d);
                        UpdateCursors();
                    }
                    catch (IndexOutOfRangeException)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the cursor list and text from scratch on each call using only cached arrays, so
        /// curves with no data yet are left out.
        /// </summary>
        void UpdateCursors()
        {
            if (LastData == null)
                return;
            CursorValueItems.Clear();
            string text = "";
            foreach (var curve1d in Spectrs)
            {
                if (curve1d.Visible)
                {
                    if (ChartCursor.Position.HasValue)
                    {
                        if (LastData.ContainsKey(curve1d.Name))
                        {
                            // The cursor position is rounded to a sample index; a position outside
                            // an array's length gives no entry for that curve.
                            int pos = (int)Math.Round(ChartCursor.Position.Value);
                            float[] data = LastData[curve1d.Name];
                            if (pos >= 0 && pos < data.Length)
                            {
                                // The label uses each spectrum's own Delta: position 12 with Delta
                                // 2 is labelled at 24, and a value of 3.456 shows as 3.46.
                                text += string.Format("{0}[{1}]={2}; ", curve1d.Name, (pos * curve1d.Delta), Math.Round(data[pos], 2));
                                CursorValueItems.Add(new CursorValueItem()
                                {
                                    Name = string.Format("{0}[{1}]", curve1d.Name, (pos * curve1d.Delta)),
                                    Value = Math.Round(data[pos], 2).ToString(),
                                    Color = RalnoRia.SystemColorToSolidBrushConverter.ColorToColor(curve1d.LineColor),
                                });
                            }
                        }
                    }
                }
            }
            CursorText = text;
            // The readout is visible only when at least one curve produced an entry.
            IsCursorVisible = CursorText.Length > 0;
            OnPropertyChanged(nameof(CursorText));
            OnPropertyChanged(nameof(IsCursorVisible));
        }

        /// <summary>
        /// Y returns to automatic range while X is pinned again to 0..MaxLen, as in the
        /// constructor.
        /// </summary>
        private void ScaleAutoButtonClick(object sender, RoutedEventArgs e)
        {
            Chart.YScale.Auto = true;

            Chart.XScale.Auto = false;
            Chart.XScale.Min = 0;
            Chart.XScale.Max = MaxLen;
        }

        private void ScaleMinusButtonClick(object sender, RoutedEventArgs e)
        {
            Chart.YScaleMinus();
        }

        private void ScalePlusButtonClick(object sender, RoutedEventArgs e)
        {
            Chart.YScalePlus();
        }
        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// The clicked panel's Tag identifies the selection; the dialog starts from its edges
        /// truncated to integers.
        /// </summary>
        private void WindowStackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var sp = sender as StackPanel;
            if (sp != null)
            {
                var sel = sp.Tag as ChartSelection;
                if (sel != null)
                {
                    SpecrtWindowParamsWindow win = new SpecrtWindowParamsWindow((int)sel.Start, (int)sel.End);
                    win.Owner = Window.GetWindow(this);
                    if (win.ShowDialog() == true)
                    {
                        // After OK the chart selection is moved, the list redrawn, and the
                        // selection handler rerun so every visible spectrum's Windows is rebuilt
                        // and clamped.
                        this.Chart.SetSelectionValues(sel.Name, win.FromValue, win.ToValue);
                        this.WindowsItemsControl.Items.Refresh();
                        Chart_SelectionChanged(sender, EventArgs.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// Only the first spectrum's window count decides the panel's visibility; with no spectra
        /// it is left unchanged.
        /// </summary>
        private void UpdateWindowsCursor()
        {
            WindowsItemsControl.Items.Refresh();
            foreach (var spc in Spectrs)
            {
                WindowsStackPanel.Visibility = spc.Windows.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                break;
            }
        }
        private void ClearWindowsButtonClick(object sender, RoutedEventArgs e)
        {
            if (!SelectionsEnabled)
                return;
            // Each selection is collapsed to 0..0 rather than removed, so its slot and color stay
            // for later edits.
            foreach (var sel in this.Chart.Selections)
            {
                sel.Start = sel.End = 0;
            }
            // Windows are cleared only for visible spectra and only when selections exist; the
            // panel then hides if the first spectrum has none.
            foreach (var spc in Spectrs)
            {
                if (spc.Visible && Chart.Selections.Count > 0)
                {
                    spc.Windows.Clear();
                }
            }
            UpdateWindowsCursor();
        }
    }
}
