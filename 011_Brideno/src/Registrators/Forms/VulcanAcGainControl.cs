/*
 * Drives a gain value from a vertical TrackBar whose range of -20 to 30 maps to gains of -50 to 0
 * by subtracting 30. Every change of the bar's value, whether from the user, SetCurrentGain or
 * OnGainCmd, raises ValueChanged and so calls SendGain on the GainControl base. OnGainCmd moves
 * the bar one step at a time and ignores steps that would leave its range.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Registrators.Forms;

namespace Brideno.Registrators.Forms
{
    public class VulcanAcGainControl : GainControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TrackBar hScrollBar;
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// Reads as the bar position minus 30; the default position 10 gives -20.
        /// </summary>
        private decimal Gain
        {
        get
            {
                return hScrollBar.Value - 30;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public VulcanAcGainControl()
        {
            InitializeComponent();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void SetCurrentGain(decimal gain)
        {
            // The cast truncates toward zero, so -20.7 becomes -20 and the bar goes to 10. A gain
            // above 0 or below -50 puts the value outside -20 to 30, and the TrackBar setter then
            // throws.
            int val = (int)gain + 30;
            // If the value changes, this raises ValueChanged, so the new gain is sent back out
            // through SendGain.
            hScrollBar.Value = val;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            SendGain(Gain);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void OnGainCmd(RegCommand cmd)
        {
            // Only the sign of the command's value matters: each command moves one step, and zero counts as a
            // step up.
            decimal frac = (((decimal[])cmd.Param)[0] < 0) ? -1 : 1;
            // This works out to the current bar position plus or minus one; at position 30 a step
            // up gives 31.
            int val = (int)Gain + (int)(frac) + 30;

            // An out-of-range step is dropped rather than passed on, so a command never makes the
            // TrackBar throw.
            if (val <= hScrollBar.Maximum && val >= hScrollBar.Minimum)
            {
                hScrollBar.Value = val;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VulcanAcGainControl));
            this.hScrollBar = new System.Windows.Forms.TrackBar();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBar)).BeginInit();
            this.SuspendLayout();
            // 
            // hScrollBar
            // 
            this.hScrollBar.AccessibleName = null;
            this.hScrollBar.Location = new System.Drawing.Point(10, 68);
            this.hScrollBar.Maximum = 30;
            this.hScrollBar.Minimum = -20;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.hScrollBar.Size = new System.Drawing.Size(48, 444);
            this.hScrollBar.TabIndex = 0;
            this.hScrollBar.Value = 10;
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.DarkGray;
            this.label3.Location = new System.Drawing.Point(10, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 21);
            this.label3.TabIndex = 5;
            this.label3.Text = "Gain  A";
            this.label3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // VulcanAcGainControl
            // 
            this.AccessibleName = null;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.hScrollBar);
            this.Name = "VulcAcControl";
            this.Size = new System.Drawing.Size(69, 525);
            ((System.ComponentModel.ISupportInitialize)(this.hScrollBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
