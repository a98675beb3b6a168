/*
 * Shows a PKK30ControlPanel in a fixed-border window and hands it the PPK30 object passed to the
 * constructor. The panel gets the device only after InitializeComponent has built it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Registrators;

namespace Brideno.Registrators.Forms
{
    public class PKK30ControlForm : Form
    {
        private System.ComponentModel.IContainer components;
        private PKK30ControlPanel pkk30ControlPanel1;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public PKK30ControlForm(PPK30 pkk)
        {
            InitializeComponent();
            // This must follow InitializeComponent, because that call creates the panel; before it
            // the field is null and this assignment would throw.
            pkk30ControlPanel1.PPK30 = pkk;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void PKK30ControlForm_Load(object sender, EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
protected override void Dispose(bool disposing)
        {
            // The components container is only disposed when it exists and disposal is explicit,
            // not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void InitializeComponent()
        {
            this.pkk30ControlPanel1 = new PKK30ControlPanel();
            this.SuspendLayout();
            // 
            // pkk30ControlPanel1
            // 
            this.pkk30ControlPanel1.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.pkk30ControlPanel1.BackColor = System.Drawing.Color.White;
            this.pkk30ControlPanel1.Location = new System.Drawing.Point(0, 0);
            this.pkk30ControlPanel1.Name = "pkk30ControlPanel1";
            this.pkk30ControlPanel1.Size = new System.Drawing.Size(133, 597);
            this.pkk30ControlPanel1.TabIndex = 0;
            // 
            // PKK30ControlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(130, 597);
            this.Controls.Add(this.pkk30ControlPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "PKK30ControlForm";
            this.Text = "PKK30ControlForm";
            this.Load += new System.EventHandler(this.PKK30ControlForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
