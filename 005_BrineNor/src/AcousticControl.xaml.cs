/*
 * Shows one acoustic waveform from an Acoustic object in a WPF chart and lets the user zoom and
 * pan it from the keyboard. The constructor builds the curve, a blue "Win" selection whose edges
 * are written back into Acoustic.WindowStart and WindowEnd, and a Ctrl+click cursor. Callers push
 * samples through SetData and can add a gray "Analize" selection or named cursors. Scale helpers
 * only change axis bounds and turn off auto-scaling, so the chart redraws only after a later
 * MainChart.Build call, as ProcessScaleKeys and the menu handler do.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RalnoRia.Chart;
using Brideno.Chart;
using Brideno.Registration;
using SkiaSharp;
using ChartAxisScale = Brideno.Chart.ChartAxisScale;

namespace BrineNor
{

 public partial class AcousticControl : UserControl,  INotifyPropertyChanged, IAcousticControl
 {
  public event PropertyChangedEventHandler PropertyChanged;

  protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
  {
   PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
  }


  ChartCurve1D Curve { get; set; }
  public Acoustic Acoustic { get; }

  string _StatusText;
  /// <summary>
  /// StatusVisible is derived from StatusText, so both changes are raised for bindings to refresh.
  /// </summary>
  public string StatusText { get => _StatusText; set { _StatusText = value;  OnPropertyChanged(); OnPropertyChanged("StatusVisible"); } }

  public bool StatusVisible => !string.IsNullOrEmpty(StatusText);

  bool _IsWarningVisible;
  public bool IsWarningVisible { get => _IsWarningVisible; set { _IsWarningVisible = value; OnPropertyChanged(); } }

  public AcGraphInfo AcGraphInfo { get; set; } = new AcGraphInfo();

  ChartCursor MainCursor = new ChartCursor() { ClickModiferKey = ChartCursorModiferKey.Ctrl, SetOnClick = true, Color = SKColors.Black };

  public AcousticControl(Acoustic acoustic)
  {
   InitializeComponent();

   Acoustic = acoustic;

   Curve = new ChartCurve1D(Acoustic.Name, acoustic.WaveSize, Acoustic.LineColor, 1);
   MainChart.AddCurve(Curve);

   MainChart.AddSelection("Win", System.Windows.Media.Colors.Blue);
   MainChart.SelectionChanged += Chart_SelectionChanged;
   // Turns a sample index into a time label: index times Delta plus WaveStartMks, cut to an int,
   // then the units. With val 100, Delta 0.5 and WaveStartMks 20, the label is "70" followed by
   // WaveUnits.
   MainChart.XScaleValueToText = val => ((int)(val * (double)acoustic.Delta + acoustic.WaveStartMks)).ToString() + acoustic.WaveUnits;


   MainChart.ChartCursors.Add(MainCursor);

   // Lets the XAML bind to StatusText, StatusVisible and IsWarningVisible on this control.
   DataContext = this;
  }

  /// <summary>
  /// Does nothing when the chart has no "Win" selection.
  /// </summary>
  public void SetWindowsSelection(double start, double end)
  {
   var win = GetWindowSelection();
   if (win != null)
   {
    MainChart.SetSelectionValues("Win", start, end);
   }
  }

  private void Chart_SelectionChanged(object sender, EventArgs e)
  {
   var sel = sender as ChartSelection;
   if (sel != null && sel.Name == "Win")
   {
    // Math.Round uses banker's rounding, so 12.5 becomes 12 and 13.5 becomes 14.
    Acoustic.WindowStart = (int)Math.Round(sel.Start);
    Acoustic.WindowEnd = (int)Math.Round(sel.End);
   }
  }

  public bool SelectionsEnabled { get => MainChart.SelectionsEnabled; set => MainChart.SelectionsEnabled = value; }


  /// <summary>
  /// Returns null when no selection with this name exists, otherwise its start and end in sample
  /// units.
  /// </summary>
  public (double, double)? GetWindowSelection()
  {
   var sel = MainChart.Selections.FirstOrDefault(s => s.Name == "Win");
   return sel == null ? null : ((sel.Start, sel.End));
  }
  public (double, double)? GetAnalizeSelection()
  {
   var sel = MainChart.Selections.FirstOrDefault(s => s.Name == "Analize");
   return sel == null ? null : ((sel.Start, sel.End));
  }

  public void SetAnalizeSelection(double start, double end)
  {
   // Removing first keeps at most one "Analize" selection on the chart.
   RemoveAnalizeSelection();
   MainChart.AddSelection("Analize", System.Windows.Media.Colors.Gray);
   MainChart.SetSelectionValues("Analize", start, end);
  }

  public void RemoveAnalizeSelection()
  {
   MainChart.RemoveSelection("Analize");
  }

  public float[] FloatData { get; set; }

  public void SetData(float[] data)
  {
   FloatData = data;
   Curve.SetData(data);
  }

  public int MaxAcValue { get; set; }

  private void DefaultScaleMenuItem_Click(object sender, RoutedEventArgs e)
  {
   GraphScaleDefault();
   MainChart.Build();
  }

  /// <summary>
  /// Sets X to the whole wave and Y to plus or minus MaxAcValue. It does not redraw, so callers
  /// must call Build.
  /// </summary>
  public void GraphScaleDefault()
  {
   var maxValue = MaxAcValue;
   MainChart.XScale.Auto = false;
   MainChart.XScale.Min = 0;
   MainChart.XScale.Max = Acoustic.WaveSize;
   MainChart.YScale.Auto = false;
   MainChart.YScale.Min = -maxValue;
   MainChart.YScale.Max = maxValue;
  }


  public bool ProcessScaleKeys(string keyStr, bool isControl, bool isAlt)
  {
   // Maps the key name to a Key value. An unknown name gives Key.None, which matches no branch, so
   // the method returns false and nothing is redrawn.
   var key = Enum.GetValues(typeof(Key)).Cast<Key>().FirstOrDefault(k => k.ToString() == keyStr);
   var res = ProcScaleKeys(key, isControl, isAlt);
   if (res)
    MainChart.Build();
   return res;
  }

  /// <summary>
  /// Ctrl and Alt checks must come before the plain-key checks, which ignore modifiers. Otherwise
  /// Ctrl+Add would zoom Y instead of X. Plain keys move by 5% of the span, Alt+arrows by 1%
  /// divided by 25.
  /// </summary>
  bool ProcScaleKeys(Key keys, bool isControl, bool isAlt)
  {
   var ctrl = MainChart;

   int diff = 5;

   Console.WriteLine($"{keys} isAlt={isAlt}");

   // A negative percent lowers XScale.Max, which zooms in.
   if ((keys == Key.Add && isControl) || (keys == Key.OemPlus && isControl)) //AddControl
   {
    ChangeGraphScaleX(ctrl.XScale, -diff);
    return true;
   }

   if ((keys == Key.Subtract && isControl) || (keys == Key.OemMinus && isControl)) //SubControl
   {
    ChangeGraphScaleX(ctrl.XScale, diff);
    return true;
   }

   if (keys == Key.Left && isAlt) //LeftAlt
   {
    MoveGraph(ctrl.XScale, 1, true);
    return true;
   }

   if (keys == Key.Right && isAlt) //RightAlt
   {
    MoveGraph(ctrl.XScale, -1, true);
    return true;
   }

   if (keys == Key.Up && isAlt) //UpAlt
   {
    MoveGraph(ctrl.YScale, -1, true);
    return true;
   }

   if (keys == Key.Down && isAlt) //DownAlt
   {
    MoveGraph(ctrl.YScale, 1, true);
    return true;
   }

   if (keys == Key.Add || keys == Key.OemPlus) //Add
   {
    ChangeGraphScaleY(ctrl.YScale, -diff);
    return true;
   }

   if (keys == Key.Subtract || keys == Key.OemMinus) //Sub
   {
    ChangeGraphScaleY(ctrl.YScale, diff);
    return true;
   }

   if (keys == Key.Left) //Left
   {
    MoveGraph(ctrl.XScale, diff, false);
    return true;
   }

   if (keys == Key.Right) //Right
   {
    MoveGraph(ctrl.XScale, -diff, false);
    return true;
   }

   if (keys == Key.Up) //Up
   {
    MoveGraph(ctrl.YScale, -diff, false);
    return true;
   }

   if (keys == Key.Down) //Down
   {
    MoveGraph(ctrl.YScale, diff, false);
    return true;
   }

   if ((keys == Key.D0 && isControl) || (keys == Key.NumPad0 && isControl)) //0control
   {
    GraphScaleDefault();
    return true;
   }

   return false;
  }
  private double CalcGraphScaleDiff(ChartAxisScale scale, double percent)
  {
   // Gives a percent of the current span. With Min 0, Max 1000 and percent 5, the result is 50.
   return ((scale.Max - scale.Min) * percent) / 100;
  }

  /// <summary>
  /// Changes both edges around the centre. With a span of 200 and percent -5, val is -10, so Min
  /// rises by 10 and Max falls by 10.
  /// </summary>
  private void ChangeGraphScaleY(ChartAxisScale scale, double percent)
  {
   var val = CalcGraphScaleDiff(scale, percent);
   scale.Min -= val;
   scale.Max += val;
   scale.Auto = false;
  }
  /// <summary>
  /// Only Max moves, so the left edge stays fixed while zooming.
  /// </summary>
  private void ChangeGraphScaleX(ChartAxisScale scale, double percent)
  {
   var val = CalcGraphScaleDiff(scale, percent);
   scale.Max += val;
   scale.Auto = false;
  }
  /// <summary>
  /// With a span of 1000 and percent 1, diff is 10, and fine mode cuts it to 0.4.
  /// </summary>
  private void MoveGraph(ChartAxisScale scale, double percent, bool fine = false)
  {
   var diff = CalcGraphScaleDiff(scale, percent);
   if (fine)
    diff = diff / 25;
   scale.Min += diff;
   scale.Max += diff;
   scale.Auto = false;
  }

  /// <summary>
  /// Creates the named cursor on first use. It cannot be set by clicking and is built before it is
  /// positioned.
  /// </summary>
  public void SetCostumCursor(double v, string name, SKColor color)
  {
   var cur = MainChart.ChartCursors.FirstOrDefault(c => c.Name == name);
   if (cur == null)
   {
    cur = new ChartCursor { Name = name, Color = color, SetOnClick = false };
    MainChart.ChartCursors.Add(cur);
    MainChart.Build();

   }
   MainChart.SetCursorPosition(v, name);
  }

  public double? CurrentCursor => MainCursor.Position;

  public event EventHandler<ChartCursorPositionChangedEventArgs> CursorPositionChanged;

  private void MainChart_CursorPositionChanged(object sender, ChartCursorPositionChangedEventArgs e)
  {
   // Raises the event again with this control as the sender.
   CursorPositionChanged?.Invoke(this, e);
  }
 }

}
