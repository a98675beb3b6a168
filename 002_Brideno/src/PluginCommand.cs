/*
 * Adapts an Action to ICommand for binding. Execute runs the action and ignores the parameter.
 * CanExecute asks the optional predicate and is true when none was given.
 */
namespace Brideno
{
    using System;
    using System.Windows.Input;

    public  class PluginCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public PluginCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute?.Invoke() ?? true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Bound controls re-query CanExecute only when this is called; nothing in the class raises
        /// the event on its own.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
