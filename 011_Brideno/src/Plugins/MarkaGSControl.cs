using Brideno.Registration;
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Settings panel for MarkaGS: a scale box that feeds the calibration view's dy, and a clear
    /// action that resets mask collection to zero spectra.
    /// </summary>
    public class MarkaGSControl : System.Windows.Forms.UserControl
    {
        private Brideno.Registration.Planshet Planshet;
        private MarkaGS plugin;
        private IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown scaleNum;
        public GKS.SpecClbControl specClbControl1;

        public MarkaGSControl(Brideno.Registration.Planshet plt, MarkaGS plugin)
        {
            this.InitializeComponent();
            this.Planshet = plt;
            this.plugin = plugin;
            specClbControl1.StartCalibration += (s, e) => plugin.StartCalibration(specClbControl1.ClbCount);
        }

        private void specClbControl1_OnSetScale(object sender, EventArgs e)
        {
            // The view asks for its scale and gets the current box value, truncated to int; the
            // box allows 0 to 35000 and starts at 8000.
            specClbControl1.dy = (int)this.scaleNum.Value;
        }

        private void scaleNum_ValueChanged(object sender, EventArgs e)
        {
            specClbControl1.dy = (int)scaleNum.Value;
        }

        private void specClbControl1_OnClearSpectrCount(object sender, EventArgs e)
        {
            // A target of 0 drops the collected mask and stops further spectra from being added to
            // it.
            plugin.StartCalibration(0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.scaleNum = new System.Windows.Forms.NumericUpDown();
            this.specClbControl1 = new Brideno.Plugins.GKS.SpecClbControl();
            ((System.ComponentModel.ISupportInitialize)(this.scaleNum)).BeginInit();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(10, 139);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 16);
            this.label1.Text = "Маска по 1-му спектру";
            //
            // scaleNum
            //
            this.scaleNum.Maximum = new decimal(new int[] {
            35000,
            0,
            0,
            0});
            this.scaleNum.Location = new System.Drawing.Point(139, 137);
            this.scaleNum.Name = "scaleNum";
            this.scaleNum.Size = new System.Drawing.Size(75, 20);
            this.scaleNum.Value = new decimal(new int[] {
            8000,
            0,
            0,
            0});
            this.scaleNum.ValueChanged += new System.EventHandler(this.scaleNum_ValueChanged);
            //
            // specClbControl1
            //
            this.specClbControl1.Name = "specClbControl1";
            this.specClbControl1.Size = new System.Drawing.Size(440, 120);
            this.specClbControl1.OnSetScale += new System.EventHandler(this.specClbControl1_OnSetScale);
            this.specClbControl1.OnClearSpectrCount += new System.EventHandler(this.specClbControl1_OnClearSpectrCount);
            //
            // MarkaGSControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.specClbControl1);
            this.Controls.Add(this.scaleNum);
            this.Controls.Add(this.label1);
            this.Name = "MarkaGSControl";
            ((System.ComponentModel.ISupportInitialize)(this.scaleNum)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
