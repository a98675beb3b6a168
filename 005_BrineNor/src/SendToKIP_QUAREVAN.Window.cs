namespace BrineNor
{
  using System;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;
  using Brideno;
  using Brideno.Standard.KIP;
  using RalnoRia;

  public partial class SendToKIP_QUAREVAN_Window : Window
  {
    public SendToKIP_QUAREVAN_Window(SendToKIP_Base kip)
    {
      this.InitializeComponent();
      this.Kip = kip;
    }

    public SendToKIP_Base Kip { get; }




    private System.Collections.Generic.List<KipIntervalItem> SelectedIntervals => IntervalsListView.SelectedItems.Cast<KipIntervalItem>().ToList();

    private System.Collections.Generic.List<string> SlectedFiles => SelectedIntervals.Select(i => i.FileName).ToList();


    private void MakeFilesButton_Click(object sender, RoutedEventArgs e)
    {
      try
      {

        this.IsEnabled = false;
        var date = Brideno.StringExtentions.GetDateString(DateTime.Now, true);
        var intevals = this.SelectedIntervals;
        string GatheringPath = System.IO.Path.Combine(Kip.KipPath, $"[{date}] {Kip.GetWellsString(intevals)}").Trim();  // папка куда копируются выбранные файлы
        System.IO.Directory.CreateDirectory(GatheringPath);
        Kip.MakeData(RegPaths.RegistrationDataPath, GatheringPath, SlectedFiles);
        if (!string.IsNullOrEmpty(Kip.ErrorReport))
          MessageBoxWindow.WarningMessage(this, "Не удалось обработать следующие файлы:\r\n\r\n" + Kip.ErrorReport, null);
        Process.Start("explorer.exe", GatheringPath);
      }
      finally
      {
        this.IsEnabled = true;
      }
    }

    private void SelectAllButton_Click(object sender, RoutedEventArgs e)
    {
      IntervalsListView.SelectAll();
    }

    private void UnSelectAllButton_Click(object sender, RoutedEventArgs e)
    {
      IntervalsListView.UnselectAll();
    }


    /// <summary>
    /// Обновление списка файлов с учетом фильтра
    /// </summary>
    private void ApplyFilter(int days)
    {
      this.IntervalsListView.ItemsSource = null;
      this.IntervalsListView.ItemsSource = this.Kip.FoundIntervals.Where(i => days == 0 ||
      (DateTime.Now - i.Info.StartDateTime).TotalDays < days);
    }

    private void FilterCombobox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      var cbi = this.FilterCombobox.SelectedItem as ComboBoxItem;
      int days = 0;
      int.TryParse(cbi?.Tag?.ToString(), out days);
      this.ApplyFilter(days);
    }

    async void Window_Loaded(object sender, RoutedEventArgs e)
    {
      await Kip.Scan();
      this.FilterCombobox.SelectedIndex = 1;
    }
  }
}
