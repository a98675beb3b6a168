/*
 * Declares routed UI commands for tool utilities: two MAK calibration records, a PF-90-60
 * calibration and an inclinometer test. Each gets English and Russian text through Loc and
 * MainReg3Window as owner type. The static constructor binds each command at class level to the
 * MainReg3Window type, so any instance of that window runs the matching MainWindowHelper method.
 */
using Brideno;
using System.Windows.Input;

namespace BrineNor
{
    public class ToolsUtilsCommands : CommandsBase
    {
        public static RoutedUICommand WriteMAKCLB { get; set; } = new(StringExtentions.Loc("MAK calibration record", "Запись калибровок МАК", null), "WriteMAKCLB", typeof(MainReg3Window));
        public static RoutedUICommand WriteMAK9MCLB { get; set; } = new(StringExtentions.Loc("МАК-9М 220В calibration record", "Запись калибровок МАК-9М 220В", null), "WriteMAK9MCLB", typeof(MainReg3Window));
        public static RoutedUICommand PF9060CLB { get; set; } = new(StringExtentions.Loc("PF-90-60 Calibration", "Калибровка ПФ-90-60", null), "PF9060CLB", typeof(MainReg3Window));
        public static RoutedUICommand InclinometrTest { get; set; } = new(StringExtentions.Loc("Inclinometer testing", "Тестирование инклинометра", null), "InclinometrTest", typeof(MainReg3Window));

        /// <summary>
        /// These bindings exist only after this constructor runs, which happens on the first access
        /// to a static member of this class.
        /// </summary>
        static ToolsUtilsCommands()
        {
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(WriteMAKCLB, (s, e) => { MainWindowHelper.WriteMAKCLB(); }));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(WriteMAK9MCLB, (s, e) => { MainWindowHelper.WriteMAK9MCLB(); }));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(PF9060CLB, (s, e) => { MainWindowHelper.PF9060CLB(); }));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(InclinometrTest, (s, e) => { MainWindowHelper.InclinometrTest(); }));
        }

    }
}
