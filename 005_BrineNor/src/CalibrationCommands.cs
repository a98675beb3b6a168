/*
 * Declares four routed UI commands for calibration work owned by MainReg3Window. The static
 * constructor registers class-level bindings that send each command to a MainWindowHelper method.
 * Each command is enabled only while Registration.Recording is false. Static property initializers
 * run in textual order before the static constructor body, so the commands declared below the
 * constructor already exist when they are bound.
 */
using System.Windows.Input;
using Brideno;
using Registration3;

namespace BrineNor
{
    public class CalibrationCommands:CommandsBase
    {

        #region CreateClbProfile

        /// <summary>
        /// The display text comes from Loc with the English and Russian wording; the second
        /// argument is the command name.
        /// </summary>
        public static RoutedUICommand CreateClbProfile { get; set; } = new RoutedUICommand("Create calibration profile".Loc("Создать профиль калибровки"), "CreateClbProfile", typeof(MainReg3Window));
        static CalibrationCommands()
        {
            #region Create Calibration profile
            // A class binding applies to every MainReg3Window instance, so no window has to add
            // the binding itself. The async lambda lets CreateCalbration be awaited inside the
            // event handler.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
               new CommandBinding(CreateClbProfile,
                   async (s, e) => { await MainWindowHelper.CreateCalbration(); },
                   CanExecuteCreateClbProfile));
            #endregion

            #region Open Calibration profile
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
            new CommandBinding(LoadClbProfile,
                (s, e) => { MainWindowHelper.OpenCalibration(); },
                CanExecuteLoadClbProfile));
            #endregion

            #region Pressure calibration
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
           new CommandBinding(PressureClb,
               (s, e) => { MainWindowHelper.OpenClbPressureWindow(); },
               CanExecutePressureClb));
            #endregion

            #region Calculate metrology constants
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window),
           new CommandBinding(CalcMetrConsts,
               (s, e) => { MainWindowHelper.OpenCalcMetrologyConsts(); },
               CanExecuteCalcMetrConsts));
            #endregion

        }

        /// <summary>
        /// All four CanExecute handlers use the same rule, so the commands turn off whenever WPF
        /// requeries them during recording.
        /// </summary>
        private static void CanExecuteCreateClbProfile(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !Registration.Recording;
        }

        private static void CanExecuteLoadClbProfile(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !Registration.Recording;
        }

        private static void CanExecutePressureClb(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !Registration.Recording;
        }

        private static void CanExecuteCalcMetrConsts(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !Registration.Recording;
        }

        /// <summary>
        /// Although declared after the static constructor, its initializer has already run by the
        /// time the constructor binds it.
        /// </summary>
        public static RoutedUICommand LoadClbProfile { get; set; } = new RoutedUICommand("Open calibration profile".Loc("Загрузить профиль калибровки"), "LoadClbProfile", typeof(MainReg3Window));



        #endregion

        #region PressureClbCommand
        /// <summary>
        /// Bound in the static constructor to OpenClbPressureWindow.
        /// </summary>
        public static RoutedUICommand PressureClb { get; set; } = new RoutedUICommand("Pressure calibration".Loc("Калибровка давления"), "PressureClb", typeof(MainReg3Window));
        #endregion

        #region Calculate metrology constants
        /// <summary>
        /// Bound in the static constructor to OpenCalcMetrologyConsts.
        /// </summary>
        public static RoutedUICommand CalcMetrConsts { get; set; } = new RoutedUICommand("Calculate metrology constants".Loc("Расчет метрологических констант"), "CalcMetrConsts", typeof(MainReg3Window));
        #endregion
    }
}
