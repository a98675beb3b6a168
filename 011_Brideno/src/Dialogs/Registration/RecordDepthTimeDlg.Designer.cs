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
            this.Interval_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Record_checkBox = new System.Windows.Forms.CheckBox();
            this.Save_button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.Interval_numericUpDown.Location = new System.Drawing.Point(12, 20);
            this.Interval_numericUpDown.Maximum = 600000;
            this.Interval_numericUpDown.Size = new System.Drawing.Size(80, 20);
            this.Record_checkBox.Location = new System.Drawing.Point(104, 20);
            this.Record_checkBox.Text = "Запись";
            this.Record_checkBox.CheckedChanged += (s, e) => Recording = Record_checkBox.Checked;
            this.Save_button.Location = new System.Drawing.Point(196, 18);
            this.Save_button.Text = "*.las";
            this.Save_button.Click += new System.EventHandler(this.Save_button_Click);
            this.Controls.AddRange(new Control[] { this.Interval_numericUpDown, this.Record_checkBox, this.Save_button });
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 61);
            this.Name = "RecordDepthTimeDlg";
            this.Text = "RecordDepthTimeDlg";
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.NumericUpDown Interval_numericUpDown;
        private System.Windows.Forms.CheckBox Record_checkBox;
        private System.Windows.Forms.Button Save_button;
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
#if ORIGINAL_API // the older channel-point frames (RegisteredPoints, Chanel.Instance.Sensor, MathExtension) that no file holds or fills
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
#else
        /// <summary>The registration's frames: each keeps its depth (cm) as Talrezo's frames do.</summary>
        public void DataReceived(object sender, Brideno.RawDataReceivedEventArgs e) => AddRecord(e.RegData.DepthCM);
#endif

        /// <summary>The registration's calculated steps: each keeps its step depth (cm).</summary>
        public void ChannelsCalculated(object sender, Brideno.NewDataAtDepthEventArgs e) => AddRecord(e.Record.DestIndex);

        /// <summary>Not checked here: the Talrezo form records without a connected registrator.</summary>
        public bool IgnoreCheckRegConnected { get; set; }

        private DateTime lastRecordTime;

        /// <summary>
        /// Handler for Talrezo frames: while Recording is set, keeps the frame's depth (cm) with the
        /// time, at most once per Interval_numericUpDown milliseconds.
        /// </summary>
        public void Talrezo_DataReceived(object sender, Brideno.Registrators.TalrezoDataEventArgs e)
        {
            if (e.Frame == null) return;
            AddRecord(e.Frame.DepthCM);
        }

        void AddRecord(long depthCm)
        {
            if (!recording) return;
            var time = DateTime.Now;
            if ((time - lastRecordTime).TotalMilliseconds < (double)Interval_numericUpDown.Value) return;
            lastRecordTime = time;
            records.Add(new DepthTimeRecord(depthCm, time));
        }

        private void Save_button_Click(object sender, EventArgs e)
        {
            using (var dlg = new SaveFileDialog { Filter = "*.las|*.las", FileName = path })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                path = dlg.FileName;
                DepthTimeRecord.MakeLas(records, path);
            }
        }

        public bool Recording
        {
            get { return recording; }
            set { recording = value; }
        }
    }
}
