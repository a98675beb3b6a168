/*
 * An ICommand that forwards Execute and CanExecute to delegates given at construction. With no
 * predicate the command is always enabled. CanExecuteChanged hooks
 * CommandManager.RequerySuggested, so bound controls re-check state whenever WPF requeries
 * commands.
 */
using System;
using System.Windows.Input;

namespace BrineNor
{
    public class RelayCommand : ICommand
    {
        #region Fields

        readonly Action<object> _execute;
        readonly Func<object, bool> _canExecute;

        #endregion // Fields

        #region Constructors

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            // Execute calls the action without a null check, so a missing action is rejected here
            // instead of failing later.
            _execute = execute != null ? execute : throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            // A missing predicate counts as enabled.
            return _canExecute?.Invoke(parameter) ?? true;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
        #endregion // ICommand Members 

    }
}
