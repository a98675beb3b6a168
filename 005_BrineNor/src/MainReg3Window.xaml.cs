/*
 * Main window of the registration program. The constructor prepares global UI services and keeps
 * the window disabled. Window_Loaded then runs Init, which builds the graph panel, loads the well
 * info and the last planshet, wires registration events to the status bar, side panel and
 * indicators, and connects the exchanges; the window is enabled only afterwards. Menus for
 * plugins, acoustic palettes and device numbers are rebuilt each time their submenus open. Most
 * work is handed to the MainWindowHelper and Registration singletons. Closing happens in two
 * passes so that saving can finish before the window really closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Brideno;
using Brideno.GeoCloudClient;
using Brideno.Registration;
using Brideno.Registrators;
using RalnoRia;
using BrineNor;
using Microsoft.Win32;
using Registration3;

namespace BrineNor
{
   
   /// <summary>
   /// Interaction logic for MainReg3Window.xaml
   /// </summary>
   public partial class MainReg3Window :  Window, IMainRegWindow,INotifyPropertyChanged
   {
	
      /// <summary>
      /// The active graph panel. It is the same object as GraphPaneControl, assigned in
      /// SetMainPanel, and every panel call in this window goes through it.
      /// </summary>
      public IMainReg3Panel mainPanel;
      private IMainReg3Panel GraphPaneControl;
      /// <summary>
      /// Set when Init ends because the user chose no planshet, so ConfirmExit lets the window
      /// close without any question or check.
      /// </summary>
      private bool FastClose;
      /// <summary>
      /// True while a confirmed close is saving data. Window_Closing uses it to reject further
      /// close attempts until the save ends.
      /// </summary>
      private bool _isClosing;

      /// <summary>
      /// Guard that stops FlashDepth from starting a second flash while one is still running.
      /// </summary>
      private bool IsFlashingDepthNow;

      /// <summary>
      /// Ex1Brush and Ex2Brush are the two fills the exchange indicator alternates between, one for
      /// each state of exchangeState.
      /// </summary>
      private SolidColorBrush Ex1Brush = new SolidColorBrush(Colors.Green);
      private SolidColorBrush Ex2Brush = new SolidColorBrush(Colors.LightGreen);
      /// <summary>
      /// Set after the first context menu opening has had its command targets assigned, so later
      /// openings skip the recursive walk.
      /// </summary>
      private bool _ContextMenuUpdated;

      /// <summary>
      /// Message id watched by WndProc. When it arrives, the window is restored from minimized and
      /// brought to the front.
      /// </summary>
      private const int ShowWindowMessage = 0x3B4F;

      /// <summary>
      /// Picks the English or Russian text through StringExtentions.Loc, for this window's
      /// two-language strings.
      /// </summary>
      public static string Loc(string eng, string rus)
      {
         return StringExtentions.Loc(eng, rus);
      }

      /// <summary>
      /// Config, MainWindowHelper and Registration expose the shared singletons as instance
      /// properties, so XAML bindings can reach them through DataContext = this.
      /// </summary>
      public Reg3Config Config => Reg3Config.Instance;

      public MainWindowHelper MainWindowHelper => MainWindowHelper.Instaince;

      public Registration3.IRegistration Registration => Registration3.Registration.Instance;

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// CallerMemberName fills in the calling property's name, so DepthImmMode's setter raises the
      /// change for "DepthImmMode" without passing the name.
      /// </summary>
      protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
      {
         PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }

      /// <summary>
      /// Window hook added in Window_Loaded. Setting Topmost to true and then straight back to
      /// false raises the window above others without leaving it pinned on top. The message is
      /// never marked handled, and zero is returned for every message.
      /// </summary>
      private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
      {
         if (msg == ShowWindowMessage)
         {
            if (WindowState == WindowState.Minimized)
            {
               WindowState = WindowState.Normal;
            }

            Topmost = true;
            Topmost = false;
         }

         return IntPtr.Zero;
      }

      /// <summary>
      /// Order matters here: the UI properties and GlobalUI.UI are set before InitializeComponent,
      /// and the registrator type is checked before MainWindowHelper.Init1 runs.
      /// </summary>
      public MainReg3Window()
      {
         UIPropertiesUtil.SetProperties();
         GlobalUI.UI = new GlobalUIWPF();
         System.Windows.Forms.Application.EnableVisualStyles();
         // A saved registrator type that is not supported falls back to Talrezo.
         if (!MainWindowHelper.IsRegTypeSupported(Reg3Config.Instance.RegType))
         {
            Reg3Config.Instance.RegType = RegistratorType.Talrezo;
         }
         MainWindowHelper.Init1();
         this.InitializeComponent();
         CustomReg3Settings.ApplyCustomSettings();
         // The window stays disabled until Window_Loaded has finished Init.
         this.IsEnabled = false;
		 MainWindowHelper.MainRegWindow = this;
         GlobalUI.MainWindow = this;
         GlobalWin32.Win32 = new GlobalWin32Provider();
      }

      /// <summary>
      /// Shows progress and disables the toolbox while Init runs. The finally block re-enables the
      /// window and toolbox and closes the progress window even when Init throws or returns early.
      /// Only after a normal return does it open the well info (if configured), scroll the panel to
      /// the last recorded index and show the well comment.
      /// </summary>
      private async void Window_Loaded(object sender, RoutedEventArgs e)
      {
         OpenWindowsHelper.RegisterWpfProgress();
         Progress.Show(Loc("Starting program", "Запуск программы"));
         PluginUIService.Instance.RegisterPluginsUI("Plugins.UI.WPF");
         this.IsEnabled = false;
         DisableToolBox();
         try
         {
            await Init();
            CommandManager.InvalidateRequerySuggested();
            // The message hook is attached only after Init completes, so ShowWindowMessage is not
            // acted on during startup.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);
         }
         finally
         { 
            EnableToolBox();
            this.IsEnabled = true;
            Progress.Close();
         }

         if (Reg3Config.Instance.ShowWellInfoOnStart)
         {
            MainWindowHelper.OpenWellInfo();
         }

         // MaxIndex is the session's last recorded index, so the panel opens at the end of the
         // recorded data.
         mainPanel.JumpToDepth(Registration.Session.MaxIndex);
         CommandManager.InvalidateRequerySuggested();

         UpadteWellInfoComment();
      }

      /// <summary>
      /// Builds the panel, wires registration events, then loads the well info and the planshet. If
      /// no planshet is loaded, Init stops there and closes the window. Otherwise it finishes panel
      /// setup, starts the session backup, fills the menus, starts GeoCloud, warms up the formula
      /// compiler and connects the exchanges. A restored session is offered last, after the devices
      /// are connected.
      /// </summary>
      private async Task Init()
      {
         // The development menu is shown only when the licence marks this installation as admin.
         DevelopMenuItem.Visibility = BridenoLicence.ThisReg3IsAdmin() ? Visibility.Visible : Visibility.Collapsed;

         UIUtils.SetScaelFactor(new WindowInteropHelper(this).Handle);

         SetMainPanel(true);
         RegPaths.CreateRegistrationPaths();
         Registration.MainForm = this;
         // The registration's states reach the window's side panel, indicators and status texts,
         // at the points where 034's Main_Form sets them.
         var registration = (Registration3.Registration)Registration;
         // Each connection also rebuilds the side panel. OnRegistratorDisconnected clears it
         // again.
         registration.RegistratorConnected += (s, e) => { OnRegistratorConnected((Registrator)s); SetSidePanel(); };
         registration.RegistratorDisconnected += OnRegistratorDisconnected;
         registration.Started += (s, e) => { OnStart(); SetStatusLabelState(Loc("Registration", "Регистрация"), StandardColors.Red); ShowSpectrsWindow(); };
         registration.Stopped += (s, e) => { CloseSpectrsWindow(); OnStop(); SetStatusLabelState(Loc("Idle", "Ожидание"), StandardColors.Black); };
         Registration.RawDataReceived += OnRawDataReceived;

         // resume becomes true only when the last planshet file was found and loaded. Only then is
         // the user asked about the registered data.
         bool resume = false;
         string plFile = "";
         // The saved path is rebuilt under the current planshet folder from its last folder name
         // and file name. For example "...\Gamma\Main.planshet" becomes PlanshPath +
         // "Gamma\Main.planshet". An empty LastPlanshet leaves plFile empty, and that path never
         // exists.
         if (Reg3Config.Instance.LastPlanshet.Length > 0)
         {
            string pltName = Path.GetFileNameWithoutExtension(Reg3Config.Instance.LastPlanshet);
            string pltCategory = Path.GetFileName(Path.GetDirectoryName(Reg3Config.Instance.LastPlanshet));
            plFile = RegPaths.PlanshPath + pltCategory+ "\\" + pltName + ".planshet";
         }

         await LoadWellInfo();

         if (File.Exists(plFile))
         {
            Planshet plt = Planshet.FromFile(plFile);
            await Registration.SetPlanshet(plt);
            Planshet.LastOpenedCategory = Path.GetFileName(Path.GetDirectoryName(Registration.Planshet.FileName));
            MainWindowHelper.FillRecentPlanshets();
            resume = true;
         }
         else
         {
             // The progress window is closed before the planshet dialog so the dialog is not left
             // behind it.
             Progress.Close();
            var plt1 = new Planshet();
            // If the user loads no planshet, FastClose lets Close skip the exit confirmation. The
            // return leaves the rest of Init undone.
            if (! await MainWindowHelper.LoadPlanshet())
            {
               string msg =
                  Loc(
                     "For the program to function, you need to select a planshet",
                     "Для работы программы необходимо выбрать планшет.");
               FastClose = true;
               await GlobalUI.UI.ShowWarningMessageBoxAsync(msg, WindowCaption);
               this.Close();
               return;
            }
         }

         mainPanel.CursorWasSet += OnCursorSet;
         mainPanel.CursorRemoved += (s, se) =>
         {
            CursorStatusTextBlock.Text = "";
         };
         CloudClient.Instance.MainForm = this;
         mainPanel.RecordSession = Registration.Session;
         mainPanel.Render();
         mainPanel.CalcDScrollBarMaxMin();
         OpenWindowsHelper.RegisterPropertyGridEditrors();
         System.Windows.Forms.Application.EnableVisualStyles();
         // The session stores to BackUp.temp in the program folder. The resume question below
         // either truncates this store or loads the backup from it.
         Registration.Session.Start(System.IO.Path.Combine(RegPaths.App, "BackUp.temp"), false);
         EnableMenues();
         SetPluginMenus();
         // A GeoCloud start failure is only reported. Startup goes on without it.
         try
         {
             if (Reg3Config.Instance.UseGeoCloud)
             {
                 GeoClientHost.Start();
             }
         }
         catch (Exception ex)
         {
             await GlobalUI.UI.ShowErrorMessageBoxAsync(ex.Message, "GeoCLoud");
         }
         WinFormsPanelContextMenu.SetContextMenu(GraphPaneControl as GraphPaneControl);
         // From here, bindings on this window resolve against its own properties, such as
         // DepthImmMode and Config.
         DataContext = this;

         await InitMacroCompiler();

         // Connections are tried one after another. The common A485 exchange goes first if
         // enabled, then Talrezo, then Bluetooth AC power if enabled.
         if (Reg3Config.Instance.UseCommonA485)
         {
            await CommonA485Exchange.ConnectAsync();
         }

         await Talrezo.TryConnectAsync();
         if (Reg3Config.Instance.V3ACPowerOnBluetooth)
         {
            await BluetoothACPower.TryConnectAsync();
         }

         if (resume)
         {
            if (Registration.Session.StoreFile.Length > 0)
            {
               string msg = Loc("Continue working with the registered data?\r\nAfter pressing 'No', the data will be cleared.",
                  "Продолжить работу с зарегистрированными данными?\r\nПосле нажатия 'Нет' данные будут очищены.");
               // The default answer is "No". "No" truncates the store file to zero bytes, dropping
               // the earlier data. "Yes" loads it back into the session.
               if (!ShowQuestionMessageBox(msg, WindowCaption, false))
               {
                  Registration.Session.StoreFile.SetLength(0);
               }
               else
               {
                  Registration.Session.LoadBackUp();
               }
            }
         }
      }

      /// <summary>
      /// Builds one throwaway RegistredData from zero-filled buffers of 8 and 1024 values on a
      /// thread-pool thread. The object is discarded and only the work done while building it
      /// matters.
      /// </summary>
      private async Task InitMacroCompiler()
      {
         await Task.Run(() =>
         {
            // чтобы первый доступ к компилятору формул не был долгим
            new RegistredData(new RegData(new ushort[8], new ushort[1024]), Registration.PriborCfg, Registration.Planshet);
         });
      }

      /// <summary>
      /// Only the WPF branch is used, since Init passes true. The else branch hosts the WinForms
      /// GraphPaneControl instead. Both branches apply the same scale, resolution, colour and
      /// scrolling settings from the config.
      /// </summary>
      private void SetMainPanel(bool wpf)
      {
         if (wpf)
         {
            var panel = new MainReg3PanelWPF();
            // TableVisible is written back to UserSettings in Window_Closing. When no value is
            // saved yet, the panel keeps its default.
            bool? tv = (bool?)UserSettings.Get("TableVisible");
            if (tv != null)
            {
               panel.TableVisible = tv.Value;
            }

            GraphPaneControl = panel;
            MainPanelGrid.Children.Add(panel);
         }
         else
         {
            var form = new GraphPaneControl();
            GraphPaneControl = form;
            form.MainGraph.HQ = Reg3Config.Instance.GraphicsHQ;
            MainPanelHost.Child = form;
         }

         this.mainPanel = GraphPaneControl;
         mainPanel.UnitConvert = new UnitConvert(Reg3Config.Instance.Scale, Reg3Config.Instance.ResolutionScaled);
         mainPanel.ColorSettings = Reg3Config.Instance.ColorSettings;
         mainPanel.Scrollig = Reg3Config.Instance.Scrollig;
      }

      /// <summary>
      /// With no well info file, CurrentWellInfo is left unchanged. If the file cannot be read, the
      /// user is warned and the file is overwritten with empty well info.
      /// </summary>
      private async Task LoadWellInfo()
      {
         if (File.Exists(WellInfo.WellInfoFile))
         {
            try
            {
               WellInfo.CurrentWellInfo = WellInfo.Load(WellInfo.WellInfoFile);
            }
            catch
            {
               string msg = "Ошибка при чтении файла с информацией о скважине. Возможно файл повреждён. Данные будут сброшены";
               await GlobalUI.UI.ShowWarningMessageBoxAsync(msg, WindowCaption);
               
               WellInfo.CurrentWellInfo = new WellInfo();
               WellInfo.CurrentWellInfo.Save(WellInfo.WellInfoFile);
            }
         }
      }

      /// <summary>
      /// Checks run in order: a fast close always passes, active recording always blocks, a
      /// connected registrator may veto the disconnect, and last the user must confirm. Only a
      /// "Yes" returns true.
      /// </summary>
      private async Task<bool> ConfirmExit()
      {
         if (FastClose)
         {
            return true;
         }

         if (Registration.Recording)
         {
            string msg = Loc("Recording is in progress.\r\nStop Recording to close program", "Идёт запись данных.\r\nОстановите запись для выхода из программы");
            await GlobalUI.UI.ShowWarningMessageBoxAsync(msg, WindowCaption);

            return false;
         }

         if (Registrator.CurrentConnected)
         {
            bool allow = Registrator.Current.AllowDisconnect();
            if (!allow)
            {
               return false;
            }
         }

         if (!ShowQuestionMessageBox(StringExtentions.Loc("Are you realy want to exit?", "Вы уверены, что хотите выйти из программы?", "Siz proqrammdan çıxmağa əminsiniz?"), "Registration"))
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// The first pass always cancels the close, confirms and saves asynchronously, then removes
      /// this handler and posts Close again. The posted Close therefore runs without this handler,
      /// after the current handler has returned. If ConfirmExit says no, the flag is cleared so the
      /// user can try again.
      /// </summary>
      private async void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
         if (_isClosing) { e.Cancel = true; return; } // защита от повторных попыток закрытия пока данные сохранются
         e.Cancel = true;
         _isClosing = true;
         if (!await ConfirmExit())
         {
            _isClosing = false;
            return;
         }

         this.IsEnabled = false;
         
         UserSettings.Set("TableVisible", mainPanel.TableVisible);

         GeoClientHost.Stop();

         await MainWindowHelper.OnClosing();
         this.Closing -= Window_Closing;
         this.Dispatcher.BeginInvoke(new Action(() => this.Close()));
      }

      /// <summary>
      /// Closing the main window ends the whole application.
      /// </summary>
      private void Window_Closed(object sender, EventArgs e)
      {
         Application.Current.Shutdown();
      }

      private void OnCursorSet(object sender, SetCursorEventArgs e)
      {
         // e.Depth is divided by 100 and shown with two decimals, so a depth of 12345 reads
         // "123.45" followed by the depth unit.
         CursorStatusTextBlock.Text = StringExtentions.Loc("Cursor: ", "Курсор: ", "Kursor: ") + (e.Depth / (decimal) 100).ToString("0.00") + " " + Reg3Config.Instance.DepthUnits.ToString();

         MainWindowHelper.OnCursorSet(sender, e);

      }

      /// <summary>
      /// The setter raises PropertyChanged so controls bound to the depth imitation mode update.
      /// </summary>
      public DepthImitationMode DepthImmMode
      {
         get => Registration.DepthImitation;
         set
         {
            Registration.DepthImitation = value;
            OnPropertyChanged();
         }
      }

      /// <summary>
      /// menus is a deferred LINQ query, so each of the seven Where calls enumerates the plugins
      /// and calls GetPluginMenus again. Each category's menus go under the matching top-level
      /// menu.
      /// </summary>
      public void SetPluginMenus()
      {
         var menus = Registration.Plugins.SelectMany(p => p.GetPluginMenus());
         SetPluginMenus(PlanshetMenu, menus.Where(m => m.Category == PluginMenuCategory.Planshet).ToArray());
         SetPluginMenus(FileMenu, menus.Where(m => m.Category == PluginMenuCategory.File).ToArray());
         SetPluginMenus(RegistratorMenuItem, menus.Where(m => m.Category == PluginMenuCategory.Registrator).ToArray());
         SetPluginMenus(CalibrationMenu, menus.Where(m => m.Category == PluginMenuCategory.Calibration).ToArray());
         SetPluginMenus(RegistrationMenu, menus.Where(m => m.Category == PluginMenuCategory.Registration).ToArray());
         SetPluginMenus(UtilsMenu, menus.Where(m => m.Category == PluginMenuCategory.Utils).ToArray());
         SetPluginMenus(DevelopMenuItem, menus.Where(m => m.Category == PluginMenuCategory.Development).ToArray());
      }

      /// <summary>
      /// Removes the items this method added before (those tagged with a PluginMenu) and then adds
      /// one item per menu. Items from XAML are kept. ToArray copies the items before removal,
      /// because removing while enumerating Items would throw. Opening the submenu refreshes each
      /// plugin item's enabled state from its command's CanExecute.
      /// </summary>
      private void SetPluginMenus(MenuItem menuItem, PluginMenu[] menus)
      {
         menuItem.SubmenuOpened += (s, e) =>
         {
            foreach (MenuItem i in menuItem.Items.OfType<MenuItem>())
            {
               var menu = i.Tag as PluginMenu;
               if (menu?.Command != null)
               {
                  i.IsEnabled = menu.Command.CanExecute(null);
               }
            }
         };
         foreach (MenuItem item in menuItem.Items.OfType<MenuItem>().Where(i => i.Tag is PluginMenu).ToArray())
         {
            menuItem.Items.Remove(item);
         }

         foreach (PluginMenu menu in menus)
         {
            var item = new MenuItem();
            item.Header = menu.Caption;
            item.Tag = menu;
            item.IsCheckable = menu.CheckOnclick;
            item.IsChecked = menu.CheckedState;
            item.Click += Plugin_Item_Click;
            menuItem.Items.Add(item);
         }
      }

      /// <summary>
      /// Runs the menu's command, if any, and then passes the same menu to every loaded plugin, so
      /// a plugin can react to items it does not own.
      /// </summary>
      private void Plugin_Item_Click(object sender, RoutedEventArgs e)
      {
         if (sender is MenuItem item)
         {
            if (item.Tag is PluginMenu menu)
            {
               menu.Command?.Execute(null);

               foreach (IRegPlugin plugin in Registration.Plugins)
               {
                  plugin.PluginMenuClick(menu);
               }
            }
         }
      }

      /// <summary>
      /// The palette menu is shown only when the planshet has acoustic tracks, and is refilled on
      /// each opening.
      /// </summary>
      private void ToolsMenu_SubmenuOpened(object sender, RoutedEventArgs e)
      {
         bool hasPalett = Registration.Planshet.Acoustics.Any();
         AcousticPalettMenuItem.Visibility = hasPalett ? Visibility.Visible : Visibility.Collapsed;
         if (hasPalett)
         {
            FillPalettsMenu();
         }
      }

      /// <summary>
      /// Palettes are cleared on every acoustic track before the re-render, after a palette dialog
      /// has saved.
      /// </summary>
      private void UpdatePalette()
      {
         // сначала сбросим 
         foreach (var acoustic in Registration.Planshet.Acoustics)
         {
            acoustic.ClearPalett(); 
         }

         mainPanel.Render();
      }

      /// <summary>
      /// Opens the palette dialog with new empty intervals to create a palette. Tracks are redrawn
      /// only if the dialog saved.
      /// </summary>
      private void acousticPalletToolStripMenuItem_Click(object sender, RoutedEventArgs e)
      {
         using (var fo = new AcousticPalletDialog())
         {
            fo.Intervals = new PalettIntervals();
            fo.ShowDialog();
            if (fo.Saved)
            {
               UpdatePalette();
            }
         }
      }

      /// <summary>
      /// The item header is the palette file name, which opens that palette in the dialog for
      /// editing.
      /// </summary>
      private void PaleteItemClick(object sender, RoutedEventArgs e)
      {
         if (sender is MenuItem item)
         {
            var fo = new AcousticPalletDialog(item.Header.ToString());
            fo.ShowDialog();
            if (fo.Saved)
            {
               UpdatePalette();
            }
         }
      }

      /// <summary>
      /// Lists each palette file once, in order of first use. For example, tracks using A, B, A
      /// give the items A and B. A separator follows only when there is at least one name, and the
      /// "Create" item always comes last.
      /// </summary>
      private void FillPalettsMenu()
      {
         List<string> paletts = new List<string>();
         foreach (string name in Registration.Planshet.Acoustics.Select(ac => ac.PalettFile))
         {
            if (! paletts.Contains(name))
            {
               paletts.Add(name);
            }
         }
         AcousticPalettMenuItem.Items.Clear();
         foreach (string palett in paletts)
         {
            var item = new MenuItem { Header = palett };
            item.Click += PaleteItemClick;
            AcousticPalettMenuItem.Items.Add(item);
         }

         if (AcousticPalettMenuItem.Items.Count > 0)
         {
            AcousticPalettMenuItem.Items.Add(new Separator());
         }

         var newItem = new MenuItem { Header = StringExtentions.Loc("Create", "Создать новую", "Yenisini yarat") };
         newItem.Click += acousticPalletToolStripMenuItem_Click;
         AcousticPalettMenuItem.Items.Add(newItem);
      }

      /// <summary>
      /// SubmenuOpened bubbles up from nested submenus. The source check rebuilds only when the
      /// planshet menu itself opens, so opening a device submenu does not clear the menu it sits
      /// in.
      /// </summary>
      private void PlanshetMenu_SubmenuOpened(object sender, RoutedEventArgs e)
      {
         if (e.Source == PlanshetMenu)
         {
            FillPriborNumberMenu();
         }
      }

      /// <summary>
      /// With one variable device, its numbers go straight into the menu. With several, each gets
      /// its own submenu headed by its upper-cased name. With none, the menu stays empty.
      /// </summary>
      private void FillPriborNumberMenu()
      {
         Console.WriteLine("FillPriborNumberMenu");
         PriborNumberMenu.Items.Clear();

         string[] pribors = Registration.Planshet.GetVariblePribors();
         if (pribors.Length == 1)
         {
            AddNumbers(PriborNumberMenu, pribors[0]);
         }
         else
         {
            foreach (string pb in pribors)
            {
               var item = new MenuItem() { Header = pb.ToUpper() };
               AddNumbers(item, pb);
               PriborNumberMenu.Items.Add(item);
            }
         }
      }

      /// <summary>
      /// Reads the device's constants file, sorts it, and adds one checkable item per distinct
      /// number; for a repeated number, the first after sorting is kept. The item matching the
      /// planshet's current number (trimmed, ignoring case) is checked. A missing file adds
      /// nothing.
      /// </summary>
      private void AddNumbers(MenuItem menu, string name)
      {
         string numbeFile = RegPaths.ConstPath + name + ".constants";
         if (File.Exists(numbeFile))
         {
            List<MenuItem> tempMenu = new List<MenuItem>();
            string currentNumber = Registration.Planshet.PriborNumber.GetNumber(name).Trim().ToLower();
            var col = ConstantsCollection.FromFile(numbeFile).Collection;
            col.Sort();
            List<string> added = new List<string>();
            foreach (DeviceConstants dc in col)
            {
               string deviceNumber = dc.Number;
               if (!added.Contains(deviceNumber))
               {
                  string menuHeader = deviceNumber;
                  if (dc.Date != null)
                  {
                     menuHeader += "  [" + dc.Date.Value.ToShortDateString() + "]";
                  }
                  var item = new MenuItem() { Header = menuHeader, IsCheckable = true };
                  item.IsChecked = deviceNumber.Trim().ToLower() == currentNumber;
                  // Choosing a number saves it into the planshet, prepares the curves for
                  // recording and refreshes the device number shown in the status bar.
                  item.Click += (sender, e) =>
                  {
                     var plt = Registration.Planshet;
                     plt.PriborNumber.SetNumber(name, deviceNumber);
                     plt.Save();
                     plt.PrepareCurvesForRecord();
                     SetPriborNumber(plt.PriborNumber.ToString());
                  };
                  tempMenu.Add(item);
                  added.Add(deviceNumber);
               }
            }

            foreach (var menuItem in tempMenu)
            {
               menu.Items.Add(menuItem);
            }
         }
      }

      /// <summary>
      /// Keeps the middle of the visible range in view while scaling. For example, Up 1000 and Down
      /// 3000 give mid 2000, and the panel jumps back to 2000 after the scale changes.
      /// </summary>
      public void SetScale(int scale)
      {
         var dd = mainPanel.DepthDiapason;
         int mid = (int)(dd.Up + (dd.Down - dd.Up) / 2);
         mainPanel.UnitConvert.Scale = scale;
         mainPanel.JumpToDepth(mid);
         mainPanel.Render();
      }

      /// <summary>
      /// The helper's FlashDepth runs on every call. The red flash is skipped if one is already
      /// running. The text turns red for 200 ms and then gets back the brush it had before.
      /// </summary>
      public async Task FlashDepth()
      {
         await MainWindowHelper.FlashDepth();

         if (IsFlashingDepthNow) return;
         IsFlashingDepthNow = true;
         Brush fg = DepthStatusTextBlock.Foreground;
         for (int i = 0; i < 1; i++)
         {
            DepthStatusTextBlock.Foreground = new SolidColorBrush(Colors.Red);
            await Task.Delay(200);
            DepthStatusTextBlock.Foreground = fg;
         }

         IsFlashingDepthNow = false;
      }

      public void UpadteWellInfoComment()
      {
         WellInfoComent_StatusLabel.Text = WellInfo.CurrentWellInfo.Description;
      }

      public void ShowSplashMessage(string title, string text, int timeMs)
      {
         SplashWindow.ShowMessage(title, text, timeMs, this);
      }

      public async void LoadPlanshet(Planshet plt)
      {
         await MainWindowHelper.LoadPlanshet(plt);
      }

      public IMainReg3Panel MainReg3Panel => mainPanel;

      /// <summary>
      /// On registration start, depth is locked and the depth scrollbar is disabled. OnStop only
      /// re-enables the scrollbar.
      /// </summary>
      public void OnStart()
      {
         MainWindowHelper.LockDepth = true;
         MainReg3Panel.SetDepthScrollBarEnabled(false);
      }

      public void OnStop()
      {
         MainReg3Panel.SetDepthScrollBarEnabled(true);
      }

      public void ShowStayWarningForm()
      {
         MainWindowHelper.ShowStayWarningForm();
      }

      /// <summary>
      /// The StandardColors value is passed to the converter as an int to get the text colour.
      /// </summary>
      public void SetStatusLabelState(string state, StandardColors color)
      {
         StatusTextBlock.Text = state;
         StatusTextBlock.Foreground = new SolidColorBrush(SystemColorToSolidBrushConverter.Convert((int)color));
      }

      /// <summary>
      /// Only a lock disables the scrollbar. false leaves it as it is.
      /// </summary>
      public void SetLockDepthState(bool lockDepth)
      {
         if (lockDepth)
         {
            mainPanel.SetDepthScrollBarEnabled(false);
         }
      }

      public void ShowSpectrsWindow()
      {
         MainWindowHelper.ShowSpectrsWindow();
      }

      public void ResetTablePane()
      {
         mainPanel.ResetTablePane();
      }

      public void CreateAcousticWindow(bool show)
      {
         MainWindowHelper.CreateAcousticWindow(show);
      }

      public async void StopRegByTimeRecord()
      {
         await MainWindowHelper.StopRegByTimeRecord();
      }

      public async void CreateRegByTimeWindow()
      {
         await MainWindowHelper.CreateRegByTimeWindow();
      }

      public void CloseSpectrsWindow()
      {
         MainWindowHelper.CloseSpectrsWindow();
      }

      public void SetBigDepthRecInterval(decimal d)
      {
         MainWindowHelper.SetBigDepthRecInterval(d);
      }

      /// <summary>
      /// For each plugin, a WPF control is used if one is offered. Otherwise a WinForms control is
      /// hosted in a WindowsFormsHostEx. Each result goes into a GroupBox headed by the control's
      /// Tag. Plugins without a control add nothing.
      /// </summary>
      public void SetSidePanel()
      {
         this.SidePanelStackPanel.Children.Clear();

         List<FrameworkElement> forms = new List<FrameworkElement>();

         foreach (var plugin in Registration.Plugins)
         {
            var ctrl = plugin.GetSidePanelControlWpf() as Control;
            if (ctrl == null)
            {
               ctrl = plugin.GetSidePanelControl() as Control;
            }

            if (ctrl != null)
            {
               forms.Add(ctrl);
            }
            else
            {
               if (plugin.GetSidePanelControl() is System.Windows.Forms.Control frm)
               {
                  bool authoSize = frm.AutoSize;
                  var host = new WindowsFormsHostEx
                  {
                     Tag = frm.Tag,
                     HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                     VerticalAlignment = System.Windows.VerticalAlignment.Top,
                     Child = frm,
                  };

                  // присвоение свойства child автоматически скидывает autosize
                  frm.AutoSize = authoSize;
                  forms.Add(host);
               }
            }
         }

         foreach (FrameworkElement form in forms)
         {
            var wrapper = new GroupBox() { Header = form.Tag, Margin = new Thickness(4) };
            wrapper.Content = form;
            SidePanelStackPanel.Children.Add(wrapper);
         }
      }

      public void OnReceiveStatusChanged(object sender, EventArgs e)
      {
    
      }

      /// <summary>
      /// Applies resolution, colour settings and scrolling to the main panel.
      /// </summary>
      public void SetMainPanelParams(int res, PlanshColorSettings colorSettings, int scrolling)
      {
         mainPanel.SetResolution(res);
         mainPanel.ColorSettings = colorSettings;
         mainPanel.Scrollig = scrolling;
      }

      public void SetReceiveStatus(string status)
      {
         ConnectionStatustatusTextBlock.Text = status;
      }

      public async Task DepthSet()
      {
         await MainWindowHelper.DepthSet();
      }

      /// <summary>
      /// The power indicator binds to the registrator's power supply controller, is shown, and the
      /// controller is asked to connect.
      /// </summary>
      public void OnRegistratorConnected(Registrator registrator)
      {
         CommandManager.InvalidateRequerySuggested();
         PowerIndicatorGrid.DataContext = registrator.PSUController;
         PowerIndicatorGrid.Visibility = Visibility.Visible;

         MainWindowHelper.OnRegistratorConnected();
         registrator?.PSUController?.TryConnect();
      }

      public void SetDepthScrollBarEnabled(bool enabled)
      {
         mainPanel.SetDepthScrollBarEnabled(enabled);
      }

      public void CloseWelcomeWindow()
      {
         Progress.Close();
      }

      /// <summary>
      /// The side panel is emptied and the power indicator hidden. The connect handler set in Init
      /// rebuilds the side panel on the next connection.
      /// </summary>
      public void OnRegistratorDisconnected(object sender, EventArgs e)
      {
         CommandManager.InvalidateRequerySuggested();
         mainPanel.ResetTablePane();
         MainWindowHelper.OnRegistratorDisconnected();

         SidePanelStackPanel.Children.Clear();
         PowerIndicatorGrid.Visibility = Visibility.Collapsed;

      }

      public bool IsDisposed => false;

      public string WindowCaption => RegPaths.Reg3VerTitle;

      /// <summary>
      /// Captures the window and returns it as BMP-encoded bytes.
      /// </summary>
      public byte[] GetFormImageData()
      {
         MemoryStream ms = new MemoryStream();
         MainWindowHelper.CaptureWindow(this).Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
         return ms.ToArray();
      }

      /// <summary>
      /// Width and Height come from the window's Width and Height properties, not from the captured
      /// bitmap.
      /// </summary>
      public PixelImageData GetFormImagePixelData()
      {
         var bmp = MainWindowHelper.CaptureWindow(this);
         int[,] data = MainWindowHelper.GetPixelData(bmp);
         return new PixelImageData()
         {
            Data = data,
            Width = (int)this.Width,
            Height = (int)this.Height,
         };
      }

      /// <summary>
      /// Runs the delegate on the window's dispatcher and waits for it. The return value is always
      /// null, so the delegate's result is not passed back.
      /// </summary>
      public object Invoke(Delegate method)
      {
         this.Dispatcher.Invoke(method);

         return null;
      }

      public void SetAzerMode()
      {
      
      }

      /// <summary>
      /// The device number menu is disabled while registration is running.
      /// </summary>
      public void EnableMenues()
      {
         PriborNumberMenu.IsEnabled = !Registration.Registring;
         MainWindowHelper.EnableMenues();
      }

      public void ShowMessageBox(string msg, string caption)
      {
         Progress.Close();
         MessageBoxWindow.InfoMessage(this, msg, caption);
      }

      /// <summary>
      /// Returns true only when the dialog result is true. A false or null result gives false.
      /// </summary>
      public bool ShowQuestionMessageBox(string msg, string caption, bool warning = false)
      {
         Progress.Close();
         var icon = warning ? MessageBoxWindow.IconImage.Warning : MessageBoxWindow.IconImage.Info;
         return MessageBoxWindow.Question(this, msg, caption, icon) == true;
      }

      public void ShowWarningMessageBox(string msg, string caption)
      {
         Progress.Close();
         MessageBoxWindow.WarningMessage(this, msg);
      }

      public void ShowErrorMessageBox(string msg, string caption)
      {
         Progress.Close();
         MessageBoxWindow.ErrorMessage(this, msg);
      }

      /// <summary>
      /// DoEvents lets the disabled toolbox be drawn before the long startup work that follows.
      /// </summary>
      public void DisableToolBox()
      {
         ToolBoxStackPanel.IsEnabled = false;
         GlobalUI.UI.DoEvents();
      }

      public void EnableToolBox()
      {
         ToolBoxStackPanel.IsEnabled = true;
      }


      /// <summary>
      /// Asks only when a session exists and holds records. Otherwise it returns true straight
      /// away.
      /// </summary>
      private bool AskClearData()
      {
         if (Registration.Session != null && Registration.Session.Count > 0)
         {
            string msg = "После загрузки планшета будут очищены данные." + "\r\n" + "Продолжить?";
            return ShowQuestionMessageBox(msg, WindowCaption);
         }

         return true;
      }

      /// <summary>
      /// A left double-click shows the full device list in a message box. The tooltip is a string
      /// only when SetPriborNumber shortened the text.
      /// </summary>
      private async void PriborNumber_StatusLabel_MouseDown(object sender, MouseButtonEventArgs e)
      {
         if (e.LeftButton == MouseButtonState.Pressed && e.ClickCount == 2)
         {
            if (sender is TextBlock tb)
            {
               if (tb.ToolTip is string s)
               {
                  await GlobalUI.UI.ShowMessageBoxAsync(s, WindowCaption);
               }
            }
         }
      }

      /// <summary>
      /// Numbers shorter than 30 characters are shown whole, with no tooltip. A 40-character list
      /// shows its first 30 characters plus "...", and the tooltip puts each "; "-separated part on
      /// its own line.
      /// </summary>
      public void SetPriborNumber(string num)
      {
         string pref = StringExtentions.Loc("Device num: ", "№ прибора: ", "Cihaz №-si: ");
         int maxNumLen = 30;
         if (num.Length < maxNumLen)
         {
            PriborNumber_StatusLabel.Text = pref + num;
            PriborNumber_StatusLabel.ToolTip = null;
         }
         else
         {
            PriborNumber_StatusLabel.Text = pref + num.Substring(0, maxNumLen) + "...";
            PriborNumber_StatusLabel.ToolTip = pref + "\r\n" + num.Replace("; ", "\r\n");
         }
      }

      public void CloseChannelsView()
      {
         MainWindowHelper.CloseChannelsView();
      }

      public void CloseAcousticWindow()
      {
         MainWindowHelper.CloseAcousticWindow();
      }

      public void UpdateBigDepth()
      {
         MainWindowHelper.UpdateBigDepth();
      }

      /// <summary>
      /// Reloads the plugins before rebuilding the side panel, so the panel reflects the new plugin
      /// set.
      /// </summary>
      public async void ResetSidePanel()
      {
         await Registration.LoadPlugins();
         SetSidePanel();
      }

      public void SetCaptionText(string caption)
      {
         this.Title = caption;
      }

      public void SetReceiveErrorState(string text, bool blinkSate)
      {
         

      }

      /// <summary>
      /// Runs on the UI thread, so it can be called from any thread. The message is also added to
      /// the helper's NotifyMessages list.
      /// </summary>
      public void ShowNotifyMessage(string title, string msg, NotifyIconType icon, int time)
      {
         Application.Current.Dispatcher.Invoke(() =>
         {
            MainWindowHelper.NotifyMessages.Add(new TextMessageEventArgs(title, msg, icon));
            NotifyWindow.ShowMessage(title, msg, icon, time, this);
         });
      }

      public void MainPanelRender()
      {
         mainPanel.Render();
      }

      public void MainPanelTablePaneRender()
      {
         mainPanel.RenderTablePane();
      }

      public void MainPanelTablePaneDrawDataToTable(OneStepRecord osr)
      {
         mainPanel.DrawDataToTable(osr);
      }

      public void MainPanelDrawData(OneStepRecord odr, RecSession session)
      {
         mainPanel.DrawData(odr,session);
      }

      public void SetPlanshet(Planshet plt)
      {
         mainPanel.Planshet = plt;
      }

      public void SetRegistring(bool registring)
      {
         mainPanel.Registring = registring;
      }

      public void CloseRegByTimeWindow()
      {
         MainWindowHelper.CloseRegByTimeWindow();
      }

      public void SetRegByTimeStabTime(int time)
      {
         MainWindowHelper.SetRegByTimeStabTime(time);
      }

      public bool IsTimeRegistring()
      {
         return MainWindowHelper.IsTimeRegistring();
      }

      public void AddRegByTimeData(RegData rd, RegistredData data, bool newData)
      {
         MainWindowHelper.AddRegByTimeData(rd,data,newData);
      }

      /// <summary>
      /// Refreshes which registrator menu item is visible every time the menu opens.
      /// </summary>
      private void RegistratorMenuItemMenuItem_SubmenuOpened(object sender, RoutedEventArgs e)
      {
         SetTalrezoMenu();
      }

      private void SetTalrezoMenu()
      {
         V6Registrator r = Registrator.Current as V6Registrator;
         // The parameters item shows for a connected V6Registrator, and the plain Talrezo item
         // otherwise. Exactly one of them is visible.
         bool isTalrezo = r != null && r.Connected;
         talrezoParamsMenu.Visibility = isTalrezo ? Visibility.Visible : Visibility.Collapsed;
         talrezoMenu.Visibility = !isTalrezo ? Visibility.Visible : Visibility.Collapsed;
      }

      /// <summary>
      /// Each new frame flips the exchange indicator; the status bar shows the frame's depth, depth
      /// shift and speed in the configured depth units.
      /// </summary>
      private void OnRawDataReceived(object sender, RawDataReceivedEventArgs e)
      {
         // The indicator flips only when a frame has new data. A frame without new data still
         // updates the depth, shift and speed texts.
         if (e.RegData.HasNewData)
            ExchangeIndicatorTick(exchangeState = !exchangeState);
         string units = Reg3Config.Instance.DepthUnits.ToString().ToLower();
         SetDepthSpeedNabegStatus(Loc("Depth", "Глубина") + ": " + e.RegData.Depth_M.ToString("0.00") + " " + units,
            Loc("Depth shift", "Набег") + ": " + e.RegData.Nabeg + Loc(" cm", " см"),
            Loc("Speed", "Скорость") + ": " + e.RegData.RoundedSpeed + " " + units + Loc("/h", "/ч"));
      }

      /// <summary>
      /// Last state sent to ExchangeIndicatorTick. It is toggled on each new-data frame.
      /// </summary>
      private bool exchangeState;

      public void ExchangeIndicatorTick(bool state)
      {
         if (state)
         {
            ExchangeIndicatorEllipse.Fill = Ex1Brush;
         }
         else
         {
            ExchangeIndicatorEllipse.Fill = Ex2Brush;
         }
      }

      public void SetDepthSpeedNabegStatus(string depth, string nabeg, string speed)
      {
         this.DepthStatusTextBlock.Text = depth;
         this.NabegStatusTextBlock.Text = nabeg;
         this.SpeedtatusTextBlock.Text = speed;
      }

      /// <summary>
      /// PreviewKeyDown handles these keys before focused child controls do. Marking them handled
      /// keeps Up and Down from also scrolling or moving focus. Escape removes the depth cursor and
      /// the arrows move it one step.
      /// </summary>
      private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Escape)
         {
            MainWindowHelper.RemoveCursor();
            e.Handled = true;
         }
         else if (e.Key == Key.Up)
         {
            MainWindowHelper.MoveCursorOneStep(true);
            e.Handled = true;
         }
         else if (e.Key == Key.Down)
         {
            MainWindowHelper.MoveCursorOneStep(false);
            e.Handled = true;
         }
      }

      /// <summary>
      /// Points every item's CommandTarget at the element the menu was opened on, so routed
      /// commands reach that element and not the element with keyboard focus. The flag belongs to
      /// the window, so the walk runs only on the first opening.
      /// </summary>
      private void ContextMenu_Opened(object sender, RoutedEventArgs e)
      {
         if (!this._ContextMenuUpdated)
         {
            var cm = (ContextMenu)sender;
            this.SetCommandTargetRecursive(cm.Items, cm.PlacementTarget);
            this._ContextMenuUpdated = true;
         }
      }
      /// <summary>
      /// Walks nested submenus depth-first. Entries that are not MenuItems, such as separators, are
      /// skipped.
      /// </summary>
      private void SetCommandTargetRecursive(ItemCollection items, IInputElement target)
      {
         foreach (object obj in items)
         {
            MenuItem menuItem = obj as MenuItem;
            if (menuItem != null)
            {
               menuItem.CommandTarget = target;
               if (menuItem.HasItems)
               {SetCommandTargetRecursive(menuItem.Items, target);}
            }
         }
      }
   }
}
