/*
 * Declares two groups of WPF routed commands owned by MainReg3Window and, in each class's static
 * constructor, registers class-wide command bindings so that every instance of that window routes
 * them to MainWindowHelper or Registration actions. Their CanExecute handlers read shared static
 * state: Registration.Registring, TimeRegistring and Recording, Registrator.CurrentConnected and
 * the current Registration.Planshet. WPF re-runs those handlers whenever CommandManager requeries,
 * so menu items and shortcuts enable and disable as that state changes. The bindings exist only
 * once the class's static constructor has run, which happens on first access to one of its static
 * members.
 */
using System;
using static Brideno.GlobalUI;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Brideno;
using Brideno.Registration;

namespace BrineNor
{
    /// <summary>
    /// Commands for planshet files, assembly, acoustics and track layout. Most of them are disabled
    /// while either kind of registration is running.
    /// </summary>
    public class PlanshetCommands : CommandsBase
    {
        /// <summary>
        /// Arguments are the displayed text, the command name and the owner type. The optional
        /// fourth argument comes from CommandsBase.GetInputGesture and binds a keyboard shortcut,
        /// here Ctrl+F3.
        /// </summary>
        public static RoutedUICommand PlanshetSettings { get; set; } = 
            new RoutedUICommand("Настройка планшета", "PlanshetSettings", typeof(MainReg3Window), 
                GetInputGesture(Key.F3, ModifierKeys.Control));

        public static RoutedUICommand OpenPlanshet { get; set; } = 
            new RoutedUICommand("Открыть планшет", "OpenPlanshet", typeof(MainReg3Window), 
                GetInputGesture(Key.O, ModifierKeys.Control));

        public static RoutedUICommand SavePlanshet { get; set; } = 
            new RoutedUICommand("Сохранить планшет", "SavePlanshet", typeof(MainReg3Window));

        public static RoutedUICommand SavePlanshetAs { get; set; } =
            new RoutedUICommand("Сохранить планшет как", "SavePlanshetAs", typeof(MainReg3Window));

        public static RoutedUICommand Metrology { get; set; } =
            new RoutedUICommand("Метрология", "Metrology", typeof(MainReg3Window), 
                GetInputGesture(Key.M, ModifierKeys.Control));

        public static RoutedUICommand AsmSelect { get; set; } =
            new RoutedUICommand("Выбор модулей сборки", "AsmSelect", typeof(MainReg3Window), 
                GetInputGesture(Key.A, ModifierKeys.Control));

        public static RoutedUICommand ShowCommonCurves { get; set; } =
            new RoutedUICommand("Общие кривые", "ShowCommonCurves", typeof(MainReg3Window));

        public static RoutedUICommand ShowAcousticParam { get; set; } =
            new RoutedUICommand("Параметры акустики", "ShowAcousticParam", typeof(MainReg3Window));

        public static RoutedUICommand AddTrack { get; set; } =
            new RoutedUICommand("Добавить дорожку", "AddTrack", typeof(MainReg3Window));

        public static RoutedUICommand DeleteEmptyTrack { get; set; } =
            new RoutedUICommand("Удалить пустую дорожку", "DeleteEmpty", typeof(MainReg3Window));

        public static RoutedUICommand SelectTracks { get; set; } =
            new RoutedUICommand("Выбор дорожек", "SelectTracks", typeof(MainReg3Window));

        public static RoutedUICommand FastCurvesOptions { get; set; } =
            new RoutedUICommand("Параметры кривых", "FastCurvesOptions", typeof(MainReg3Window));

        /// <summary>
        /// A plain RoutedCommand with no text or gesture. It is raised with a
        /// RecentPlanshetMenuItemModel as its parameter, which ExecuteOpenRecentPlanshet reads.
        /// </summary>
        public static RoutedCommand OpenRecentPlanshet { get; set; } =
            new RoutedCommand("OpenRecentPlanshet", typeof(MainReg3Window));

        /// <summary>
        /// Each async lambda becomes an async void handler. WPF sees the command as finished at the
        /// first await, and an exception thrown after that await surfaces on the dispatcher rather
        /// than in the caller.
        /// </summary>
        static PlanshetCommands()
        {
            //planshet

            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(PlanshetSettings, async (s, e) => await MainWindowHelper.PlanshetSettings(), CanExecutePlanshetSettings));

            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(OpenPlanshet, async (s, e) => await MainWindowHelper.LoadPlanshet(), CanExecuteOpenPlanshet));

            // No CanExecute handler is given, so WPF reports the command as always executable.
            // Save therefore stays enabled during registration, while SavePlanshetAs below is
            // gated.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(SavePlanshet, (s, e) => Registration.Planshet.Save()));

            // Reuses the PlanshetSettings gate, so Save As is blocked while depth or time
            // registration runs.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(SavePlanshetAs, async (s, e) => await MainWindowHelper.SavePlanshetAs(), CanExecutePlanshetSettings));


            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(Metrology, (s, e) => MainWindowHelper.ShowMetrology(), CanExecutePlanshetSettings));

            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(AsmSelect, async (s, e) => await MainWindowHelper.ShowAsmSelection(), CanExecuteAsmSelect));

            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
            new CommandBinding(ShowCommonCurves, async (s, e) => await MainWindowHelper.ShowCommonCurves(), CanExecutePlanshetSettings));

            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(ShowAcousticParam, (s, e) => MainWindowHelper.ShowAcousticParams(), CanExecuteShowAcousticParam));
            //track
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(AddTrack, (s, e) => MainWindowHelper.AddTrack(), CanExecuteAddTrack));

            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(DeleteEmptyTrack, (s, e) => MainWindowHelper.RemoveEmptyTrack(), CanExecuteDeleteEmptyTrack));

            // SelectTracks and FastCurvesOptions have only an Executed handler and are therefore
            // always enabled.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(SelectTracks, (s, e) => MainWindowHelper.ShowTracksSelection()));

            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(FastCurvesOptions, (s, e) => MainWindowHelper.ShowCurvesOptions()));

            //recent
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
            new CommandBinding(OpenRecentPlanshet, ExecuteOpenRecentPlanshet, CanExecuteOpenRecentPlanshet));
        }

        /// <summary>
        /// Shared gate: true only when neither depth registration nor time registration is active.
        /// For example, Registring = false with TimeRegistring = true gives false.
        /// </summary>
        private static void CanExecutePlanshetSettings(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !Registration.Registring && !Registration.TimeRegistring;
        }

        private static void CanExecuteOpenPlanshet(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !Registration.Registring && !Registration.TimeRegistring;
        }

        private static void CanExecuteAsmSelect(object sender, CanExecuteRoutedEventArgs e)
        {
            // Adds a third condition to the shared gate: the loaded planshet must report
            // IsAssembly.
            e.CanExecute = !Registration.Registring && !Registration.TimeRegistring && Registration.Planshet.IsAssembly;
        }

        private static void CanExecuteShowAcousticParam(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only if the current planshet has at least one acoustics entry, checked with
            // Any() on every requery.
            e.CanExecute = !Registration.Registring && !Registration.TimeRegistring && Registration.Planshet.Acoustics.Any();
        }

        private static void CanExecuteAddTrack(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !Registration.Registring && !Registration.TimeRegistring;
        }

        private static void CanExecuteDeleteEmptyTrack(object sender, CanExecuteRoutedEventArgs e)
        {
            // Checks Registring but not TimeRegistring. It calls GetEmptyTracks on every requery,
            // so the command enables as soon as one empty track exists.
            e.CanExecute = !Registration.Registring && MainWindowHelper.GetEmptyTracks().Any();
        }

        /// <summary>
        /// Acts only when the parameter is a RecentPlanshetMenuItemModel; any other parameter does
        /// nothing. An existing file is loaded through Planshet.FromFile and the same LoadPlanshet
        /// path as Open. A missing file instead shows an error whose text ends with the file name.
        /// </summary>
        private static async void ExecuteOpenRecentPlanshet(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is RecentPlanshetMenuItemModel model)
            {
                string notExistsMsg = "File not found:".Loc("Файл не найден:\r\n");
                if (File.Exists(model.FileName))
                    await MainWindowHelper.LoadPlanshet(Planshet.FromFile(model.FileName));
                else
                    await UI.ShowErrorMessageBoxAsync(notExistsMsg + model.FileName, RegPaths.Reg3VerTitle);
            }
        }

        private static void CanExecuteOpenRecentPlanshet(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !Registration.Registring && !Registration.TimeRegistring;
        }
    }

    /// <summary>
    /// Commands for the registration cycle (start and stop, recording), channel viewing, curve
    /// recalculation and well info.
    /// </summary>
    public class RegistrationCommands : CommandsBase
    {
        /// <summary>
        /// F5 to F8 carry ModifierKeys.None, so the bare function keys trigger Start, Stop,
        /// StartRecord and StopRecord.
        /// </summary>
        public static RoutedUICommand Start { get; set; } = 
            new RoutedUICommand("Старт протяжки", "Start", typeof(MainReg3Window), 
                GetInputGesture(Key.F5, ModifierKeys.None));

        public static RoutedUICommand Stop { get; set; } = 
            new RoutedUICommand("Стоп протяжки", "Stop", typeof(MainReg3Window), 
                GetInputGesture(Key.F6, ModifierKeys.None));

        public static RoutedUICommand StartRecord { get; set; } = 
            new RoutedUICommand("Старт записи", "StartRecord", typeof(MainReg3Window), 
                GetInputGesture(Key.F7, ModifierKeys.None));

        public static RoutedUICommand StopRecord { get; set; } = 
            new RoutedUICommand("Стоп записи", "StopRecord", typeof(MainReg3Window), 
                GetInputGesture(Key.F8, ModifierKeys.None));

        public static RoutedUICommand TimeRecord { get; set; } =
            new RoutedUICommand("Регистрация по времени", "TimeRecord", typeof(MainReg3Window), 
                GetInputGesture(Key.T, ModifierKeys.Control));

        public static RoutedUICommand ChannelView { get; set; } =
            new RoutedUICommand("Просмотр каналов данных", "ChannelView", typeof(MainReg3Window));

        public static RoutedUICommand RecalculateCurves { get; set; } =
           new RoutedUICommand("Пересчитать кривые", "RecalculateCurves", typeof(MainReg3Window));

        public static RoutedUICommand WellInfo { get; set; } =
            new RoutedUICommand("Информация о скважине", "WellInfo", typeof(MainReg3Window), 
                GetInputGesture(Key.W, ModifierKeys.Control));


        /// <summary>
        /// Binds the start/stop and record commands straight to async Registration methods and the
        /// rest to MainWindowHelper.
        /// </summary>
        static RegistrationCommands()
        {
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(Start, async (s, e) => await Registration.Start(), CanExecuteStart));

            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(Stop, async (s, e) => await Registration.Stop(), CanExecuteStop));

            // Passes a fixed argument of 0 to StartRecording.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(StartRecord, async (s, e) => await Registration.StartRecording(0), CanExecuteStartRecord));

            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(StopRecord, async (s, e) =>  await Registration.StopRecording(), CanExecuteStopRecord));

            // TimeRecord and WellInfo have no CanExecute handler, so they remain available in
            // every state, including during registration.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(TimeRecord, (s, e) => MainWindowHelper.OpenTimeRigistring()));

            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(ChannelView, (s, e) => MainWindowHelper.OpenChannelView(), CanExecuteChannelView));

            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(RecalculateCurves, (s, e) => MainWindowHelper.RecalculateCurves(), CanExecuteRecalculateCurves));

            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
                new CommandBinding(WellInfo, (s, e) => MainWindowHelper.OpenWellInfo()));
        }

        /// <summary>
        /// Start needs registration to be idle and a connected registrator. With CurrentConnected
        /// false, Start stays disabled even when idle.
        /// </summary>
        private static void CanExecuteStart(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !Registration.Registring && Registrator.CurrentConnected;
        }

        private static void CanExecuteStop(object sender, CanExecuteRoutedEventArgs e)
        {
            // Stop depends only on Registring, so it is offered while recording as well.
            e.CanExecute = Registration.Registring;
        }

        private static void CanExecuteStartRecord(object sender, CanExecuteRoutedEventArgs e)
        {
            // Recording can start only inside an active registration and not twice. This forces
            // the order Start, then StartRecord; with Registring = true and Recording = true the
            // command is disabled.
            e.CanExecute = !Registration.Recording && Registration.Registring;
        }

        private static void CanExecuteStopRecord(object sender, CanExecuteRoutedEventArgs e)
        {
            // StopRecord depends only on Recording and is independent of Registring.
            e.CanExecute = Registration.Recording;
        }

        private static void CanExecuteChannelView(object sender, CanExecuteRoutedEventArgs e)
        {
            // Channel view needs a connected registrator but is allowed during registration.
            e.CanExecute = Registrator.CurrentConnected;
        }

        private static void CanExecuteRecalculateCurves(object sender, CanExecuteRoutedEventArgs e)
        {
            // Recalculation is blocked only during depth registration; TimeRegistring is not
            // checked here.
            e.CanExecute = !Registration.Registring;
        }
    }
}
