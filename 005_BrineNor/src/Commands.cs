/*
 * Declares the routed UI commands for the main registration window's file, help and
 * horizontal-tool menus, and wires each one to a MainWindowHelper or Registration.Session action.
 * Each class creates its commands as static properties. Its static constructor then registers
 * class-level bindings on MainReg3Window, so every instance of that window handles them.
 * Enablement comes from CanExecute handlers that read shared static state: the session count, the
 * Recording flag, the imported curve list and the current registrator. WPF treats a command bound
 * without a CanExecute handler as always enabled.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using System.Windows;
using System.Windows.Input;
using Brideno;
using Microsoft.Win32;
using Brideno.Registration;
using RalnoRia;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Groups the commands for clearing data, importing, exporting, sending and printing. A static
    /// constructor runs only when a static member is first accessed, so these bindings exist only
    /// after something touches the class, for example markup that references
    /// FileCommands.ClearData.
    /// </summary>
    public class FileCommands : CommandsBase
    {
        /// <summary>
        /// Ctrl+Delete is attached through GetInputGesture. The bindings capture the command
        /// instances created here. A command assigned through a public setter after the static
        /// constructor has run therefore has no handler.
        /// </summary>
        public static RoutedUICommand ClearData { get; set; } = new RoutedUICommand("Очистить данные", "ClearData", typeof(MainReg3Window), GetInputGesture(Key.Delete, ModifierKeys.Control));
        public static RoutedUICommand ImportRD { get; set; } = new RoutedUICommand("Исходные данные (RD)", "ImportRD", typeof(MainReg3Window));
        public static RoutedUICommand ImportRDImm { get; set; } = new RoutedUICommand("Исходные данные (RD) с имитацией глубины", "ImportRDImm", typeof(MainReg3Window));
        public static RoutedUICommand ImportInterval { get; set; } = new RoutedUICommand("Импорт Интервала", "ImportInterval", typeof(MainReg3Window));
        public static RoutedUICommand ImportLAS { get; set; } = new RoutedUICommand("Импорт LAS", "ImportLAS", typeof(MainReg3Window));
        public static RoutedUICommand ImportGDT { get; set; } = new RoutedUICommand("Импорт GDT", "ImportGDT", typeof(MainReg3Window));
        public static RoutedUICommand ClearImported { get; set; } = new RoutedUICommand("Очистить импортированные", "ClearImported", typeof(MainReg3Window));
        public static RoutedUICommand ExportLIS { get; set; } = new RoutedUICommand("LIS", "ExportLIS", typeof(MainReg3Window));
        public static RoutedUICommand ExportLAS { get; set; } = new RoutedUICommand("LAS", "ExportLAS", typeof(MainReg3Window));
        public static RoutedUICommand ExportGDT { get; set; } = new RoutedUICommand("GDT", "ExportGDT", typeof(MainReg3Window));
        public static RoutedUICommand ExportExcel { get; set; } = new RoutedUICommand("Excel", "ExportExcel", typeof(MainReg3Window));
        public static RoutedUICommand ExportInterval { get; set; } = new RoutedUICommand("Интервал", "ExportInterval", typeof(MainReg3Window));
        public static RoutedUICommand ExportPNG { get; set; } = new RoutedUICommand("PNG", "ExportPNG", typeof(MainReg3Window));
        public static RoutedUICommand SendToKip { get; set; } = new RoutedUICommand("Передача в КИП", "SendToKip", typeof(MainReg3Window));
        public static RoutedUICommand Print { get; set; } = new RoutedUICommand("Печать", "Print", typeof(MainReg3Window));
        public static RoutedUICommand PrintSettings { get; set; } = new RoutedUICommand("Print Settings".Loc("Параметры печати"), "PrintSettings", typeof(MainReg3Window));

        /// <summary>
        /// The async lambdas become async void handlers. Executed returns at the first await, so
        /// the command source does not wait for the operation, and any exception thrown after that
        /// await is raised on the dispatcher instead of at the invoking control.
        /// </summary>
        static FileCommands()
        {
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ClearData, async (object s, ExecutedRoutedEventArgs e) => await MainWindowHelper.ClearData(), CanExecuteClearData));
            // ImportRD and ImportRDImm share ImpoprtServerData, and the boolean argument is the
            // only difference between them. Like ImportInterval, ImportLAS and ImportGDT, they
            // have no CanExecute handler, so they stay enabled while recording.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ImportRD, async (object s, ExecutedRoutedEventArgs e) => await MainWindowHelper.ImpoprtServerData(false)));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ImportRDImm, async (object s, ExecutedRoutedEventArgs e) => await MainWindowHelper.ImpoprtServerData(true)));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ImportInterval, async (object s, ExecutedRoutedEventArgs e) => await MainWindowHelper.ImportInterval()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ImportLAS, async (object s, ExecutedRoutedEventArgs e) => await MainWindowHelper.ImportLas()));
            // ImportGDT is called synchronously, so its work runs on the UI thread inside the
            // Executed event.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ImportGDT, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.ImportGDT()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ClearImported, async (object s, ExecutedRoutedEventArgs e) => await MainWindowHelper.ClearImported(), CanExecuteClearImported));

            // Every export reuses CanExecuteClearData. With Session.Count 5 and Recording false
            // the command is enabled; with Count 5 while recording, or with Count 0, it is
            // disabled. Registration.Planshet is read when the command runs, not when it is
            // registered.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ExportLIS, async (object s, ExecutedRoutedEventArgs e) => await Registration.Session.SaveCurvesToLIS(Registration.Planshet), CanExecuteClearData));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ExportLAS, async (object s, ExecutedRoutedEventArgs e) => await Registration.Session.SaveCurvesToLAS(Registration.Planshet), CanExecuteClearData));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ExportGDT, async (object s, ExecutedRoutedEventArgs e) => await Registration.Session.SaveCurvesToGdt(Registration.Planshet), CanExecuteClearData));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ExportExcel, async (object s, ExecutedRoutedEventArgs e) => await Registration.Session.SaveCurvesToExcel(Registration.Planshet), CanExecuteClearData));
            // ExportInterval uses the same gate as the other exports but calls its helper
            // synchronously, with no await.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ExportInterval, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.ExportToInterval(), CanExecuteClearData));
            // Reg3Config.Instance.Scale is read each time the command executes, so a changed scale
            // applies to the next PNG export without re-registering the binding.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ExportPNG, async (object s, ExecutedRoutedEventArgs e) => await Registration.Session.SaveToBMP(Registration.Planshet, Reg3Config.Instance.Scale), CanExecuteClearData));

            // SendToKip, Print and PrintSettings have no CanExecute handler, so they stay enabled
            // even with an empty session or during recording.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(SendToKip, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.SendToKip())); 
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(Print, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.Print())); ;
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(PrintSettings, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.PrintSettings()));
        }
        /// <summary>
        /// WPF calls this whenever it requeries commands, not at the moment Recording or the
        /// session changes. The &amp;&amp; short-circuits: when Count is 0, Recording is not read.
        /// ClearData and all six exports depend on this single rule.
        /// </summary>
        private static void CanExecuteClearData(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = Registration.Session.Count > 0 && !Registration.Recording;
        /// <summary>
        /// Looks only at the imported curve count and ignores Recording, so ClearImported is
        /// enabled during recording whenever at least one curve has been imported.
        /// </summary>
        private static void CanExecuteClearImported(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = Planshet.Imported_Curves.Count > 0;
    }
    /// <summary>
    /// None of the four help commands has a CanExecute handler, so they are available in any window
    /// state.
    /// </summary>
    public class HelpCommands : CommandsBase
    {
        /// <summary>
        /// Plain F1 opens About, while OpenToolHelp below uses Ctrl+F1. Both gestures live on the
        /// same window, so the modifier alone decides which command runs.
        /// </summary>
        public static RoutedUICommand OpenAbout { get; set; } = new RoutedUICommand(Loc("About...", "О Программе"), "OpenAbout", typeof(MainReg3Window), GetInputGesture(Key.F1, ModifierKeys.None));
        public static RoutedUICommand OpenShortHelp { get; set; } = new RoutedUICommand(Loc("Short Help", "Краткое описание"), "OpenShortHelp", typeof(MainReg3Window));
        public static RoutedUICommand OpenExpressionHelp { get; set; } = new RoutedUICommand(Loc("Expressions Help", "Описание формул"), "OpenExpressionHelp", typeof(MainReg3Window));
        public static RoutedUICommand OpenToolHelp { get; set; } = new RoutedUICommand(Loc("Selected Tool Description", "Описание выбранного прибора"), "OpenToolHelp", typeof(MainReg3Window), GetInputGesture(Key.F1, ModifierKeys.Control));

        static HelpCommands()
        {
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenAbout, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenAbout()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenShortHelp, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenShortHelp()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenExpressionHelp, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenExpressionHelp()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenToolHelp, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenToolHelp()));
        }
    }
    /// <summary>
    /// Commands for the horizontal registrator. Most device operations are gated on
    /// CanExecute_HorizConnected. The notify window, HRZ editor, flash formatter, charge modes, HRZ
    /// restore and event viewer have no handler and stay enabled without a connected device.
    /// </summary>
    public class HorizCommands : CommandsBase
    {
        public static RoutedUICommand HorizSettings { get; set; } = new RoutedUICommand("Horiz tool settings".Loc("Настройки горизонтали"), "HorizSettings", typeof(MainReg3Window));
        public static RoutedUICommand OpenHrzToInterval { get; set; } = new RoutedUICommand("HRZ Editor".Loc("Обработка HRZ"), "OpenHrzToInterval", typeof(MainReg3Window));
        public static RoutedUICommand OpenHorizNotifyWindow { get; set; } = new RoutedUICommand("Registration reminder".Loc("Напоминание о регистрации"), "OpenHorizNotifyWindow", typeof(MainReg3Window));
        public static RoutedUICommand HorizReadEventLOG { get; set; } = new RoutedUICommand("Read Events LOG".Loc("Считать журнал событий"), "HorizReadEventLOG", typeof(MainReg3Window));
        public static RoutedUICommand HorizReadAccData { get; set; } = new RoutedUICommand("Read Acc Data".Loc("Считать данные акселерометров"), "HorizReadAccData", typeof(MainReg3Window));
        public static RoutedUICommand HorizFirmWareUpdate { get; set; } = new RoutedUICommand("Firmware update (online)".Loc("Обновление прошивки (онлайн)"), "ОHorizFirmWareUpdate", typeof(MainReg3Window));
        public static RoutedUICommand HorizStartTest { get; set; } = new RoutedUICommand("Self Test".Loc("Самодиагностика регистратора"), "HorizStartTest", typeof(MainReg3Window));
        public static RoutedUICommand OpenHorizTerminal { get; set; } = new RoutedUICommand("Terminal".Loc("Терминал"), "OpenHorizTerminal", typeof(MainReg3Window));
        public static RoutedUICommand OpenHorizServiceCommands { get; set; } = new RoutedUICommand("Service Commands".Loc("Сервисные команды"), "OpenHorizServiceCommands", typeof(MainReg3Window));
        public static RoutedUICommand OpenHorizFlashFormater { get; set; } = new RoutedUICommand("Format Flash".Loc("Форматирование карты памяти"), "OpenHorizFlashFormater", typeof(MainReg3Window));
        public static RoutedUICommand OpenHOrizChargeModes { get; set; } = new RoutedUICommand("Charge Modes".Loc("Режимы заряда"), "OpenHOrizChargeModes", typeof(MainReg3Window));
        public static RoutedUICommand HorizStartCalibration { get; set; } = new RoutedUICommand("Calibration IB".Loc("Калибровка ИБ"), "HorizStartCalibration", typeof(MainReg3Window));
        public static RoutedUICommand OpenRestoreHRZ { get; set; } = new RoutedUICommand("Restore HRZ".Loc("Извлечение HRZ"), "OpenRestoreHRZ", typeof(MainReg3Window));
        public static RoutedUICommand OpenHorizEventViewer { get; set; } = new RoutedUICommand("Events File Viewer".Loc("Просмотр файла событий"), "OpenHorizEventViewer", typeof(MainReg3Window));

        static HorizCommands()
        {
            // HorizSettings is gated only on not recording, so the settings can be opened even
            // when no horizontal device is connected.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(HorizSettings, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenHorizSettings(), CanExecuteHorizSettings));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenHrzToInterval, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenHrzToInterval()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenHorizNotifyWindow, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenHorizNotifyWindow()));
            // The event log, accelerometer data, firmware update and calibration commands are
            // awaited asynchronously. Because each is an async void handler, a second invocation
            // can start before the first one finishes.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(HorizReadEventLOG, async (object s, ExecutedRoutedEventArgs e) => await MainWindowHelper.HorizReadEventLOG(), CanExecute_HorizConnected));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(HorizReadAccData, async (object s, ExecutedRoutedEventArgs e) => await MainWindowHelper.HorizReadAccData(), CanExecute_HorizConnected));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(HorizFirmWareUpdate, async (object s, ExecutedRoutedEventArgs e) => await MainWindowHelper.HorizFirmWareUpdate(), CanExecute_HorizConnected));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(HorizStartTest, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.HorizStartTest(), CanExecute_HorizConnected));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenHorizTerminal, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenHorizTerminal(), CanExecute_HorizConnected));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenHorizServiceCommands, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenHorizServiceCommands(), CanExecute_HorizConnected));
            // OpenHorizFlashFormater is awaited but has no CanExecute handler, so its availability
            // does not depend on the current registrator's type or connection state.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenHorizFlashFormater, async (object s, ExecutedRoutedEventArgs e) => await MainWindowHelper.OpenHorizFlashFormater()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenHOrizChargeModes, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenHOrizChargeModes()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(HorizStartCalibration, async (object s, ExecutedRoutedEventArgs e) => await MainWindowHelper.HorizStartCalibration(), CanExecute_HorizConnected));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenRestoreHRZ, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenRestoreHRZ()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenHorizEventViewer, (object s, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenHorizEventViewer()));
        }

        /// <summary>
        /// Both conditions must hold. Connected with a Current of another registrator type gives
        /// false, and a HorizRegistrator that is not connected also gives false. The &amp;&amp;
        /// skips the type check when nothing is connected.
        /// </summary>
        private static void CanExecute_HorizConnected(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = Registrator.CurrentConnected && Registrator.Current is HorizRegistrator;

        /// <summary>
        /// Only the Recording flag matters here. Once recording starts and WPF requeries, the
        /// HorizSettings menu entry is disabled until recording stops.
        /// </summary>
        private static void CanExecuteHorizSettings(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = !Registration.Recording;
    }
}
