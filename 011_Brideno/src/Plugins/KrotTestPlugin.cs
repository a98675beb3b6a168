/*
 * Shows one shared test form during registration. The request button is visible only when this
 * plugin is top priority, and the text box gets the modem info when both Modem and ModemInfo are
 * set. Stopping hides the form instead of disposing it.
 */
using Brideno.Logic.BizLogic;
using GarteDex;
using Brideno.IO;
using Brideno.SoftSettings;

namespace Brideno.Plugins
{
    public class KrotTestPlugin : BasePlugin
    {
        /// <summary>
        /// Static, so every instance shares this one form, and hiding it keeps it alive for the
        /// next registration.
        /// </summary>
        private static KrotTestForm KrotForm = new KrotTestForm();

        public override void RegDataReceived(RegData raw)
        {
           
        }

        public override void StartRegistring()
        {
            if (this.IsTopPriority)
            {
                KrotForm.requestButton.Visible = true;
                KrotForm.requestButton.Visible = true;
            }
            else
            {
                KrotForm.requestButton.Visible = false;
                KrotForm.requestButton.Visible = false;
            }

            if (this.Modem != null)
                if (this.Modem.ModemInfo != null)
                    KrotForm.textBox1.Text = this.Modem.ModemInfo;
            KrotForm.TextCol.Text = "Колонка";
            KrotForm.TextKirpich.Text = "Кирпич";
            KrotForm.Show();
        }

        public override void StopRegistring()
        {
            KrotForm.Hide();
        }

    }

}
