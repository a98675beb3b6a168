/*
 * Defines the view commands of the main window, which set the scale, open the interval, error,
 * statistics, acoustics and message views, and show the big depth display. It also defines a
 * converter that ties enum values to checkable controls. Only OpenAcoustic has an enable check, so
 * the other commands stay available. The converter marks a control checked when the enum name
 * matches the binding's string parameter and writes that enum member back when the control is
 * checked.
 */
using System;
using static Brideno.GlobalUI;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Brideno;

namespace BrineNor
{
    public class ViewCommands : CommandsBase
    {
        public static RoutedUICommand SetScale { get; set; } = new RoutedUICommand("Масштаб", nameof(SetScale), typeof(MainReg3Window));



        public static RoutedUICommand OpenInterval { get; set; } = new RoutedUICommand(Loc("Open Interval", "Просмотр интервала"), nameof(OpenInterval), typeof(MainReg3Window));

        public static RoutedUICommand OpenErrorsView { get; set; } = new RoutedUICommand(Loc("View Errors", "Просмотр ошибок"), nameof(OpenErrorsView), typeof(MainReg3Window));
        public static RoutedUICommand OpenStatistics { get; set; } = new RoutedUICommand(Loc("Statistics", "Статистика"), nameof(OpenStatistics), typeof(MainReg3Window));

        public static RoutedUICommand OpenAcoustic { get; set; } = new RoutedUICommand(Loc("View Acoustics", "Просмотр акустики"), nameof(OpenAcoustic), typeof(MainReg3Window));

        public static RoutedCommand ShowBigDepth { get; set; } = new RoutedCommand(nameof(ShowBigDepth), typeof(MainReg3Window));

        public static RoutedUICommand ViewMessagesCmd { get; set; } = new RoutedUICommand(Loc("View Messages", "Просмотр сообщений"), nameof(ViewMessagesCmd), typeof(MainReg3Window));

        static ViewCommands()
        {
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(SetScale, ExecuteSetScale));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenInterval, ExecuteOpenInterval));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenErrorsView, (s, e) => MainWindowHelper.OpenErrorsView()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenStatistics, (s, e) => MainWindowHelper.OpenStatisticWindow()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OpenAcoustic, (s, e) => MainWindowHelper.CreateAcousticWindow(true), CanExecuteOpenAcoustic));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ShowBigDepth, (s, e) => MainWindowHelper.ShowBigDepth()));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ViewMessagesCmd, (s, e) => MainWindowHelper.OpenViewMessages()));
        }

        /// <summary>
        /// Any parameter other than a ScaleItemMenuItemModel, including null, is ignored and Scale
        /// keeps its value.
        /// </summary>
        private static void ExecuteSetScale(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is ScaleItemMenuItemModel arg)
            {
                MainWindowHelper.Scale = arg;
            }
        }

        /// <summary>
        /// A null result launches nothing; otherwise RunReg3Host receives the two arguments
        /// "-interval" and the returned string.
        /// </summary>
        private static void ExecuteOpenInterval(object sender, ExecutedRoutedEventArgs e)
        {
            string result = UI.OpenInterval(false);

            if (result != null)
            {
                Reg3HostCmd.RunReg3Host(new string[] { "-interval", result });
            }

        }

        /// <summary>
        /// A null Registration or Planshet makes the whole expression null, which compares as
        /// false. Otherwise at least one entry in Acoustics is needed: Count 2 enables the command
        /// and Count 0 disables it.
        /// </summary>
        private static void CanExecuteOpenAcoustic(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Registration?.Planshet?.Acoustics.Count > 0;
        }


    }

    public class EnumToCkeckedConverter : IValueConverter
    {
        /// <summary>
        /// Gives true or false only for a bool? target: value Fast with parameter "Fast" gives true
        /// and with "Slow" gives false. A null value, any other target type or a non-string
        /// parameter gives null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && targetType == typeof(bool?) && parameter is string parameterString)
            {
                return value.ToString() == parameterString;
            }

            return null;
        }

        /// <summary>
        /// Only a checked control writes back, parsing the parameter into the target enum; the
        /// parameter must name a member, or Enum.Parse throws. Unchecked or other input returns
        /// Binding.DoNothing, which leaves the source unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool isChecked && isChecked && targetType.IsEnum && parameter is string parStr)
            {
                return Enum.Parse(targetType, parStr);
            }

            return Binding.DoNothing;
        }
    }
}
