/*
 * A dialog that switches the STI output of a VulcanRegistrator on and off and shows its live
 * readings. The constructor loads the four setpoint fields from the current STI parameters and
 * subscribes to UIChanged, whose handler displays each reading and stores U in CurrentU. The off
 * button first sends a zero STI command, polls CurrentU until it drops to zero or a retry limit is
 * hit, then sends the off setpoints.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registrators
{
    public partial class STIForm : Form
    {

        VulcanRegistrator VulcanRegistrator;

        public STIForm(VulcanRegistrator reg)
        {
            InitializeComponent();
            VulcanRegistrator = reg;
            this.VulcanRegistrator.UIChanged += new EventHandler<EventArgs>(OnUIChanged);

            var sti = this.VulcanRegistrator.CurrentConfig.STIParams;
            // Each value must lie within 0 to 1000, the range set on these inputs, or
            // NumericUpDown throws.
            this.ONI_numericUpDown.Value = (decimal)sti.OnI;
            this.ONU_numericUpDown.Value = (decimal)sti.OnU;
            this.OFFI_numericUpDown.Value = (decimal)sti.OffI;
            this.OFFU_numericUpDown.Value = (decimal)sti.OffU;
        }

        /// <summary>
        /// The last U reported through UIChanged; OFF_button_Click's wait loop reads it.
        /// </summary>
        int CurrentU;

        void OnUIChanged(object sender, EventArgs e)
        {
            if (this.IsDisposed)
                return;

            var ui = sender as RegUI;
            if (ui != null)
            {
                this.CurrentU_label.Text = ui.U.ToString();
                this.CurrentI_label.Text = ui.I.ToString();
                this.CurrentU = ui.U;
            }
        }

        private void I_numericUpDown_ValueChanged(object sender, EventArgs e)
        {

        }

        private void ON_button_Click(object sender, EventArgs e)
        {
            if (!this.VulcanRegistrator.Connected) return;
            this.VulcanRegistrator.PerformComand(new RegCommand(RegCommandType.STI, this.ONU_numericUpDown.Value, this.ONI_numericUpDown.Value), null);
        }

        private void OFF_button_Click(object sender, EventArgs e)
        {
            if (!this.VulcanRegistrator.Connected) return;
            this.VulcanRegistrator.PerformComand(new RegCommand(RegCommandType.STI, 0, 0), null);

            int count = 0;
            // The loop never updates CurrentU itself, so only OnUIChanged can end it. The check
            // before the increment breaks once count reaches 51, so there are at most 52 waits of
            // 100 ms, about 5.2 s.
            while (this.CurrentU > 0)
            {
                GlobalUI.UI.DoEvents();
                Thread.Sleep(100);
                if (count++ > 50) break;
                if (!this.VulcanRegistrator.Connected) return;
            }

            // This pause happens however the loop ended, including on the retry limit.
            Thread.Sleep(1000);
            this.VulcanRegistrator.PerformComand(new RegCommand(RegCommandType.STI, this.OFFU_numericUpDown.Value, this.OFFI_numericUpDown.Value), null);
        }
    }
}
