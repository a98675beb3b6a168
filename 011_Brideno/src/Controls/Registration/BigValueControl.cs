/*
 * Shows a named value in a bordered box: a name label on top, the value in large bold text filling
 * the middle, and a wing value below. Each property reads or writes one label.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Controls.Registration
{
    public class BigValueControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblName;
        private Label lblValue;
        private Label lblWingValue;

        public BigValueControl()
        {
            InitializeComponent();
        }

        public string ValueName { get { return lblName.Text; } set { lblName.Text = value; } }
        public string Value { get { return lblValue.Text; } set { lblValue.Text = value; } }
        /// <summary>
        /// Sets the background of the value label, not its text colour.
        /// </summary>
        public Color Color { get { return lblValue.BackColor; } set { lblValue.BackColor = value; } }

        public string WingValue { get { return lblWingValue.Text; } set { lblWingValue.Text = value; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// lblValue is added first, so the top and bottom docked labels take their space before it
        /// fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.lblValue = new Label();
            this.lblWingValue = new Label();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Dock = DockStyle.Top;
            this.lblName.Location = new Point(0, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(148, 20);
            this.lblName.TabIndex = 0;
            this.lblName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblValue
            // 
            this.lblValue.BackColor = SystemColors.Control;
            this.lblValue.Dock = DockStyle.Fill;
            this.lblValue.Font = new Font("Microsoft Sans Serif", 20F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.lblValue.Location = new Point(0, 20);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new Size(148, 48);
            this.lblValue.TabIndex = 1;
            this.lblValue.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblWingValue
            // 
            this.lblWingValue.Dock = DockStyle.Bottom;
            this.lblWingValue.Location = new Point(0, 68);
            this.lblWingValue.Name = "lblWingValue";
            this.lblWingValue.Size = new Size(148, 20);
            this.lblWingValue.TabIndex = 2;
            this.lblWingValue.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // BigValueControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblWingValue);
            this.Controls.Add(this.lblName);
            this.Name = "BigValueControl";
            this.Size = new Size(148, 88);
            this.ResumeLayout(false);
        }
    }
}
