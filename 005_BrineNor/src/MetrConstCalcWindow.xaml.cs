/*
 * Window that turns a calibration table of "x value" or "x y value" rows into metrological
 * constant sets, plots the selected set and passes it on to a plot curve, metrology, Excel or the
 * clipboard. Table text enters through SetTable, either at construction from the last table stored
 * in UserSettings or from a file, and fills CalibItems. GetStringTable writes the rows back into
 * that same text form for saving, and CalcMetrConsts.CalcConsts turns it into ConstsEntries.
 * Selecting an entry refreshes ConstsVisible and, in 2D mode only, the chart. The export actions
 * read Planshet, SetDate and DateToSet at click time.
 */
using Brideno;
using Brideno.Chart;
using Brideno.Registration;
using RalnoRia;
using SkiaSharp;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using Brideno.Office;
using CalibItem = Brideno.Dialogs.TenseCalibrationForm.CalibItem;

namespace BrineNor
{
  public partial class MetrConstCalcWindow : Window, System.ComponentModel.INotifyPropertyChanged
  {
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName fills in the calling property's name, so the setters below can call this
    /// with no argument.
    /// </summary>
    protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }
    public ObservableCollection<CalibItem> CalibItems { get; set; } = new ObservableCollection<CalibItem>();
    public ObservableCollection<MetrConstsEntry> ConstsEntries { get; set; } = new ObservableCollection<MetrConstsEntry>();
    public DateTime DateToSet { get; set; } = DateTime.Now;
    public MetrConstCalcWindow()
    {
      InitializeComponent();
      OpenWindowsHelper.LimitWindowHeight(this);
      // The key is built from this.ToString(), the same key ApplyConstsButton_Click writes to, and
      // only a stored string is restored.
      object ltable = UserSettings.Get($"{this.ToString()}_LastCalibrationTable");
      if (ltable is string stable)
      {
        SetTable(stable);
      }
      // Set after SetTable, so the bindings pick up the restored rows and ThreeD straight away.
      DataContext = this;
    }

    private void SetTable(string table)
    {
      // Splitting on '\r' leaves a leading '\n' on each line after the first when lines end in
      // "\r\n"; the Trim below strips it.
      var strings = table.NormDecimal().Replace("\t", " ").Split(new[] { '\r' });
      CalibItems.Clear();
      // Shadows the field; it becomes true if any three-column row parses. Rows with another
      // column count, or with any value that fails to parse, are dropped without notice. For
      // example, "1 2" gives SourceX=1 and Value=2, while "1 2 3" gives SourceX=1, SourceY=2 and
      // Value=3.
      bool _ThreeD = false;
      foreach (var str in strings)
      {
        double v = 0;
        double x = 0;
        double y = 0;
        var chars = str.Trim(new[] { '\n' }).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (chars.Length == 2)
        {
          if (double.TryParse(chars[0], out x)
            && double.TryParse(chars[1], out v))
          { CalibItems.Add(new CalibItem { SourceX = x, Value = v }); }
        }
        if (chars.Length == 3)
        {
          if (double.TryParse(chars[0], out x)
            && double.TryParse(chars[1], out y)
            && double.TryParse(chars[2], out v))
          {
            CalibItems.Add(new CalibItem { SourceX = x, SourceY = y, Value = v });
            _ThreeD = true;
          }
        }
      }
      // Assigned through the property so bindings get PropertyChanged.
      ThreeD = _ThreeD;
    }

    public Planshet Planshet { get; set; }

    public bool SetDate { get; set; }

    private bool _ThreeD = false;
    public bool ThreeD
    {
      get
      {
        return _ThreeD;
      }
      set
      {
        _ThreeD = value;
        OnPropertyChanged();
      }
    }
    private bool _AvgTemp = false;
    public bool AvgTemp
    {
      get
      {
        return _AvgTemp;
      }
      set
      {
        _AvgTemp = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Rows whose ToLine returns null are skipped. The "\r\n" endings match the '\r' split in
    /// SetTable, so saved text loads back.
    /// </summary>
    private string GetStringTable()
    {
      string s = "";
      foreach (var item in CalibItems)
      {
        string l = item.ToLine(ThreeD);
        if (l != null)
          s += l + "\r\n";
      }
      return s;
    }

    private void AddButton_Click(object sender, RoutedEventArgs e)
    {
      CalibItems.Add(new CalibItem { });
    }

    private void ApplyConstsButton_Click(object sender, RoutedEventArgs e)
    {
      // Cleared first, so a blank table leaves no results, and the settings are only updated when
      // the table has text.
      ConstsEntries.Clear();
      string s = GetStringTable();
      if (!string.IsNullOrWhiteSpace(s))
      {
        var consts = CalcMetrConsts.CalcConsts(s, AvgTemp);
        foreach (var item in consts)
          ConstsEntries.Add(item);
        UserSettings.Set($"{this.ToString()}_LastCalibrationTable", s);
      }
    }

    /// <summary>
    /// Draws the calibration points as the "Table" series, then samples e.Calculate at 100 points.
    /// The source range is widened by multiplying the max by 1.1 and dividing the min by 1.1, so
    /// sources 10..50 give 9.09..55 with a step of about 0.459. The last sample is min + 99*delta,
    /// one step short of the widened max.
    /// </summary>
    private void SetGraphics(MetrConstsEntry e)
    {
      ConstsChartControl.ClearCurves();
      ConstsChartControl.XScale.Auto = ConstsChartControl.YScale.Auto = true;
      int cnt = e.CurveConstants.Calibration.CalibrationInfo.Length;
      double sourceMax = double.MinValue;
      double sourceMin = double.MaxValue;
      var oldPoints = new ChartCurvePoints("Table", SKColors.Black, 5, 2);
      ConstsChartControl.AddCurve(oldPoints);
      for (int i = 0; i < cnt; i++)
      {
        var clb = e.CurveConstants.Calibration.CalibrationInfo[i];
        if (clb.SourseValue > sourceMax)
          sourceMax = clb.SourseValue;
        if (clb.SourseValue < sourceMin)
          sourceMin = clb.SourseValue;
        string caption = $"Точка {i + 1}\r\n{clb.SourseValue} -> {clb.PhisValue}";
        oldPoints.AddPoint(clb.SourseValue, clb.PhisValue, caption);
      }
      int cnt2 = 100;
      double[] x = new double[cnt2];
      double[] y = new double[cnt2];
      sourceMax *= 1.1;
      sourceMin /= 1.1;
      double delta = (sourceMax - sourceMin) / cnt2;
      for (int i = 0; i < cnt2; i++)
      {
        x[i] = sourceMin + i * delta;
        y[i] = e.Calculate(x[i]);
      }
      ChartCurve2D newCurve = new ChartCurve2D("Результат", cnt2, SKColors.Red, 2);
      ConstsChartControl.AddCurve(newCurve);
      newCurve.SetData(x, y);
    }

    /// <summary>
    /// Only re-read when the selection handler raises PropertyChanged for it.
    /// </summary>
    public Visibility ConstsVisible => ConstsEntriesListBox.SelectedItem != null ? Visibility.Visible : Visibility.Hidden;


    private void ConstsEntriesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      OnPropertyChanged("ConstsVisible");
      // Only 2D tables get a chart; a 3D selection leaves the previous chart in place.
      if (!ThreeD)
      {
        var item = ConstsEntriesListBox.SelectedItem as MetrConstsEntry;
        if (item != null)
          SetGraphics(item);
      }
    }

    private void ApplyToCurveMenuItem_Click(object sender, RoutedEventArgs e)
    {
      var item = ConstsEntriesListBox.SelectedItem as MetrConstsEntry;
      if (item != null && Planshet != null)
      {
        var wnd = new OneItemSelectWindow(Planshet.LineCurves.Select(c => c.Name).ToArray())
        {
          Title = "Select a curve".Loc("Выберите кривую"),
          Owner = this
        };
        if (wnd.ShowDialog() == true)
        {
          // Curves are matched by name, so the first curve with the chosen name receives the
          // expression and the constants.
          var crv = Planshet.LineCurves.FirstOrDefault(c => c.Name == wnd.SelectedItem.ToString());
          if (crv != null)
          {
            crv.Expression = item.Expression;
            crv.Constants = item.CurveConstants;
          }
        }
      }
    }

    private void ApplyToMetrologyMenuItem_Click(object sender, RoutedEventArgs e)
    {
      var item = ConstsEntriesListBox.SelectedItem as MetrConstsEntry;
      if (item != null)
      {
        DateTime? dt = null;
        // A null date is passed unless SetDate is on.
        if (SetDate) dt = DateToSet;
        item.ExportToMetrology(Planshet, dt);
      }
    }

    private void ExportToExcelMenuItem_Click(object sender, RoutedEventArgs e)
    {
      ExcelProvider excelProvider = ExcelProvider.CreateProvider();
      var item = ConstsEntriesListBox.SelectedItem as MetrConstsEntry;
      if (item != null)
      {
        var calibrationInfos = item.CurveConstants.Calibration.CalibrationInfo;
        double min = calibrationInfos.Min(c => c.SourseValue);
        double max = calibrationInfos.Max(c => c.SourseValue);
        // The default step is one tenth of the gap between the first two points, rounded to a
        // whole number and never 0. Sources 0 and 25 give 2.5, which Math.Round's default to-even
        // rounding makes 2.
        double dltX = 1;
        if (calibrationInfos.Length > 1)
        {
          dltX = Math.Abs(calibrationInfos[0].SourseValue - calibrationInfos[1].SourseValue) / 10;
          dltX = Math.Round(dltX, 0);
          if (dltX == 0) dltX = 1;
        }
        var form = new Brideno.Dialogs.Registration.MetrConstExportDiapasonForm(min, max, dltX);
        var sw = new Microsoft.Win32.SaveFileDialog();
        sw.Filter = "Excel files (*.xlsx)|*.xlsx";
        // The range form comes first; cancelling it or the save dialog exports nothing.
        if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          if (sw.ShowDialog() == true)
          {
            item.ExportToExcel(sw.FileName, form.From, form.To, form.Step, excelProvider);
          }
        }
      }
    }

    private void CopyConstToBufferMenuItem_Click(object sender, RoutedEventArgs e)
    {
      var item = ConstsEntriesListBox.SelectedItem as MetrConstsEntry;
      if (item != null)
      {
        // One "Name = Value" line per constant, joined with "\r\n".
        var strs = item.CurveConstants.Collection.Select(c => $"{c.Name} = {c.Value}").ToArray();
        Clipboard.SetText(string.Join("\r\n", strs));
      }
    }

    private void ClearButton_Click(object sender, RoutedEventArgs e)
    {
      // Only the rows are removed; ThreeD and the computed results stay as they were.
      this.CalibItems.Clear();
    }

    private void LoadButton_Click(object sender, RoutedEventArgs e)
    {
      var wnd = new Microsoft.Win32.OpenFileDialog();
      if (wnd.ShowDialog() == true)
      {
        string s = File.ReadAllText(wnd.FileName);
        // Replaces the rows and recomputes ThreeD, but the constants are not recalculated until
        // Apply is pressed.
        SetTable(s);
      }
    }

    private void SaveButton_Click(object sender, RoutedEventArgs e)
    {
      var wnd = new Microsoft.Win32.SaveFileDialog();
      if (wnd.ShowDialog() == true)
      {
        // false overwrites any existing file rather than appending.
        using (StreamWriter m_streamWriter = new StreamWriter(wnd.FileName, false))
        {
          m_streamWriter.Write(GetStringTable());
        }
      }
    }

  }
}
