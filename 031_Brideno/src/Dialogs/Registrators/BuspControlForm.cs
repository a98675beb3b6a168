/*
 * Edits two BUSP delay values, SI1 and SI2, on a connected V6 registrator. ShowOrActivate reuses a
 * single window. The constructor loads both values from the registrator's config, and the button
 * writes them back, sends one command per delay to the device and saves the config.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registrators
{
    public partial class BuspControlForm : Form
    {
        static BuspControlForm ActiveWindow;

        public static void ShowOrActivate()
        {
            if (ActiveWindow == null || ActiveWindow.IsDisposed)
            {
                ActiveWindow = new BuspControlForm();
                ActiveWindow.Show();
            }
            else
                UIUtils.ActivateWindow(ActiveWindow);            
        }

        public BuspControlForm()
        {
            InitializeComponent();

            if (Registrator.CurrentConnected && Registrator.Current is V6Registrator)
            {
                var config = (Registrator.Current as V6Registrator).CurrentConfig;
                // Both spin boxes range from 0 to 900, and NumericUpDown.Value throws for a stored
                // value outside that range.
                SI1_numericUpDown.Value = config.V6BUSP_SI1;
                SI2_numericUpDown.Value = config.V6BUSP_SI2;
            }
        }

        private void Set_button_Click(object sender, EventArgs e)
        {
            if(Registrator.CurrentConnected && Registrator.Current is V6Registrator)
            {
                var v6 = Registrator.Current as V6Registrator;
                var config = v6.CurrentConfig;
                config.V6BUSP_SI1 = (int)SI1_numericUpDown.Value;
                config.V6BUSP_SI2 = (int)SI2_numericUpDown.Value;
                // Each delay goes as its own text command; for example, SI1 = 250 sends
                // "busp_akv_set_si1_delay; delay=250".
                v6.SendCommandToV6(string.Format("busp_akv_set_si1_delay; delay={0}", config.V6BUSP_SI1));
                v6.SendCommandToV6(string.Format("busp_akv_set_si2_delay; delay={0}", config.V6BUSP_SI2));
                config.Save();
            }
        }
    }
}
