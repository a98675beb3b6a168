/*
 * Defines two tool commands for the main window, CommonSettings on Ctrl+F4 and PriborConfig on
 * Ctrl+F2, each awaiting a MainWindowHelper dialog method in its binding. Both are disabled while
 * Registration.Registring is true, so neither dialog can be opened during that state.
 */
using System.Windows.Input;

namespace BrineNor
{
    public class ToolsCommands : CommandsBase
    {
        /// <summary>
        /// Unlike most commands here, these display texts are fixed Russian strings rather than
        /// English and Russian pairs passed to Loc.
        /// </summary>
        public static RoutedUICommand CommonSettings { get; set; } = new RoutedUICommand("Общие параметры", "CommonSettings", typeof(MainReg3Window), GetInputGesture(Key.F4, ModifierKeys.Control));

        public static RoutedUICommand PriborConfig { get; set; } = new RoutedUICommand("Настройка прибора", "PriborConfig", typeof(MainReg3Window), GetInputGesture(Key.F2, ModifierKeys.Control));

        static ToolsCommands()
        {
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(CommonSettings, async (s, e) => await MainWindowHelper.ShowCommonSettings(), CanExecuteCommonSettings));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(PriborConfig, async (s, e) => await MainWindowHelper.ShowPriborConfig(), CanExecutePriborConfig));

        }
        private static void CanExecuteCommonSettings(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = !Registration.Registring;
        private static void CanExecutePriborConfig(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = !Registration.Registring;
    }
}
