using Brideno;
using Brideno.Registration;
using RalnoRia;

namespace BrineNor
{
  using System;
  using System.CodeDom.Compiler;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;

  public partial class TenseCalibrationWindow : Window
  {

    List<TenseClbItem> CalibItems = new List<TenseClbItem>();
    public TenseCalibrationWindow()
    {
      this.InitializeComponent();
      LoadState();
      ClbListView.ItemsSource = CalibItems;
      if (Registrator.CurrentConnected)
        Registrator.Current.DataReceived += Current_DataReceived;
      CurrentConstsTextBlock.Text = Reg3Config.Instance.TenseConstants.ToStringList();
      CalcButton.IsEnabled = CalibItems.Count > 1;
    }
    public void OnData(object sender, RawDataReceivedEventArgs e)
    {
      var chan = e.RegistredData.Chanels;
      var key = Reg3Config.Instance.TenseResultChannel;
      if (chan.ContainsKey(key))
        TenseTextBlock.Text = chan[key].ToString("0.0");
    }

    List<double> CurrentTenseStat = new List<double>();
    int StatCount = 10;
    private double CurrentTense
    {
      get
      {
        if (CurrentTenseStat.Count == 0)
          return 0;
        return CurrentTenseStat.Average();
      }
    }
    private void Current_DataReceived(object sender, DataReceiveEventArgs e)
    {
      int n = Reg3Config.Instance.TenseACPNum - 1;
      double adc = (short)e.Data.DataA[n];
      CurrentTenseStat.Add(adc);
      while (CurrentTenseStat.Count > StatCount)
        CurrentTenseStat.RemoveAt(0);
      TenseAdcTextBlock.Text = CurrentTense.ToString("0.0");
    }

    string StateFile => Path.Combine(RegPaths.UserDeviceSettingsPath, "TenseCalcState.xml");
    private void SaveState()
    {
      CalibItems.SaveAsXml(StateFile);
    }
    private void LoadState()
    {
      CalibItems = StateFile.TryLoadFromXml<List<TenseClbItem>>(true);
    }
    private void AddButton_Click(object sender, RoutedEventArgs e)
    {
      var str = GetStringWindow.GetString("Введите натяжение в кг", this);
      double dbl = 0;
      if (!string.IsNullOrEmpty(str) && double.TryParse(str.NormalizeDecimal(), out dbl))
      {
        CalibItems.Add(new TenseClbItem()
        {
          ADC = CurrentTense,
          Tense = dbl
        });

        CalcButton.IsEnabled = CalibItems.Count > 1;
        ClbListView.Items.Refresh();
        SaveState();
      }
    }
    private void ClearButton_Click(object sender, RoutedEventArgs e)
    {
      SaveButton.IsEnabled = CalcButton.IsEnabled = false;
      CalibItems.Clear();
      ClbListView.Items.Refresh();
      SaveState();
    }

    MetrConstsEntry _ResultConst;
    private void SetResultConst(MetrConstsEntry consts)
    {
      _ResultConst = consts;
      if (consts != null)
      {
        var s = consts.Expression;
        foreach (Constant c in consts.CurveConstants.Collection)
        { s += "\r\n" + c.Name + " = " + c.Value.ToString("0.000"); }
        ResultTextBlock.Text = s.ToUpper();
        SaveButton.IsEnabled = true;
        ClbResultStackPanel.Visibility = Visibility.Visible;
      }
      else
      {
        ResultTextBlock.Text = "";
        SaveButton.IsEnabled = false;
        ClbResultStackPanel.Visibility = Visibility.Collapsed;
      }
    }

    private string GetStringTable()
    {
      var sb = new StringBuilder();
      foreach (var item in CalibItems)
      {
        sb.AppendLine(item.ToString());
      }
      return sb.ToString();

    }

    private void CalcButton_Click(object sender, RoutedEventArgs e)
    {
      var table = GetStringTable();
      List<MetrConstsEntry> lst = null;
      try
      {
        lst = CalcMetrConsts.CalcConsts(table, false);
      }
      catch
      {
        SetResultConst(null);
      }

      if (lst != null && lst.Count > 0)
      {
        SetResultConst(lst.FirstOrDefault(l => l.Expression.Trim().ToLower() == "a*x+b"));
      }
      else
        SetResultConst(null);
    }

    private void SaveButton_Click(object sender, RoutedEventArgs e)
    {
      if (_ResultConst != null)
      {

        Reg3Config.Instance.TenseConstants = _ResultConst.CurveConstants;
        Reg3Config.Instance.TenseExpression = _ResultConst.Expression;
        Reg3Config.Save();
        MessageBoxWindow.Message(this, "Константы для натяжения сохранены", "Натяжение");
        CurrentConstsTextBlock.Text = Reg3Config.Instance.TenseConstants.ToStringList();
      }
    }

    private void SetADCValueButton_Click(object sender, RoutedEventArgs e)
    {
      var item = ClbListView.SelectedItem as TenseClbItem;
      if (item != null)
      {
        var sw = new GetStringWindow(item.ADC.ToString()) { Owner = this, Title = "Укажите значение АЦП" };
        if (sw.ShowDialog() == true)
        {
          int n = 0;
          if (int.TryParse(sw.SelectedString, out n))
          {
            item.ADC = n; 
            ClbListView.Items.Refresh();
            CalcButton.IsEnabled = CalibItems.Count > 1;
            SaveState();
          }
        }
      }
    }

    private void SetCurrentADCValueButton_Click(object sender, RoutedEventArgs e)
    {
      var item = ClbListView.SelectedItem as TenseClbItem;
      if (item != null)
      {
        item.ADC = CurrentTense;
        ClbListView.Items.Refresh();
        CalcButton.IsEnabled = CalibItems.Count > 1;
        SaveState();
      }
    }

    private void SetWeightValueButton_Click(object sender, RoutedEventArgs e)
    {
      var item = ClbListView.SelectedItem as TenseClbItem;
      if (item != null)
      {
        var sw = new GetStringWindow(item.Tense.ToString()) { Owner = this, Title = "Укажите вес, кг" };
        if (sw.ShowDialog() == true)
        {
          double n = 0;
          if (double.TryParse(sw.SelectedString.NormDecimal(), out n))
          {
            item.Tense = n;
            ClbListView.Items.Refresh();
            CalcButton.IsEnabled = CalibItems.Count > 1;
            SaveState();
          }
        }
      }
    }


  }

  public class TenseClbItem
  {
    public double ADC { get; set; }
    public double Tense { get; set; }

    public override string ToString()
    {
      return $"{ADC} {Tense}";
    }
  }
}
