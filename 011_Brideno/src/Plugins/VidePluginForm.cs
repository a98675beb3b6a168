/*
 * Builds a fixed-size window whose picture box shows a bitmap passed to SetData, with a track bar
 * above it and a hidden analog indicator. InitializeComponent creates the controls and opens
 * BeginInit and SuspendLayout. The constructor then sets their layout, adds them and closes those
 * calls, so the two must stay paired. Every method catches its own exceptions and shows them in a
 * message box.
 */
using Brideno;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class VidePluginForm : Form
    {
        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox1;
        private AnalogIndicator analogIndicator1;
        private TrackBar trackBar1;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public VidePluginForm()
        {
            try
            {
                // If this fails, the controls stay null and the assignments below throw into the
                // same handler, so construction ends with a message box and no child controls.
                InitializeComponent();
                base.AutoScaleDimensions = new SizeF(96f, 96f);
                base.AutoScaleMode = AutoScaleMode.Dpi;
                // 0x2b2 × 0xf6 is 690 × 246 pixels. The picture box at y = 33 with height 213
                // reaches exactly the bottom edge (33 + 213 = 246).
                base.ClientSize = new Size(0x2b2, 0xf6);
                pictureBox1.BackColor = Color.Black;
                pictureBox1.Location = new Point(0, 0x21);
                pictureBox1.Margin = new Padding(0);
                pictureBox1.Name = "pictureBox1";
                pictureBox1.Size = new Size(0x2b2, 0xd5);
                pictureBox1.TabIndex = 1;
                pictureBox1.TabStop = false;
                trackBar1.Location = new Point(0x49, 0);
                trackBar1.Name = "trackBar1";
                trackBar1.Size = new Size(0x2bf, 0x2d);
                trackBar1.TabIndex = 2;
                analogIndicator1.Location = new Point(0xcc, 0xda);
                analogIndicator1.Name = "analogIndicator1";
                analogIndicator1.Size = new Size(0x13, 0x1b);
                analogIndicator1.TabIndex = 3;
                analogIndicator1.Text = "analogIndicator1";
                analogIndicator1.Value = 0x32;
                analogIndicator1.Visible = false;
                // Controls added earlier sit higher in the z-order, so the indicator draws over
                // the others where they overlap.
                base.Controls.Add(analogIndicator1);
                base.Controls.Add(trackBar1);
                base.Controls.Add(pictureBox1);
                ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
                ((System.ComponentModel.ISupportInitialize)trackBar1).EndInit();
                // Layout stays suspended until here; PerformLayout then applies all the positions
                // set above in one pass.
                base.ResumeLayout(false);
                base.PerformLayout();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString(), GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetData(Bitmap bm)
        {
            try
            {
                // The previous image is not disposed here, so the caller keeps ownership of each
                // bitmap it passes in.
                pictureBox1.Image = bm;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString(), GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Contained components are released only on explicit disposal, not on the
                // finalizer path.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString(), GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            try
            {
                components = new System.ComponentModel.Container();
                pictureBox1 = new PictureBox();
                trackBar1 = new TrackBar();
                analogIndicator1 = new AnalogIndicator();
                ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
                ((System.ComponentModel.ISupportInitialize)trackBar1).BeginInit();
                base.SuspendLayout();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString(), GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
