/*
 * Edits a curve calibration as plain text with one level and value per row, plus a
 * logarithmic-values flag. SetData writes a calibration into the text box, Calibration parses the
 * current text into a new object, and an edit to the text or the checkbox raises PropertyChanged.
 */
using Brideno.Registration;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Controls.Registration
{
    public class ClbEditorControl : UserControl
    {
        public event EventHandler<EventArgs> PropertyChanged;

        /// <summary>
        /// Separates level from value both when rows are written and when they are parsed, so
        /// changing it changes the accepted text format.
        /// </summary>
        private string valueSeparator = " ";
        private System.ComponentModel.IContainer components = null;
        private Label lblValues;
        private RichTextBox rtbValues;
        private CheckBox cbIsValueLog;

        public ClbEditorControl()
        {
            InitializeComponent();

            rtbValues.TextChanged += rtbValues_TextChanged;
            cbIsValueLog.CheckedChanged += cbIsValueLog_CheckedChanged;
        }

        public void SetData(CurveClb clb)
        {
            cbIsValueLog.Checked = clb.IsValueLog;
            rtbValues.Text = string.Join("\n",
                clb.Values.ConvertAll(x => x.Level + valueSeparator + x.Value).ToArray());
        }

        public CurveClb Calibration
        {
            get
            {
                CurveClb clb = new CurveClb();
                // Rows split on newlines, vertical tabs or semicolons, and empty rows are dropped,
                // so "1 2;3 4" yields the rows (1, 2) and (3, 4).
                rtbValues.Text.Split(new string[] { "\r\n", "\n", "\v", ";" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => s.Split(new string[] { valueSeparator }, StringSplitOptions.RemoveEmptyEntries))
                    .ToList()
                    .ConvertAll(x => {
                        var row = new CurveCalibrationValues();
                        // double.Parse follows the current culture; a row with one token throws, a
                        // non-number throws, and tokens after the second are ignored.
                        row.Level = double.Parse(x[0]);
                        row.Value = double.Parse(x[1]);
                        return row;
                    })
                    .ToList()
                    .ForEach(clb.Add);

                clb.IsValueLog = cbIsValueLog.Checked;

                return clb;
            }
        }

        private void rtbValues_TextChanged(object sender, EventArgs e)
        {
            // Sender and arguments are both passed as null, so handlers must not use them.
            if (PropertyChanged != null)
                PropertyChanged(null, null);
        }

        private void cbIsValueLog_CheckedChanged(object sender, EventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(null, null);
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
            this.lblValues = new Label();
            this.rtbValues = new RichTextBox();
            this.cbIsValueLog = new CheckBox();
            this.SuspendLayout();
            // 
            // lblValues
            // 
            this.lblValues.AutoSize = true;
            this.lblValues.Location = new Point(3, 3);
            this.lblValues.Name = "lblValues";
            this.lblValues.Size = new Size(67, 13);
            this.lblValues.TabIndex = 0;
            this.lblValues.Text = "Level Value";
            // 
            // rtbValues
            // 
            this.rtbValues.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.rtbValues.Location = new Point(3, 19);
            this.rtbValues.Name = "rtbValues";
            this.rtbValues.Size = new Size(194, 155);
            this.rtbValues.TabIndex = 1;
            this.rtbValues.Text = "";
            // 
            // cbIsValueLog
            // 
            this.cbIsValueLog.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cbIsValueLog.AutoSize = true;
            this.cbIsValueLog.Location = new Point(3, 180);
            this.cbIsValueLog.Name = "cbIsValueLog";
            this.cbIsValueLog.Size = new Size(115, 17);
            this.cbIsValueLog.TabIndex = 2;
            this.cbIsValueLog.Text = "Logarithmic values";
            this.cbIsValueLog.UseVisualStyleBackColor = true;
            // 
            // ClbEditorControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cbIsValueLog);
            this.Controls.Add(this.rtbValues);
            this.Controls.Add(this.lblValues);
            this.Name = "ClbEditorControl";
            this.Size = new Size(200, 200);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
