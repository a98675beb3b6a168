/*
 * Declares the routed UI commands for converting, rescaling and recovering data files and for
 * importing calibration protocols. Each command gets its display text from StringExtentions.Loc, a
 * command name and MainReg3Window as owner type. The static constructor registers a class-level
 * binding for each command on MainReg3Window, so every instance of that window handles the command
 * by calling the matching MainWindowHelper method. Three of the handlers await Task-returning
 * helpers; the rest call their helper directly.
 */
using Brideno;
using System.Windows.Input;

namespace BrineNor
{
    public class ConvertCommands : CommandsBase
    {
        /// <summary>
        /// Loc receives the English and Russian forms of the command text. The string after it is
        /// the command's Name and MainReg3Window its owner type. Every command below follows the
        /// same pattern.
        /// </summary>
        public static RoutedUICommand ConvertRdToLAS { get; set; } = new(StringExtentions.Loc("Raw data to LAS", "Исходные данные в LAS", null), "ConvertRdToLAS", typeof(MainReg3Window));
        public static RoutedUICommand ConvertConstForSova2 { get; set; } = new(StringExtentions.Loc("Conversion of constants for Sova-2", "Конвертирование констант для Совы-2", null), "ConvertConstForSova2", typeof(MainReg3Window));
        public static RoutedUICommand ConvertConstForSova3 { get; set; } = new(StringExtentions.Loc("Conversion of constants for Sova-3", "Конвертирование констант для Совы-3", null), "ConvertConstForSova3", typeof(MainReg3Window));
        public static RoutedUICommand ConvertCancelMMCorr { get; set; } = new(StringExtentions.Loc("MM correction cancellation", "Отмена коррекции по ММ", null), "ConvertCancelMMCorr", typeof(MainReg3Window));
        public static RoutedUICommand ConvertCreateLAS1MMStep { get; set; } = new(StringExtentions.Loc("Create LAS file with 1 mm step and depth alignment", "Создать LAS с шагом 1 мм и сведением глубины", null), "ConvertCreateLAS1MMStep", typeof(MainReg3Window));
        public static RoutedUICommand ConvertLASDepthScaling { get; set; } = new(StringExtentions.Loc("LAS depth scaling", "Масштабирование глубины LAS", null), "ConvertLASDepthScaling", typeof(MainReg3Window));
        public static RoutedUICommand ConvertLASDepthRestore { get; set; } = new(StringExtentions.Loc("LAS depth alignment", "Сведение LAS с глубиной", null), "ConvertLASDepthRestore", typeof(MainReg3Window));
        public static RoutedUICommand ConvertLAStoHRZ { get; set; } = new(StringExtentions.Loc("LAS to HRZ conversion", "Преобразование LAS в HRZ", null), "ConvertLAStoHRZ", typeof(MainReg3Window));
        public static RoutedUICommand RestoreRD { get; set; } = new(StringExtentions.Loc("Recovering a corrupted RD file", "Восстановление поврежденного RD файла", null), "RestoreRD", typeof(MainReg3Window));
        public static RoutedUICommand RestoreTimeRecordFromRD { get; set; } = new(StringExtentions.Loc("Time-based record recovery from RD", "Восстановление записи по времени из RD", null), "RestoreTimeRecordFromRD", typeof(MainReg3Window));
        public static RoutedUICommand ImportXlsProtocols { get; set; } = new(StringExtentions.Loc("Import XLS calibration protocols", "Импортировать Xls протоколы калибровок", null), "ImportXlsProtocols", typeof(MainReg3Window));

        /// <summary>
        /// The class has an explicit static constructor, so the runtime runs it after the property
        /// initializers, just before the first access to any static member, such as a XAML
        /// reference to one of these commands. Until then MainReg3Window has no handlers for them.
        /// Class bindings apply to all instances of the window type, existing and future.
        /// </summary>
        static ConvertCommands()
        {
            // No CanExecute handler is given, so WPF treats each bound command as executable
            // whenever it is routed to a MainReg3Window.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ConvertRdToLAS, (s, e) => { MainWindowHelper.ConvertRdToLAS(); }));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ConvertConstForSova2, (s, e) => { MainWindowHelper.ConvertConstForSova2(); }));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ConvertConstForSova3, (s, e) => { MainWindowHelper.ConvertConstForSova3(); }));
            // Async handlers return to WPF at the first await that does not complete at once. The
            // rest of the helper's work then runs after command routing has finished.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ConvertCancelMMCorr, async (s, e) => { await MainWindowHelper.ConvertCancelMMCorr(); }));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ConvertCreateLAS1MMStep, (s, e) => { MainWindowHelper.ConvertCreateLAS1MMStep(); }));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ConvertLASDepthScaling, async (s, e) => { await MainWindowHelper.ConvertLASDepthScaling(); }));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ConvertLASDepthRestore, (s, e) => { MainWindowHelper.ConvertLASDepthRestore(); }));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ConvertLAStoHRZ, (s, e) => { MainWindowHelper.ConvertLAStoHRZ(); }));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(RestoreRD, async (s, e) => { await MainWindowHelper.RecoverRD(); }));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(RestoreTimeRecordFromRD, (s, e) => { MainWindowHelper.RestoreTimeRecordFromRD(); }));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ImportXlsProtocols, (s, e) => { MainWindowHelper.ImportXlsProtocols(); }));
        }
    }
}
