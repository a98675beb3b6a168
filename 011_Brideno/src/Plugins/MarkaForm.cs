/*
 * A fixed-size, non-resizable form with a transparent back colour, wait cursor and no taskbar
 * entry. The constructor turns on transparency support, then applies the designer settings.
 */
using System.Windows.Forms;
using System.Drawing;
using GarteDex;
using Brideno.Controls;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class MarkaForm : Form
    {
        /// <summary>
        /// The constructor calls InitializeComponent, so the designer settings below
        /// are applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkaForm() : base()
        {
            // This must come before InitializeComponent: setting BackColor to Transparent without
            // this style throws ArgumentException.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {

            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // MarkaVarianleContentsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = false;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Tile;
            this.ClientSize = new System.Drawing.Size(320, 288);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = Properties.Resources.lighthouse;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MarkaVarianleContentsForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }
    }
}
