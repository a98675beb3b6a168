/*
 * Start/stop panel for an AgatConsts reader. Start asks the reader to begin and changes the
 * buttons only if that call returns true. Stop cancels the reader and resets the panel through the
 * public Stop method. SetStatus moves the progress bar and shows a "count из total" label.
 */
using Brideno.Controls;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class AgatConstsControl : UserControl
    {

        AgatConsts consts;

        public AgatConstsControl(AgatConsts consts)
        {
            InitializeComponent();
            this.consts = consts;
        }

        public void Stop()
        {
            bt_stop.Visible = false;
            bt_start.Enabled = true;
            Status_label.Text = "0";
            pb_progress.Value = 0;
        }


        public void SetStatus(int count, int total)
        {
            // Maximum is set before Value because ProgressBar rejects a Value above its Maximum.
            pb_progress.Maximum = total;
            pb_progress.Value = count;
            Status_label.Text = count.ToString() + " из " + total.ToString();

        }


        private void bt_start_Click(object sender, System.EventArgs e)
        {
            // With a null reader, neither button has any effect.
            if (consts != null)
                if (consts.StartRead())
                {
                    bt_stop.Visible = true;
                    bt_start.Enabled = false;
                }

        }

        private void bt_stop_Click(object sender, System.EventArgs e)
        {
            if (consts != null)
            {
                // The reader is cancelled before the bar, label and buttons go back to their idle
                // state.
                consts.Cancel();
                Stop();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
