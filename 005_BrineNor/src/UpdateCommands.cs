/*
 * Declares four update commands for the main window, labelled through the string extension Loc
 * with English and Russian text, and binds them to MainWindowHelper update actions. All four share
 * one enable check, so while MainWindowHelper.UpdateInProgress is true none of them can start
 * another update.
 */
using System;
using System.Windows.Input;
using Brideno;

namespace BrineNor
{
    public class UpdateCommands : CommandsBase
    {
        public static RoutedUICommand UpdatePlanshet { get; set; } = new RoutedUICommand("Update current settings".Loc("Обновить текущие настройки"), "UpdatePlanshet", typeof(MainReg3Window));
        public static RoutedUICommand UpdateConsts { get; set; } = new RoutedUICommand("Update current constants".Loc("Обновить текущие константы"), "UpdateConsts", typeof(MainReg3Window));
        public static RoutedUICommand LoadPlanshetFromServer { get; set; } = new RoutedUICommand("Load settings from server".Loc("Загрузить настройки с сервера"), "LoadPlanshetFromServer", typeof(MainReg3Window));
        public static RoutedUICommand UpdateCore { get; set; } = new RoutedUICommand("Application core update".Loc("Обновление ядра программы"), "UpdateCore", typeof(MainReg3Window));
        
        

        static UpdateCommands()
        {
            // UpdatePlanshet and UpdateConsts await tasks in async lambdas, so the handler returns
            // at the first incomplete await; LoadPlanshetFromServer and UpdateCore are plain
            // calls.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(UpdatePlanshet, async (s, e) => await MainWindowHelper.UpdatePlanshet(), CanExecute_Update));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(UpdateConsts, async (s, e) => await MainWindowHelper.UpdateConsts(), CanExecute_Update));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(LoadPlanshetFromServer, (s, e) => MainWindowHelper.LoadPlanshetFromServer(), CanExecute_Update));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(UpdateCore, (s, e) => MainWindowHelper.UpdateCore(), CanExecute_Update));
        }
        private static void CanExecute_Update(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = !MainWindowHelper.UpdateInProgress;
    }
}
