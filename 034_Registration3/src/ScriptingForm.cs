/*
 * Shows a topmost, semi-transparent window with two views: a running list of event messages and a
 * set of per-source-line monitor results. AddEvent appends each message to the left panel, with
 * only the newest in bold and placed first. SetMonitors creates or refreshes one label per
 * distinct source line, then drops labels for lines absent from the latest array. Failing checked
 * monitors also feed a running error tally shown in label4.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Brideno;

namespace Registration3
{
    public class ScriptingForm : Form
    {
        /// <summary>
        /// Holds the newest event label so the next AddEvent can unbold it, keeping only one event
        /// bold at a time.
        /// </summary>
        private Label lastEventLabel;
        /// <summary>
        /// One label per distinct source line, keyed by that line's text, all living in
        /// flowLayoutPanel2.
        /// </summary>
        private Dictionary<string, Label> monitorLabels;
        /// <summary>
        /// Failure counts keyed by "source:error"; never cleared, so totals accumulate across every
        /// SetMonitors call.
        /// </summary>
        private Dictionary<string, int> errorCounts;
        private IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label1;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label label2;
        private Label label3;
        private Label label4;

        public ScriptingForm()
        {
            InitializeComponent();
            monitorLabels = new Dictionary<string, Label>();
            errorCounts = new Dictionary<string, int>();
        }

        public void AddEvent(string ev, bool error = false)
        {
            // Null before the first event.
            if (lastEventLabel != null)
            {
                lastEventLabel.Font = new Font(lastEventLabel.Font, FontStyle.Regular);
            }
            lastEventLabel = new Label() { AutoSize = true };
            lastEventLabel.Text = ev;

            if (error)
            {
                lastEventLabel.ForeColor = Color.Red;
            }
            lastEventLabel.Font = new Font(lastEventLabel.Font, FontStyle.Bold);

            this.flowLayoutPanel1.Controls.Add(lastEventLabel);
            // BringToFront moves the label to child index zero, so in the top-down panel the
            // newest event is listed first.
            lastEventLabel.BringToFront();
        }

        private void ScriptingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void UpdateErrorSummary(ScriptMonitor monitor)
        {
            // Only failing monitors that do checking are counted. The label text is still rebuilt
            // from every key, so a passing monitor leaves it unchanged.
            if (!monitor.OK && monitor.HasChecking)
            {
                string key = monitor.GetSourceStr() + ":" + monitor.GetErrStr();

                if (!this.errorCounts.ContainsKey(key))
                    this.errorCounts.Add(key, 0);
                // For example, the same source and error failing in three calls shows a count of
                // 3.
                this.errorCounts[key]++;
            }

            string text = "";

            foreach (string l in this.errorCounts.Keys)
            {
                text = text +
                    String.Format(StringTable.Strings.FqYXV7RdmY(45692), l, this.errorCounts[l]);
            }

            this.label4.Text = text;
        }

        public void SetMonitors(ScriptMonitor[] monitors)
        {
            var filter = new MonitorFilter();

            filter.Monitors = monitors;

            for (int i = 0; i < filter.Monitors.Length; i++)
            {
                ScriptMonitor monitor = filter.Monitors[i];

                string line = (string)monitor.Cmd.SourceLine;

                // Monitors sharing a source line within one array share a label, so the last one's
                // result and colour win, but each failure is still counted.
                if (!this.monitorLabels.ContainsKey(line))
                {
                    Label label = new Label() { AutoSize = true };

                    this.flowLayoutPanel2.Controls.Add(label);
                    this.monitorLabels.Add(line, label);
                }

                this.monitorLabels[line].Text = monitor.Result;

                this.monitorLabels[line].ForeColor = monitor.OK ? Color.Black : Color.Red;

                UpdateErrorSummary(monitor);
            }

            // ToArray snapshots the matching keys first, because removing from a dictionary while
            // enumerating its keys throws.
            foreach (string line in monitorLabels.Keys.Where(filter.IsUnmonitored).ToArray())
            {
                this.flowLayoutPanel2.Controls.Remove(this.monitorLabels[line]);
                this.monitorLabels.Remove(line);
            }
        }

        private sealed class MonitorFilter
        {
            public ScriptMonitor[] Monitors;

            /// <summary>
            /// True when no monitor in the current array has this source line, which marks its
            /// label for removal.
            /// </summary>
            internal bool IsUnmonitored(string line)
            {
                var matcher = new SourceLineMatcher();

                matcher.Line = line;
                return System.Linq.Enumerable.Count<ScriptMonitor>(Monitors, matcher.MatchesMonitor) == 0;
            }

        }

        private sealed class SourceLineMatcher
        {
            public string Line;

            internal bool MatchesMonitor(ScriptMonitor monitor)
            {
                return (string)monitor.Cmd.SourceLine == this.Line;
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ScriptingForm));
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.label1 = new Label();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(54, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Chronology";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)));
            this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new Point(12, 32);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(291, 562);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)));
            this.flowLayoutPanel2.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new Point(309, 186);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new Size(200, 408);
            this.flowLayoutPanel2.TabIndex = 2;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(309, 170);
            this.label2.Name = "label2";
            this.label2.Size = new Size(51, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "labelNext";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(309, 9);
            this.label3.Name = "label3";
            this.label3.Size = new Size(91, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Чек-листы после";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.label4.ForeColor = Color.Red;
            this.label4.Location = new Point(308, 22);
            this.label4.Name = "label4";
            this.label4.Size = new Size(13, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "---";
            // 
            // ScriptingForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(519, 606);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.flowLayoutPanel2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ScriptingForm";
            this.Text = "ScriptingForm";
            this.Opacity = 0.85;
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(ScriptingForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
