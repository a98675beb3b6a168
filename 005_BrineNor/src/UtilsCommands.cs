/*
 * Declares the routed commands for the utilities menu of MainReg3Window and binds each one to a
 * MainWindowHelper action. Each label is built from an English and a Russian text, either through
 * the static Loc helper or the string extension. The bindings are registered at class level in the
 * static constructor, so they apply to every MainReg3Window instance once this class is first
 * used. Three commands are enabled only while a registrator is connected; the others have no
 * enablement check.
 */
using Brideno;
using System;
using System.Windows;
using System.Windows.Input;

namespace BrineNor
{
    public class UtilsCommands : CommandsBase
    {
        /// <summary>
        /// The name string and owner type identify the command. This one has no keyboard gesture.
        /// </summary>
        public static RoutedUICommand ImportSettings { get; set; }  = new RoutedUICommand(Loc("Import Settings", "Импорт настроек"), "ImportSettings", typeof(MainReg3Window));

        /// <summary>
        /// Ctrl+E triggers export from anywhere the routed command can reach the window.
        /// </summary>
        public static RoutedUICommand ExportSettings { get; set; }  = new RoutedUICommand(Loc("Export Settings", "Экспорт настроек"), "ExportSettings", typeof(MainReg3Window), GetInputGesture(Key.E, ModifierKeys.Control));

        /// <summary>
        /// nameof keeps the command name equal to the property name, so renaming the property keeps
        /// them in step.
        /// </summary>
        public static RoutedUICommand ExportPlanshFolder { get; set; } = new RoutedUICommand("Export Plansh Catalog".Loc("Экспорт каталога планшетов"), nameof(ExportPlanshFolder), typeof(MainReg3Window));
        
        public static RoutedUICommand OpenCLSEditor { get; set; } = new RoutedUICommand("CLS Editor".Loc("Редактор CLS"), nameof(OpenCLSEditor), typeof(MainReg3Window));

        public static RoutedUICommand TenseCalibration { get; set; } = new RoutedUICommand("Tense Calibration".Loc("Калибровка датчика натяжения"), nameof(TenseCalibration), typeof(MainReg3Window));

        public static RoutedUICommand ColorCurves { get; set; } = new RoutedUICommand("Set Curves Colors".Loc("Раскрасить кривые"), nameof(ColorCurves), typeof(MainReg3Window));

        public static RoutedUICommand DepthTimeRecorder { get; set; } = new RoutedUICommand("Depth Time Recorder".Loc("Запись глубины и времени"), nameof(DepthTimeRecorder), typeof(MainReg3Window));

        public static RoutedUICommand TemplatesEditor { get; set; } = new RoutedUICommand("Templates Editor".Loc("Параметры шаблонов"), nameof(TemplatesEditor), typeof(MainReg3Window));

        public static RoutedUICommand DepthCoefCalclByMM { get; set; } = new RoutedUICommand("Depth Coefficient Calclulation By MM".Loc("Расчет коэффициента ролика по ММ"), nameof(DepthCoefCalclByMM), typeof(MainReg3Window));

        public static RoutedUICommand DepthCoefCalc { get; set; } = new RoutedUICommand("Depth Coefficient Calclulation".Loc("Вычисление коэффициента коррекции по ролику"), nameof(DepthCoefCalc), typeof(MainReg3Window));

        public static RoutedUICommand StayTimeControl { get; set; } = new RoutedUICommand("Stay Time Control".Loc("Контроль времени стоянки"), nameof(StayTimeControl), typeof(MainReg3Window));

        /// <summary>
        /// A bare Insert press fires this command unless an element closer to the focus handles the
        /// key first.
        /// </summary>
        public static RoutedUICommand EnterManualMM { get; set; } = new RoutedUICommand("Enter Manual MM".Loc("Ручной ввод MM"), nameof(EnterManualMM), typeof(MainReg3Window), GetInputGesture(Key.Insert, ModifierKeys.None));

        public static RoutedUICommand DepthTimeFromInterval { get; set; } = new RoutedUICommand("Get Depth Time From Interval".Loc("Глубина и время из интервала"), nameof(DepthTimeFromInterval), typeof(MainReg3Window));

        public static RoutedUICommand DepthMonitoring { get; set; } = new RoutedUICommand("Remote Depth Monitoring".Loc("Удаленный мониторинг глубины"), nameof(DepthMonitoring), typeof(MainReg3Window));

        /// <summary>
        /// Static property initializers run before this body, so every command object already
        /// exists when it is bound here.
        /// </summary>
        static UtilsCommands()
        {
            // The async lambdas become async void handlers. Executed returns at the first
            // unfinished await, and the rest of the work continues on the UI thread's context. An
            // exception thrown after that point is raised on the dispatcher instead of reaching
            // the command's invoker.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ImportSettings, async (s, e) => await MainWindowHelper.ImportSettings()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ExportSettings, async (s, e) => await MainWindowHelper.ExportSettings()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ExportPlanshFolder, async (s, e) => await MainWindowHelper.ExportPlanshFolder()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenCLSEditor, (s, e) => MainWindowHelper.OpenCLSEditor()));
            // The third argument is the CanExecute handler, so menu items and gestures for this
            // command are disabled while no registrator is connected.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(TenseCalibration, (s, e) => MainWindowHelper.TenseCalibration(), CanExecuteifRegistratorConnected));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ColorCurves, (s, e) => MainWindowHelper.ColorCurves()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(DepthTimeRecorder, async (s, e) => await MainWindowHelper.DepthTimeRecorder(), CanExecuteifRegistratorConnected));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(TemplatesEditor, (s, e) => MainWindowHelper.TemplatesEditor()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(DepthCoefCalclByMM, (s, e) => MainWindowHelper.DepthCoefCalclByMM(), CanExecuteifRegistratorConnected));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(DepthCoefCalc, (s, e) => MainWindowHelper.DepthCoefCalc()));
            // The command is named StayTimeControl, but it opens the stay warning form.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(StayTimeControl, (s, e) => MainWindowHelper.ShowStayWarningForm()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(EnterManualMM, (s, e) => MainWindowHelper.EnterManualMM()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(DepthTimeFromInterval, async (s, e) => await MainWindowHelper.DepthTimeFromInterval()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(DepthMonitoring, (s, e) => MainWindowHelper.DepthMonitoring()));
        }

        /// <summary>
        /// WPF calls this each time it requeries command state, such as after input or focus
        /// changes. A change in connection therefore shows in the menu on the next requery, not at
        /// the moment it happens.
        /// </summary>
        static void CanExecuteifRegistratorConnected(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Registrator.CurrentConnected;
        }
    }
}
