/*
 * Shows a status word as a row of labels. Bit i colours the i-th label in the group box green when
 * it is set and red-orange when it is clear. The small square panel turns green only when the
 * whole word is zero, and it shows grey from load until the first status arrives.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class Mrk9T_Control : UserControl
    {
        public Mrk9T_Control()
        {
            InitializeComponent();
        }

        private bool IsBitSet(int value, int bit)
        {
            return (value & (1 << bit)) != 0;
        }

        public void SetStatus(int status)
        {
            int count = GB_IKI_SRK142.Controls.Count;
            for (int i = 0; i < count; i++)
            {
                // The loop runs over the 18 labels in the group box, so it reads bits 0–17. For
                // example, status 5 sets bits 0 and 2, which turns the first and third labels
                // (L_GB_Stab and L_BL_Stab) green.
                SetIndicator(i, IsBitSet(status, i));
            }
            // The panel turns green only for a status of 0; for example, status 5 turns it
            // red-orange.
            pnl_Status.BackColor = status == 0 ? Color.Lime : Color.OrangeRed;
        }

        private void SetIndicator(int index, bool active)
        {
            // Only Label children are counted, so index i is the i-th label in the order the
            // designer added them. ElementAtOrDefault returns null past the end, and that case is
            // skipped.
            Label label = GB_IKI_SRK142.Controls.Cast<Control>().Where(ct => ct is Label).ElementAtOrDefault(index) as Label;
            if (label != null) SetLabelState(label, active);
        }

        private void SetLabelState(Label label, bool active)
        {
            label.ForeColor = active ? Color.Lime : Color.OrangeRed;
        }

        private void Mrk9T_Control_Load(object sender, EventArgs e)
        {
            pnl_Status.BackColor = Color.FromArgb(76, 76, 76);
        }
    }
}
