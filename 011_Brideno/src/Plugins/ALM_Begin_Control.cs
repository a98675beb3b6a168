/*
 * Shows a labelled numeric input limited to 1..10000, starting at 1, and exposes its value as an
 * integer through Begin; the constructor builds the child controls, and Dispose frees the
 * component container before the base.
 */
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Alm begin control.
    /// </summary>
    public class ALM_Begin_Control : UserControl
    {
        private System.ComponentModel.IContainer components;
        private NumericUpDown numericUpDownBegin;
        private Label labelBegin;

        public ALM_Begin_Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Begin START
        /// </summary>
        public int Begin
        {
            get
            {
                // The decimal value stays within 1..10000, so the cast to int always fits.
                return (int)numericUpDownBegin.Value;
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

        private void InitializeComponent()
        {
            this.numericUpDownBegin = new System.Windows.Forms.NumericUpDown();
            this.labelBegin = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBegin)).BeginInit();
            this.SuspendLayout();
            // 
            // numericUpDownBegin
            // 
            this.numericUpDownBegin.Location = new System.Drawing.Point(90, 5);
            this.numericUpDownBegin.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numericUpDownBegin.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownBegin.Name = "numericUpDownBegin";
            this.numericUpDownBegin.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownBegin.TabIndex = 0;
            this.numericUpDownBegin.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelBegin
            // 
            this.labelBegin.AutoSize = true;
            this.labelBegin.Location = new System.Drawing.Point(5, 7);
            this.labelBegin.Name = "labelBegin";
            this.labelBegin.Size = new System.Drawing.Size(47, 13);
            this.labelBegin.TabIndex = 1;
            this.labelBegin.Text = "Начало:";
            this.labelBegin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ALM_Begin_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelBegin);
            this.Controls.Add(this.numericUpDownBegin);
            this.Name = "ALM_Begin_Control";
            this.Size = new System.Drawing.Size(180, 30);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBegin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
