/*
 * A side panel that switches the device mode by sending command scripts to the registrator and
 * that starts or stops RD recording. The modes differ only in how many times "SetUI 50 250" is
 * repeated with "SetUI 0 0" in between: two for online, three for transmit and four for record.
 * Only transmit starts RD recording, and only the off button stops it; both go through
 * SovaAsm_TR.Active. While a mode is running, the mode buttons stay disabled until off is pressed.
 */
using System;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public partial class SovaTRControl : UserControl
    {
        public SovaTRControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// An empty mode clears the label, as the off button does.
        /// </summary>
        private void OnOffControls(bool modesOn, bool serviceOn, string mode = "")
        {
            this.Mode_groupBox.Enabled = modesOn;
            this.Service_button.Enabled = serviceOn;
            this.Mode_label.Text = mode;
        }
        /// <summary>
        /// The off button is disabled only while the command is being handed to the registrator.
        /// </summary>
        private void SendCmd(string cmd)
        {
            this.OFF_button.Enabled = false;
            Registrator.SendRegComand(new RegCommand(cmd), this);
            this.OFF_button.Enabled = true;
        }

        private void Online_button_Click(object sender, EventArgs e)
        {
            this.OnOffControls(false, true, "ОНЛАЙН");
            // Online is the only mode that enables the service button.
            this.SendCmd("SetUI 50 250 Sleep 2000 SetUI 0 0 Sleep 2000 SetUI 50 250");
        }

        private void Transmit_button_Click(object sender, EventArgs e)
        {
            this.OnOffControls(false, false, "ПЕРЕДАЧА");
            this.SendCmd("SetUI 50 250 Sleep 2000 SetUI 0 0 Sleep 2000 SetUI 50 250 Sleep 2000 SetUI 0 0 Sleep 2000 SetUI 50 250");
            if (SovaAsm_TR.Active != null)
            {
                SovaAsm_TR.Active.StartRecRD();
            }
        }

        private void Record_button_Click(object sender, EventArgs e)
        {
            // Record asks for confirmation first; answering No leaves every control and the device
            // unchanged.
            if (MessageBox.Show("Вы действительно хотите поставить модуль на регистрацию?\r\nПредыдущая запись регистрации будет недоступна", "SovaTR", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.OnOffControls(false, false, "ЗАПИСЬ");
                this.SendCmd("SetUI 50 250 Sleep 2000 SetUI 0 0 Sleep 2000 SetUI 50 250 Sleep 2000 SetUI 0 0 Sleep 2000 SetUI 50 250 Sleep 2000 SetUI 0 0 Sleep 2000 SetUI 50 250");
            }
        }

        private void OFF_button_Click(object sender, EventArgs e)
        {
            this.OnOffControls(false, false);
            this.SendCmd("SetUI 0 0 Sleep 2000");
            // The mode buttons are enabled again only after the off command has been sent.
            this.OnOffControls(true, false);
            if (SovaAsm_TR.Active != null)
            {
                SovaAsm_TR.Active.StopRecRD();
            }
        }

        private void Service_button_Click(object sender, EventArgs e)
        {
            var form = new SovaTRServiceForm();
            form.ShowDialog();
        }
    }
}
