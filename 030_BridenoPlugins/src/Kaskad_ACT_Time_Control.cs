using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of Kaskad_ACT (and the top of KaskadACT_IMG_Control): shows the wave dead times
    /// and the gain that Kaskad_ACT_Base takes from the device commands.
    /// </summary>
    public class Kaskad_ACT_Time_Control : UserControl
    {
        private Label timeLabel;
        private Timer timer;

        public Kaskad_ACT_Time_Control()
        {
            timeLabel = new Label { Dock = DockStyle.Fill, Font = new System.Drawing.Font("Microsoft Sans Serif", 9F) };
            Controls.Add(timeLabel);
            Size = new System.Drawing.Size(317, 72);
            timer = new Timer { Interval = 1000 };
            timer.Tick += (s, e) => ShowValues();
            timer.Start();
            ShowValues();
        }

        private void ShowValues()
        {
            timeLabel.Text = string.Format("{0}\nDeadTimeWF: {1}\nDeadTimeWFC0: {2}\nGain: {3}",
                Kaskad_ACT_Base.Mnem, Kaskad_ACT_Base.DeadTimeWF, Kaskad_ACT_Base.DeadTimeWFC, Kaskad_ACT_Base.Gain);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { timer.Dispose(); }
            base.Dispose(disposing);
        }
    }
}
