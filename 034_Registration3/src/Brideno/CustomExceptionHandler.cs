using System.Threading;
using System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    /// Handler of exceptions raised on the UI thread (Application.ThreadException): the exception
    /// is logged and shown, and the program goes on, as the WPF program's dispatcher handler does.
    /// </summary>
    public class CustomExceptionHandler
    {
        public void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Logger.LogError(e.Exception, "Во время работы программы произошла ошибка");
            MessageBox.Show(e.Exception.Message, "Registration3", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
