using System.Drawing;

namespace Brideno.Plugins
{
    partial class PosSVKControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label posStatus;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label toolTipDecodeError;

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
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.button1 = new System.Windows.Forms.Button();
            this.posStatus = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.toolTipDecodeError = new System.Windows.Forms.Label();

            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();

            // pictureBox
            this.pictureBox.Location = new Point(0, 13);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(360, 288);
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;

            // button1
            this.button1.Location = new Point(3, 346);
            this.button1.Name = "button1";
            this.button1.Size = new Size(165, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "RESET";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);

            // posStatus
            this.posStatus.AutoSize = true;
            this.posStatus.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.posStatus.Location = new Point(3, 304);
            this.posStatus.Name = "posStatus";
            this.posStatus.Size = new Size(72, 24);
            this.posStatus.TabIndex = 2;
            this.posStatus.Text = "-";

            // progressBar1
            this.progressBar1.Location = new Point(0, 0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(360, 12);
            this.progressBar1.TabIndex = 3;

            // toolTipDecodeError (Label)
            this.toolTipDecodeError.AutoSize = true;
            this.toolTipDecodeError.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.toolTipDecodeError.ForeColor = Color.Red;
            this.toolTipDecodeError.Location = new Point(209, 321);
            this.toolTipDecodeError.Name = "toolTipDecodeError";
            this.toolTipDecodeError.Size = new Size(151, 48);
            this.toolTipDecodeError.TabIndex = 2;
            this.toolTipDecodeError.Text = "Decode Error...";
            this.toolTipDecodeError.TextAlign = ContentAlignment.MiddleCenter;
            this.toolTipDecodeError.Visible = false;

            // PosSVKControl self
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.toolTipDecodeError);
            this.Controls.Add(this.posStatus);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.pictureBox);
            this.Name = "PosSVKControl";
            this.Size = new Size(360, 372);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
