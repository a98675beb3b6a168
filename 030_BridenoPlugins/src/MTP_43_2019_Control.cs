using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of the MTP-43 plug-ins: shows the two state words of the frame (words S1ChNum
    /// and S2ChNum, their low byte when LoByteval is set); a state at or above MaxStateVal is shown
    /// in red.
    /// </summary>
    public class MTP_43_2019_Control : UserControl
    {
        private readonly Label s1Label = new Label { AutoSize = true, Text = "S1: ---" };
        private readonly Label s2Label = new Label { AutoSize = true, Text = "S2: ---" };

        public int S1ChNum { get; set; }
        public int S2ChNum { get; set; }
        public int MaxStateVal { get; set; } = ushort.MaxValue;
        public bool LoByteval { get; set; }

        public MTP_43_2019_Control()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true };
            panel.Controls.Add(s1Label);
            panel.Controls.Add(s2Label);
            Controls.Add(panel);
            Height = 24;
        }

        public void SetData(RegData raw)
        {
            if (!IsHandleCreated)
                return;
            BeginInvoke((MethodInvoker)delegate
            {
                ShowState(s1Label, "S1", raw, S1ChNum);
                ShowState(s2Label, "S2", raw, S2ChNum);
            });
        }

        private void ShowState(Label label, string caption, RegData raw, int word)
        {
            if (word < 0 || word >= raw.DataB.Length)
            {
                label.Text = caption + ": ---";
                return;
            }
            int value = LoByteval ? raw.DataB[word] & 0xFF : raw.DataB[word];
            label.Text = caption + ": " + value;
            label.ForeColor = value >= MaxStateVal ? Color.Red : SystemColors.ControlText;
        }
    }
}
