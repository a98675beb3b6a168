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

  public class SendToKIP_QUAREVAN_Window : Window, IComponentConnector
  {
    public SendToKIP_QUAREVAN_Window(SendToKIP_Base kip)
    {
      this.InitializeComponent();
      this.Kip = kip;
    }

    public SendToKIP_Base Kip { get; }

    internal ComboBox FilterCombobox;
    internal Button SelectAllButton;
    internal Button UnSelectAllButton;
    internal Button MakeFilesButton;
    internal ListView IntervalsListView;
    private bool _contentLoaded;

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public void InitializeComponent()
    {
      if (this._contentLoaded)
        return;

      this._contentLoaded = true;
      Uri resourceLocator = new Uri("/BrineNor;component/windows/sendtokip_quarevan.window.xaml", UriKind.Relative);
      Application.LoadComponent((object)this, resourceLocator);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
      switch (connectionId)
      {
        case 1:
          ((SendToKIP_QUAREVAN_Window)target).Loaded += new RoutedEventHandler(this.Window_Loaded);
          break;
        case 2:
          this.FilterCombobox = (ComboBox)target;
          this.FilterCombobox.SelectionChanged += new SelectionChangedEventHandler(this.FilterCombobox_SelectionChanged);
          break;
        case 3:
          this.SelectAllButton = (Button)target;
          this.SelectAllButton.Click += new RoutedEventHandler(this.SelectAllButton_Click);
          break;
        case 4:
          this.UnSelectAllButton = (Button)target;
          this.UnSelectAllButton.Click += new RoutedEventHandler(this.UnSelectAllButton_Click);
          break;
        case 5:
          this.MakeFilesButton = (Button)target;
          this.MakeFilesButton.Click += new RoutedEventHandler(this.MakeFilesButton_Click);
          break;
        case 6:
          this.IntervalsListView = (ListView)target;
          break;
        default:
          this._contentLoaded = true;
          break;
      }
    }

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
