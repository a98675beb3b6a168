using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of the driller's console: shows whether the console answers.
    /// </summary>
    public class BurPultControl : UserControl
    {
        private readonly Label stateLabel = new Label();

        public BurPultControl()
        {
            stateLabel.AutoSize = true;
            stateLabel.Text = "Пульт бурильщика: нет ответа";
            stateLabel.ForeColor = Color.Red;
            Controls.Add(stateLabel);
            Height = 24;
        }

        public void SetAnsAstatus(bool ans)
        {
            if (!IsHandleCreated)
                return;
            BeginInvoke((MethodInvoker)delegate
            {
                stateLabel.Text = ans ? "Пульт бурильщика: связь есть" : "Пульт бурильщика: нет ответа";
                stateLabel.ForeColor = ans ? Color.Green : Color.Red;
            });
        }
    }
}
