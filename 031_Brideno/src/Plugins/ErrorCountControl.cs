/*
 * Shows an error counter and a cycle counter in a group box, and each label keeps a fixed prefix.
 */
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class ErrorCountControl : UserControl
    {
        string errStr = "Счётчик ошибок: ";
        string countStr = "Счётчик циклов: ";
        public ErrorCountControl()
        {
            InitializeComponent();
            Error_label.Text = errStr;
            Count_label.Text = countStr;
        }

        /// <summary>
        /// Rewrites both labels on each call, so older values are replaced.
        /// </summary>
        public void SetErrCount(int err, int count)
        {
            Error_label.Text = errStr + err.ToString();
            Count_label.Text = countStr + count.ToString();
        }
    }
}
