/*
 * Adapts delegates to WPF's ICommand so the window can expose actions as bindable properties.
 * WindowCommandParam passes the command parameter through, and WindowCommand ignores it.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace BrineNor
{
    public class WindowCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;
        public WindowCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException("execute");
            _canExecute = canExecute;
        }

        /// <summary>
        /// With no predicate supplied, the command is always executable.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecute?.Invoke() ?? true;
        public void Execute(object parameter) => _execute();

        public event EventHandler CanExecuteChanged
        {
            // Forwarded to CommandManager, so WPF re-queries CanExecute on its own triggers
            // instead of on explicit raises.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
    public class WindowCommandParam : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<bool> _canExecute;
        public WindowCommandParam(Action<object> execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException("execute");
            _canExecute = canExecute;
        }
        public bool CanExecute(object parameter) => _canExecute?.Invoke() ?? true;
        public void Execute(object parameter) => _execute(parameter);
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
