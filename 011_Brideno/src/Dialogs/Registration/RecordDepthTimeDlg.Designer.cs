using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    partial class RecordDepthTimeDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 61);
            this.Name = "RecordDepthTimeDlg";
            this.Text = "RecordDepthTimeDlg";
            this.ResumeLayout(false);
        }
    }

    public partial class RecordDepthTimeDlg : Form
    {
        public RecordDepthTimeDlg()
        {
            InitializeComponent();
        }

        private List<DepthTimeRecord> records = new List<DepthTimeRecord>();
        private string path;
        private bool recording;
        private List<Nullable<double>> lastChannelState;

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>
        /// Handler for incoming readings; does nothing unless Recording is set and the event
        /// carries at least one point.
        /// </summary>
        public void DataReceived(object sender, RawDataReceivedEventArgs e)
        {
            if (recording == false) return;
            if (e.RegisteredPoints.Count == 0) return;

            // Sized once from the first non-empty event; a later channel number at or above that
            // count indexes past the list.
            if (lastChannelState == null)
            {
                lastChannelState = new List<Nullable<double>>();
                for (int i = 0; i < e.RegisteredPoints.Count; i++)
                    lastChannelState.Add(null);
            }

            var time = DateTime.Now;
            foreach (var cp in e.RegisteredPoints)
            {
                var convertTo = Brideno.Registration.Chanel.Instance.Sensor[3].Convert;
                // Depth combines minutes since midnight with the scaled channel value, e.g. 600
                // minutes plus 2.5 × 4 gives 610.
                var depth = MathExtension.Round((time - time.Date).TotalMinutes + cp.Chanel.Value*convertTo);

                var oldDepth = lastChannelState[(int) cp.Chanel.Number];
                lastChannelState[(int) cp.Chanel.Number] = cp.Chanel.Value;

                // The first reading of a channel only seeds its last state and produces no record.
                if (!oldDepth.HasValue) continue;

                // A record is kept only when the scaled change since the previous reading is at
                // least 50; smaller changes are dropped, though the new value is still stored.
                if (Math.Abs((oldDepth - cp.Chanel.Value).Value) * convertTo < 50) continue;

                records.Add(new DepthTimeRecord((long)Math.Round(depth), time));
            }
        }

        public bool Recording
        {
            get { return recording; }
            set { recording = value; }
        }
    }
}
