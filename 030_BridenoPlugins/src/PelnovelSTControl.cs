/*
 * A WinForms panel that shows one temperature channel and drives a calibration window. SetData
 * forwards each data batch to an open calibration form, then shows the channel named by ChSuf,
 * turning it red when it is more than 6 away from 53. The calibration button stays disabled until
 * ClbLoaded supplies a code. The form's Complited event updates the status label and saves the
 * form's report to a file named with that code.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Brideno;
using System.Text;
namespace Brideno.Plugins
{
    public class PelnovelSTControl : UserControl
    {
        string kod = "", chSuf = "";
        double tLim = 53;
        PelnovelClbForm clbForm;
        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel MergePanel;
        private Label STeste;
        private Label STLabel;
        private Button btnClb;
        private Label STestsSt;
        private Label STestLab;

        public PelnovelSTControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only: true shows the green label, false shows the red one.
        /// </summary>
        public bool OK
        {
            set
            {
                STeste.Visible = value;
                STestsSt.Visible = !value;
            }
        }
        /// <summary>
        /// The stored code is used later in the report file name.
        /// </summary>
        public void ClbLoaded(string num)
        {
            kod = num;
            btnClb.Enabled = true;
        }

        public string ChSuf { get => chSuf; set => chSuf = value; }

        public void SetData(RegistredData data)
        {
            if (clbForm != null)
            {
                if (!clbForm.IsDisposed) clbForm.AddData(data);
            }
            // A batch without this channel resets the label to "---".
            if (!data.Chanels.ContainsKey(ChSuf))
            {
                STLabel.ForeColor = Color.Black;
                STLabel.Text = "---";
                return;
            }
            double d = data.Chanels[ChSuf];
            // For example, a reading of 60.5 gives a diff of 7.5, which is red; a reading of 50
            // gives 3, which is black.
            double diff = Math.Abs(tLim - d);
            string txt = $"{ChSuf} : {d.ToString("F2")} ";
            if (diff > 6)
            {
                txt += "Нормативное значение температуры ";
                STLabel.ForeColor = Color.Red;
            }
            else
            {
                STLabel.ForeColor = Color.Black;
            }
            STLabel.Text = txt;
        }
        void ShowClbForm(object a, EventArgs b)
        {
            // Only one form exists at a time; a closed form is replaced by a new one.
            if (clbForm == null || clbForm.IsDisposed)
            {
                clbForm = new PelnovelClbForm() { ChSuf = ChSuf };
                clbForm.Show();
                clbForm.Complited += ClbCompleted;
            }
            else Utils.ActivateWindow(clbForm);
        }

        void ClbCompleted(object a, EventArgs b)
        {
            // The sender carries the calibration result as a boxed bool; any other sender is
            // ignored.
            if (!(a is bool)) return;
            bool ok = (bool)a;
            string rep = "Калибровка СТ-410-001 " + (ok ? "выполнена" : "не выполнена");
            STestLab.Text = rep;
            STestLab.ForeColor = ok ? Color.Green : Color.Red;
            // The report is saved only while the form is still alive and has a report.
            if (clbForm == null || clbForm.IsDisposed || clbForm.Report == null) return;
            string fle = "Калибровка СТ-410-001 " + StringExtentions.GetDateString(true) + " заводской " + kod + ".txt";
            File.WriteAllText(Path.Combine(RegPaths.RecordedDataPath, fle), clbForm.Report, Encoding.GetEncoding(1251));
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.MergePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.STeste = new System.Windows.Forms.Label();
            this.STestsSt = new System.Windows.Forms.Label();
            this.btnClb = new System.Windows.Forms.Button();
            this.STestLab = new System.Windows.Forms.Label();
            this.STLabel = new System.Windows.Forms.Label();
            this.MergePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MergePanel
            // 
            this.MergePanel.Controls.Add(this.STeste);
            this.MergePanel.Controls.Add(this.STestsSt);
            this.MergePanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.MergePanel.Location = new System.Drawing.Point(0, 0);
            this.MergePanel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.MergePanel.Name = "MergePanel";
            this.MergePanel.Size = new System.Drawing.Size(123, 37);
            this.MergePanel.TabIndex = 0;
            // 
            // STeste
            // 
            this.STeste.AutoSize = true;
            this.STeste.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.STeste.ForeColor = System.Drawing.Color.Green;
            this.STeste.Location = new System.Drawing.Point(2, 0);
            this.STeste.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.STeste.Name = "STeste";
            this.STeste.Size = new System.Drawing.Size(91, 16);
            this.STeste.TabIndex = 0;
            this.STeste.Text = "Температура";
            // 
            // STLabel
            // 
            this.STLabel.AutoSize = true;
            this.STLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.STLabel.Location = new System.Drawing.Point(3, 49);
            this.STLabel.Name = "STLabel";
            this.STLabel.Size = new System.Drawing.Size(18, 16);
            this.STLabel.TabIndex = 3;
            this.STLabel.Text = "---";
            // 
            // STestLab
            // 
            this.STestLab.AutoSize = true;
            this.STestLab.Location = new System.Drawing.Point(2, 154);
            this.STestLab.Name = "STestLab";
            this.STestLab.Size = new System.Drawing.Size(79, 26);
            this.STestLab.TabIndex = 2;
            this.STestLab.Text = "Калибровка";
            // 
            // STestsSt
            // 
            this.STestsSt.AutoSize = true;
            this.STestsSt.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.STestsSt.ForeColor = System.Drawing.Color.Red;
            this.STestsSt.Location = new System.Drawing.Point(2, 16);
            this.STestsSt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.STestsSt.Name = "STestsSt";
            this.STestsSt.Size = new System.Drawing.Size(113, 16);
            this.STestsSt.TabIndex = 1;
            this.STestsSt.Text = "Калбровочное 0";
            this.STestsSt.Visible = false;
            // 
            // btnClb
            // 
            this.btnClb.Enabled = false;
            this.btnClb.Location = new System.Drawing.Point(0, 128);
            this.btnClb.Name = "btnClb";
            this.btnClb.Size = new System.Drawing.Size(120, 23);
            this.btnClb.TabIndex = 1;
            this.btnClb.Text = "Калибровка";
            this.btnClb.UseVisualStyleBackColor = true;
            this.btnClb.Click += new System.EventHandler(this.ShowClbForm);
            // 
            // PelnovelSTControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.STLabel);
            this.Controls.Add(this.STestLab);
            this.Controls.Add(this.btnClb);
            this.Controls.Add(this.MergePanel);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "PelnovelSTControl";
            this.Size = new System.Drawing.Size(123, 251);
            this.Tag = "Инмарсат";
            this.MergePanel.ResumeLayout(false);
            this.MergePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

}
