/*
 * Hosts the viewer for one opened interval file and binds its menus and keys to actions. On load
 * it installs the global UI and Win32 providers, hands the file name to an IntervalViewerHelper,
 * and sets itself as DataContext so the XAML can bind to the command properties and the Scales
 * list. Most commands forward to the helper. The rest open side windows that follow MainPanel's
 * cursor, or drive the cursor. A DispatcherTimer and the MoveCursorStep field are shared by
 * StartMoveCurser, MoveCursor_timer_Tick and StopMoveCursor to move the cursor continuously.
 */
using Brideno;
using Brideno.Dialogs;
using Brideno.Registration;
using RalnoRia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Implementation.Editors;
using WinForms = System.Windows.Forms;
using static RalnoRia.MessageBoxWindow;
namespace BrineNor
{
    /// <summary>
    /// Interaction logic for IntervalViewWindow.xaml
    /// </summary>
    public partial class IntervalViewWindow : Window
    {
        /// <summary>
        /// Set up in Window_Loaded but left disabled; only StartMoveCurser enables it.
        /// </summary>
        private DispatcherTimer MoveCursor_timer = new DispatcherTimer();

        public IntervalViewerHelper Helper { get; set; }
        public string FileName { get; }

        public IntervalViewWindow(string fileName)
        {
            InitializeComponent();
            FileName = fileName;
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The global providers are installed before the helper is created, so OpenFile and
            // later dialogs can use GlobalUI.UI and GlobalWin32.Win32.
            UIUtils.SetScaelFactor(new WindowInteropHelper(this).Handle);
            GlobalUI.UI = new GlobalUIWPF();
            WinForms.Application.EnableVisualStyles();
            GlobalWin32.Win32 = new GlobalWin32Provider();

            MainPanel.PlanshetChanged += OnPlanshetChanged;

            Helper = new IntervalViewerHelper(this, MainPanel);
            Helper.OpenFile(FileName);
            // Read after OpenFile, so the caption reflects the file just opened.
            Title = Helper.Caption;

            var visible = UserSettings.Get("TableVisible");
            // The stored setting is applied only when it is a bool; a missing or differently typed
            // value leaves MainPanel's default.
            if (visible is bool)
                MainPanel.TableVisible = (bool)visible;

            DataContext = this;
            MoveCursor_timer.Interval = TimeSpan.FromMilliseconds(250);
            MoveCursor_timer.Tick += MoveCursor_timer_Tick;
            MainPanelGrid.Visibility = Visibility.Visible;
        }

        private void OnPlanshetChanged(object sender, EventArgs e)
        {
            MainPanel.Render();
        }

        /// <summary>
        /// Static, so the eight scale entries are built once on first access and shared by every
        /// window instance.
        /// </summary>
        static List<ScaleItemMenuItemModel> _Scales = null;
        public List<ScaleItemMenuItemModel> Scales
        {
            get
            {
                if (_Scales == null)
                {
                    _Scales = new List<ScaleItemMenuItemModel>()
                    {
                        new ScaleItemMenuItemModel(10),
                        new ScaleItemMenuItemModel(20),
                        new ScaleItemMenuItemModel(50),
                        new ScaleItemMenuItemModel(100),
                        new ScaleItemMenuItemModel(200),
                        new ScaleItemMenuItemModel(500),
                        new ScaleItemMenuItemModel(1000),
                        new ScaleItemMenuItemModel(2000),
                    };
                }
                return _Scales;
            }
        }

        #region Commands

        /// <summary>
        /// Each getter builds a new command object on every access. The async lambdas become plain
        /// Action delegates, so Execute returns at the first await, before the helper operation
        /// finishes.
        /// </summary>
        public WindowCommand RecalculateCmd => new WindowCommand(() => Helper.Recalculate());
        public WindowCommand ReplacePlanshetCmd => new WindowCommand(()=>Helper.ReplacePlanshet());
        public WindowCommand ReplaceToCurrentCmd => new WindowCommand(() => Helper.ReplaceToCurrent());
        public WindowCommand UpdatePlanshetParamsCmd => new WindowCommand(() => Helper.UpdatePlanshetParams());
        public WindowCommand ExportPlanshetCmd => new WindowCommand(()=> Helper.ExportPlanshet());
        public WindowCommand EditPlanshetCmd => new WindowCommand(()=> EditPlanshet());
        public WindowCommand MMDepthCorrectionCmd => new WindowCommand(()=> Helper.MMDepthCorrection());
        public WindowCommand SaveCmd => new WindowCommand(()=> Helper.Save());
        public WindowCommand SaveAsCmd => new WindowCommand(() => Helper.SaveAs());
        public WindowCommand ImportIntervalCmd => new WindowCommand(async () => await Helper.ImportInterval());
        public WindowCommand ImportLASCmd => new WindowCommand(async () => await Helper.ImportLAS());
        public WindowCommand ImportClipboardGDTCmd => new WindowCommand(()=>Helper.ImportClipboardGDT());
        public WindowCommand ClearImportedCmd => new WindowCommand(async () => await Helper.ClearImported());
        public WindowCommand SaveCurvesToLISCmd => new WindowCommand(async () => await Helper.SaveCurvesToLIS());
        public WindowCommand SaveCurvesToLASCmd => new WindowCommand(async () => await Helper.SaveCurvesToLAS());
        public WindowCommand SaveCurvesToExcelCmd => new WindowCommand(async () => await Helper.SaveCurvesToExcel());
        public WindowCommand SaveCurvesToGdtCmd => new WindowCommand(async () => await Helper.SaveCurvesToGdt());
        public WindowCommand SaveToBMPCmd => new WindowCommand(async () => await Helper.SaveToBMP());
        public WindowCommand ExportSpectrsToTXTCmd => new WindowCommand(()=>Helper.ExportSpectrsToTXT());
        public WindowCommand PrintCmd => new WindowCommand(() => Helper.Print());
        public WindowCommand PrintSettingsCmd => new WindowCommand(() => ShowPrintSettings());
        public WindowCommandParam SetScaleCmd => new WindowCommandParam((p) => SetScale(p));
        public WindowCommand ViewInfoCmd => new WindowCommand(() => ViewInfo());
        public WindowCommand ViewStatisticCmd => new WindowCommand(() => ViewStatistic());
        public WindowCommand ViewEventsCmd => new WindowCommand(() => Helper.ViewRegistratorEvents());
        public WindowCommand SelectTracksCmd => new WindowCommand(() => SelectTracks());
        public WindowCommand DepthShiftCmd => new WindowCommand(() => ShiftCurvesDepth());
        public WindowCommand ViewAcousticCmd => new WindowCommand(() => ViewAcoustic());
        public WindowCommand ViewSpectrsCmd => new WindowCommand(() => ViewSpectrs());
        public WindowCommand CalcPerfCmd => new WindowCommand(() => CalcPerf());
        public WindowCommand QualCmd => new WindowCommand(() => Helper.ОценкаКачества());
        public WindowCommand CursorUpCmd => new WindowCommand(() => StartMoveCurser(true));
        public WindowCommand CursorDownCmd => new WindowCommand(() => StartMoveCurser(false));
        public WindowCommand CursorStopCmd => new WindowCommand(() => StopMoveCursor());
        #endregion
        #region Commands Implementations

        /// <summary>
        /// Switches the depth scale and keeps the view centred. For example, with Up = 1000 and
        /// Down = 3000 the centre is 1000 + 2000 / 2 = 2000, and the panel jumps back there after
        /// the scale changes. The existing Resolution is kept, and every menu item is notified so
        /// the checked scale updates.
        /// </summary>
        void SetScale(object param)
        {
            if (param is ScaleItemMenuItemModel scale)
            {
                var diapason = MainPanel.DepthDiapason;
                long center = diapason.Up + (diapason.Down - diapason.Up) / 2;
                Reg3Config.Instance.Scale = scale.Scale;
                MainPanel.UnitConvert = new UnitConvert(scale.Scale, MainPanel.UnitConvert.Resolution);
                MainPanel.JumpToDepth(center);
                MainPanel.Render();
                foreach (var item in Scales)
                    item.NotifySelectedChanged();
            }
        }
        /// <summary>
        /// The shift runs only if the dialog returns true and the user then confirms the warning
        /// question.
        /// </summary>
        void ShiftCurvesDepth()
        {
            ShiftDepthWindow wnd = new ShiftDepthWindow();
            wnd.Title = "Сместить кривые по глубине";
            if (wnd.ShowDialogGetOwner() == true)
            {
                string message = "Вы уверены, что хотите сместить все кривые по глубине на " + wnd.Depth.ToString() + " м?";
                if (Question(this, message, "Предупреждение", IconImage.Warning) != true)
                    return;
                Helper.ShiftCurvesDepth(wnd.SelectedShift);
            }
        }
        /// <summary>
        /// With no cursor yet, the cursor is placed just past one end of the session. Going up, it
        /// goes to MaxIndex plus MaxRecordPointCm; going down, to MinIndex minus it. The timer then
        /// moves it each tick. Up uses a negative step, so the depth value decreases.
        /// </summary>
        void StartMoveCurser(bool up)
        {
            if (MainPanel.CursorPosition == null)
            {
                int MaxRecordPointCm = Helper.Interval.IntervalInfo.Planshet.MaxRecordPointCm;

                long c = up ? (int)(Helper.Interval.Session.MaxIndex + MaxRecordPointCm) : (int)(Helper.Interval.Session.MinIndex - MaxRecordPointCm);
                MainPanel.SetCursor((int)c);
            }
            MoveCursor_timer.IsEnabled = true;
            MoveCursorStep = up ? -Helper.Interval.Session.Step : Helper.Interval.Session.Step;
        }
        void StopMoveCursor()
        {
            MoveCursor_timer.IsEnabled = false;
            MoveCursorStep = 0;
        }
        /// <summary>
        /// Moves the cursor by step. When limt is true it wraps at the ends. Example: MinIndex 0,
        /// MaxIndex 1000, MaxRecordPointCm 50, step 10. Moving down, reaching 1060 (&gt; 1050)
        /// resets the cursor to 0. Moving up, reaching 40 (&lt; 50) resets it to 1000. The arrow
        /// keys pass false for a single unwrapped step.
        /// </summary>
        void MoveCursor(int step, bool limt=true)
        {
            if (MainPanel.CursorPosition != null)
            {
                int ii = MainPanel.CursorPosition.Depth + step;
                MainPanel.SetCursor(ii);
                if (limt == false)
                    return;
                int MaxRecordPointCm = Helper.Interval.IntervalInfo.Planshet.MaxRecordPointCm;
                if (ii > (Helper.Interval.Session.MaxIndex + MaxRecordPointCm) && step > 0)
                    MainPanel.SetCursor((int)Helper.Interval.Session.MinIndex);
                else if (ii < (Helper.Interval.Session.MinIndex + MaxRecordPointCm) && step < 0)
                    MainPanel.SetCursor((int)Helper.Interval.Session.MaxIndex);
            }
        }
        /// <summary>
        /// Signed step applied on each timer tick; 0 when stopped.
        /// </summary>
        int MoveCursorStep = 0;
        private void MoveCursor_timer_Tick(object sender, EventArgs e)
        {
            // If the cursor has been cleared, the timer stops itself instead of ticking with
            // nothing to move.
            if (MainPanel.CursorPosition != null)
                MoveCursor(MoveCursorStep);
            else
                StopMoveCursor();
        }

        void CalcPerf()
        {
            // Each call opens a new window and subscribes it to cursor changes.
            var wnd = new ДопускПерфоратора_Form();
            MainPanel.CursorWasSet += wnd.OnCursor;
            wnd.Show();
        }
        void ViewAcoustic()
        {
            // Reuses the existing acoustic window while it is still loaded, and only brings it to
            // the front.
            if (Helper.AcousticViewWindow is AcousticWindow form && form.IsLoaded)
            {
                form.Activate();
                return;
            }
            // Only plugins flagged WorkInInterval are passed in.
            AcousticWindow AcousticViewWindow = new AcousticWindow(Helper.Planshet, Helper.Plugins.Where(p => p.WorkInInterval).ToArray());
            AcousticViewWindow.Owner = this;
            Helper.AcousticViewWindow = AcousticViewWindow;
            AcousticViewWindow.Show();
            // Without a cursor the window opens empty and waits for a later cursor change.
            if (MainPanel.CursorPosition != null)
            {
                AcousticViewWindow.DrawWaves(MainPanel.CursorPosition.Depth, Helper.Interval.Session);
            }
            SetHalfScreen(AcousticViewWindow);
        }
        /// <summary>
        /// Tiles this window on the left half of the work area and w on the right half. For
        /// example, a 1920×1040 work area at (0,0) gives both windows a width of 960 and a height
        /// of 1040, with w at Left 960. The window is restored first so the new bounds apply on
        /// screen and not only to the restored size.
        /// </summary>
        void SetHalfScreen(Window w)
        {
            var rc = SystemParameters.WorkArea;
            WindowState = WindowState.Normal;

            var width = rc.Width;
            var height = rc.Height;
            var halfWidth = width / 2;
            this.Left = rc.Left;
            this.Top = rc.Top;
            this.Width = halfWidth;
            this.Height = height;

            w.Left = rc.Left + halfWidth;
            w.Top = rc.Top;
            w.Width = halfWidth;
            w.Height = height;

        }
        void ViewSpectrs()
        {
            // Like ViewAcoustic, a loaded spectra window is just activated.
            if (Helper.SpectrsWindow is SpectrsWindow spect && spect.IsLoaded)
            {
                spect.Activate();
                return;
            }

            var wnd = new SpectrsWindow(Helper.Interval.IntervalInfo.Planshet) { AllowClose = true, Owner =this };
            Helper.SpectrsWindow = wnd;
            wnd.DisableSelections();
            wnd.SetPluginControl(Helper.Plugins.Where(p => p.WorkInInterval).ToArray());
            wnd.Show();
            if (MainPanel.CursorPosition != null)
            {
                // The window and every WorkInInterval plugin are drawn for the current cursor
                // depth.
                wnd.SetData(Helper.Interval.Session, MainPanel.CursorPosition.Depth);
                foreach (IRegPlugin p in Helper.Plugins)
                {
                    if (p.WorkInInterval)
                        p.RedrawFromInterval(Helper.Interval.Session, MainPanel.CursorPosition.Depth);
                }
            }
            SetHalfScreen(wnd);
        }

        void SelectTracks()
        {
            var plt = Helper.Planshet;
            // The wrappers are built once and reused, so the Contains check below matches the same
            // instances handed to the dialog.
            var tracks = plt.Roads.Select(r => new TrackWithDescription(r, plt)).ToArray();
            ItemsSelectionWindow wnd = new ItemsSelectionWindow(tracks, false);
            // Tracks that are visible now start out selected.
            wnd.SetSelected(tracks.Where(r=>r.Road.Visible).Cast<object>().ToList());
            if (wnd.ShowDialogGetOwner() == true)
            {
                var shows = wnd.SelectedObjects;
                // Every track not in the selection is hidden, and every selected track is shown.
                foreach (var t in tracks)
                    t.Road.Visible = shows.Contains(t);
                // The roads are reordered before both the plot and the table pane are re-rendered.
                plt.Roads.OrderRoads();
                MainPanel.Render();
                MainPanel.RenderTablePane();
            }
        }
        void ViewStatistic()
        {
            StatisticWindow form = new StatisticWindow(Helper.Planshet, Helper.Interval.Session);
            // Links both ways: the statistics window follows cursor changes and can move the
            // cursor through SetCursor. The cursor handler is removed when the window closes.
            MainPanel.CursorWasSet += form.OnCursor;
            form.Closed += (s, a) => MainPanel.CursorWasSet -= form.OnCursor;
            form.SetCursor += StatisticForm_SetCursor;
            form.Show();
        }
        private void StatisticForm_SetCursor(object sender, SetCursorEventArgs e)
        {
            MainPanel.SetCursor(e.Depth);
        }

        async void ViewInfo()
        {
            var oldInfo = Helper.Interval.IntervalInfo;
            // A null result means the edit was cancelled, and the existing info is kept.
            var info = await GlobalUI.UI.EditObjectProps(oldInfo);
            if (info != null)
                Helper.Interval.IntervalInfo = info;
        }
        void EditPlanshet()
        {
            // Edits a clone, so cancelling the editor leaves the current planshet untouched. On OK
            // the clone replaces it in both the helper and the panel.
            var plt = Helper.Planshet.GetClone();
            if (new PlanshetEditorWindow(plt){Owner = this}.ShowDialog() == true)
            {
                Helper.Planshet = plt;
                MainPanel.Planshet = Helper.Planshet;
            }
        }
        async void ShowPrintSettings()
        {
            // The config is saved only when the editor returns settings; null means cancelled.
            var ps = await GlobalUI.UI.EditObjectProps(Reg3Config.Instance.PrintSettings, "Параметры печати");
            if (ps != null)
            {
                Reg3Config.Instance.PrintSettings = ps;
                Reg3Config.Save();
            }
        }
        #endregion
        /// <summary>
        /// Up and Down always move one step without wrapping. When left Ctrl is held they also
        /// start continuous movement, and Ctrl+Space stops it. A plain Space is not handled here.
        /// </summary>
        private void RootWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                MoveCursor(-Helper.Interval.Session.Step, false);
                e.Handled = true;
            }
            if (e.Key == Key.Down)
            {
                MoveCursor(Helper.Interval.Session.Step, false);
                e.Handled = true;
            }
            if (Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                if (e.Key == Key.Up)
                {
                    StartMoveCurser(true);
                    e.Handled = true;
                }
                if (e.Key == Key.Down)
                {
                    StartMoveCurser(false);
                    e.Handled = true;
                }
                if (e.Key == Key.Space)
                {
                    StopMoveCursor();
                    e.Handled = true;
                }
            }
        }
    }
}
