using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace RemoteDesktopApp
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Shows every unhandled UI-thread exception in an error window and marks it handled, so
        /// the application keeps running.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            var aw = Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            // Passes the active window, or null when none is active, as owner.
            App.Current.Dispatcher.Invoke(new Action(() => RalnoRia.ExceptionWindow.ShowExceptionWindow(aw, "EstateCatalog2", "Во время работы программы произошла ошибка", e.Exception)));
            e.Handled = true;
        }
    }
}
