/*
 * Search dialog with two steps. First it finds pcfg config files whose V3DriverB contains a driver
 * name, then it finds planshet files whose PriborName contains a config name. Each search disables
 * the window, shows a progress indicator and scans the folder on a worker thread. The results are
 * then added in upper case to an observable collection on the UI thread. Selecting a config copies
 * its name into CfgName, ready for the planshet search.
 */
using Brideno;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor.Windows
{
   public partial class FindSettingsWindow : Window, INotifyPropertyChanged
   //-----------------------------------------------------------------------
   {
      private string _DriverName;
      private string _CfgName;

      #region INotifyPropertyChanged 
      public event PropertyChangedEventHandler PropertyChanged;
      protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      #endregion



      public ObservableCollection<string> ProborConfigs { get; set; } = new ObservableCollection<string>();
      public ObservableCollection<string> Planshets { get; set; } = new ObservableCollection<string>();


      public FindSettingsWindow()
      {
         InitializeComponent();
         DataContext = this;
      }


      public string DriverName
      {
         get { return _DriverName; }
         set { _DriverName = value; OnPropertyChanged(); }
      }


      public string CfgName
      {
         get { return _CfgName; }
         set { _CfgName = value; OnPropertyChanged(); }
      }


      /// <summary>
      /// The result list is cleared first, so a blank driver name just empties it. Matching ignores
      /// case and surrounding spaces on both sides: a driver of ab matches a V3DriverB of " xABy ".
      /// Only the top level of RegPaths.CfgPath is scanned.
      /// </summary>
      private async Task SearchCfg(string drv)
      {
         IsEnabled = false;
         // Progress is closed in finally only if ShowAsync returned true.
         bool pr = await Progress.ShowAsync("Поиск", true, false);
         try
         {
            ProborConfigs.Clear();
            if(!string.IsNullOrWhiteSpace(drv))
            {
               var list = new List<string>();
               await Task.Run(() =>
               {
                  foreach(var f in Directory.GetFiles(RegPaths.CfgPath, "*.pcfg"))
                  {
                     var cfg = Brideno.PriborConfig.FromFile(f);
                     if(cfg.V3DriverB.Trim().ToLower().Contains(drv.Trim().ToLower()))
                     {
                        list.Add(cfg.Name);
                     }
                  }
               });

               // Names are gathered in a local list on the worker thread and added to the
               // ObservableCollection after the await, which resumes on the UI thread.
               foreach(var item in list)
               {
                  ProborConfigs.Add(item.ToUpper());
               }
            }
         }
         finally
         {
            IsEnabled = true;
            if(pr)
            {
               await Progress.CloseAsync();
            }
         }
      }

      /// <summary>
      /// Scans RegPaths.PlanshPath and all its subfolders. Matching ignores case, but unlike
      /// SearchCfg it does not trim spaces. Each hit is shown as the parent folder name and the
      /// file name, so a file at Well7\run1.planshet is listed as WELL7\RUN1.
      /// </summary>
      private async Task SearchPlt(string cfgName)
      {
         bool pr = await Progress.ShowAsync("Поиск", true, false);
         IsEnabled = false;
         try
         {
            Planshets.Clear();
            if(!string.IsNullOrWhiteSpace(cfgName))
            {
               var list = new List<string>();
               await Task.Run(() =>
               {
                  foreach(var f in Directory.GetFiles(RegPaths.PlanshPath, "*.planshet", SearchOption.AllDirectories))
                  {
                     var plt = Brideno.Registration.Planshet.FromFile(f);
                     if(plt.PriborName.ToLower().Contains(cfgName.ToLower()))
                     {
                        list.Add(Path.GetFileNameWithoutExtension(Path.GetDirectoryName(f)) + "\\" + Path.GetFileNameWithoutExtension(f));
                     }
                  }
               });

               foreach(var item in list)
               {
                  Planshets.Add(item.ToUpper());
               }
            }
         }
         finally
         {
            if(pr)
            {
               await Progress.CloseAsync();
            }
            IsEnabled = true;
         }
      }


      private async void SearchCfgButton_Click(object sender, RoutedEventArgs e)
      {
         await SearchCfg(DriverName);
      }

      private async void SearchPltButton_Click(object sender, RoutedEventArgs e)
      {
         await SearchPlt(CfgName);
      }


      public string SelectedCfg { get; set; }
      /// <summary>
      /// The selected entry is upper case, but SearchPlt lowercases both sides, so copying it into
      /// CfgName still gives matches. The CfgName setter also refreshes the bound text.
      /// </summary>
      private void CfgListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         CfgName = SelectedCfg;
      }
   }
}
