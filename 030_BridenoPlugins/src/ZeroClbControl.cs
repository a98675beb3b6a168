using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of ZeroClb: shows the current value of one curve and sets its zero to the value
    /// entered.
    /// </summary>
    public class ZeroClbControl : UserControl
    {
        private readonly Label valueLabel = new Label { AutoSize = true, Text = "---" };
        private readonly NumericUpDown valueInput = new NumericUpDown { DecimalPlaces = 3, Minimum = -100000, Maximum = 100000 };

        public event EventHandler<EventArgs> SetZeroPressed;

        public double ValueToSet => (double)valueInput.Value;

        public ZeroClbControl(string key)
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true };
            panel.Controls.Add(new Label { AutoSize = true, Text = key + ":" });
            panel.Controls.Add(valueLabel);
            panel.Controls.Add(valueInput);
            Button setButton = new Button { AutoSize = true, Text = "Установить" };
            setButton.Click += (s, e) => SetZeroPressed?.Invoke(this, EventArgs.Empty);
            panel.Controls.Add(setButton);
            Controls.Add(panel);
            Height = 60;
        }

        public void SetValue(string value)
        {
            if (InvokeRequired)
                BeginInvoke((MethodInvoker)(() => valueLabel.Text = value));
            else
                valueLabel.Text = value;
        }
    }
}
