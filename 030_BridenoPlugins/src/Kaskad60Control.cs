using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of Kaskad60: one row per selected module with its state and error text, and the
    /// module's command buttons where it shows them.
    /// </summary>
    public class Kaskad60Control : UserControl
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel();
        private readonly Dictionary<Kaskad60Module, Label> stateLabels = new Dictionary<Kaskad60Module, Label>();

        public Kaskad60Control()
        {
            panel.Dock = DockStyle.Fill;
            panel.FlowDirection = FlowDirection.TopDown;
            panel.AutoScroll = true;
            panel.WrapContents = false;
            Controls.Add(panel);
            SetOpenClose();
        }

        /// <summary>
        /// Rebuilds the rows from the modules of the current assembly.
        /// </summary>
        public void SetOpenClose()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)SetOpenClose);
                return;
            }
            panel.Controls.Clear();
            stateLabels.Clear();
            if (Kaskad60.Current == null)
                return;
            foreach (Kaskad60Module module in Kaskad60.Current.SelecteModules())
            {
                Label state = new Label { AutoSize = true, Text = module.Name };
                stateLabels[module] = state;
                panel.Controls.Add(state);
                if (module.ShowCommandsButtons && module.Commands != null)
                {
                    foreach (Kaskad60ModuleCmd cmd in module.Commands)
                    {
                        Button button = new Button { AutoSize = true, Text = cmd.Name };
                        button.Click += (s, e) => module.PerformCmd(cmd);
                        panel.Controls.Add(button);
                    }
                }
            }
        }

        /// <summary>
        /// Shows each module's state read from the frame; a module with errors is shown in red.
        /// </summary>
        public void SetData(RegData raw)
        {
            if (!IsHandleCreated)
                return;
            BeginInvoke((MethodInvoker)delegate
            {
                foreach (KeyValuePair<Kaskad60Module, Label> pair in stateLabels)
                {
                    pair.Value.Text = pair.Key.Name + ": " + pair.Key.GetLevState(raw) + " " + pair.Key.GetErrState(raw);
                    pair.Value.ForeColor = pair.Key.IsOK(raw) ? SystemColors.ControlText : Color.Red;
                }
            });
        }
    }
}
