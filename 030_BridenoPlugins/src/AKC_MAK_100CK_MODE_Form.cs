using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// The MAK-100CK work mode dialog that AKC_MAK_100CK_Control opens: one gain (KU) per emitter,
    /// each under the emitter's name.
    /// </summary>
    public class AKC_MAK_100CK_MODE_Form : Form
    {
        private AKC_MAK_100CK_WorkMode[] modes = new AKC_MAK_100CK_WorkMode[0];
        private NumericUpDown[] kuBoxes = new NumericUpDown[0];
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true };

        public AKC_MAK_100CK_MODE_Form()
        {
            Text = "Modes";
            AutoSize = true;
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            Controls.Add(panel);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public void SetModes(AKC_MAK_100CK_WorkMode[] modes)
        {
            this.modes = modes;
            kuBoxes = new NumericUpDown[modes.Length];
            panel.Controls.Clear();
            for (int i = 0; i < modes.Length; i++)
            {
                panel.Controls.Add(new Label { Text = AKC_MAK_100CK_WorkMode.GetIzlTypeName(modes[i].Adress), AutoSize = true });
                kuBoxes[i] = new NumericUpDown { Maximum = ushort.MaxValue, Value = modes[i].KU };
                panel.Controls.Add(kuBoxes[i]);
            }
        }

        public AKC_MAK_100CK_WorkMode[] GetModes()
        {
            var res = new AKC_MAK_100CK_WorkMode[modes.Length];
            for (int i = 0; i < modes.Length; i++)
                res[i] = new AKC_MAK_100CK_WorkMode { Adress = modes[i].Adress, KU = (int)kuBoxes[i].Value };
            return res;
        }
    }
}
