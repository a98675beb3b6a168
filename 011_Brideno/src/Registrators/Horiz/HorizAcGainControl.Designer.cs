using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Brideno.Registrators.Horiz
{
    public class HorizAcGainControl : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.AcGainGroup = new GroupBox();
            this.AcGainMinus = new Label();
            this.AcGainLabel = new Label();
            this.AcGainUpDown = new NumericUpDown();
            this.AcGainChange = new NumericUpDown();
            this.AcGainPlus = new Label();

            AcGainMinus.AutoSize = true;
            AcGainMinus.Location = new Point(5, 50);
            AcGainMinus.Name = "AcGainMinus";
            AcGainMinus.Size = new Size(22, 21);
            AcGainMinus.Text = "-";
            AcGainMinus.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            AcGainMinus.TabIndex = 2;

            this.AcGainGroup.Controls.Add(this.AcGainMinus);
            this.AcGainGroup.Controls.Add(this.AcGainLabel);
            this.AcGainGroup.Controls.Add(this.AcGainChange);
            this.AcGainGroup.Controls.Add(this.AcGainPlus);
            this.AcGainGroup.Controls.Add(this.AcGainUpDown);
            this.AcGainGroup.Location = new Point(15, 15);
            this.AcGainGroup.Name = "AcGainGroup";
            this.AcGainGroup.Size = new Size(170, 150);
            this.AcGainGroup.Text = "Ручное управление";
            this.AcGainGroup.TabIndex = 0;
            this.AcGainGroup.TabStop = false;
            this.AcGainGroup.Dock = DockStyle.Top;

            // 
            // AcGainLabel
            // 
            this.AcGainLabel.AutoSize = true;
            this.AcGainLabel.Location = new Point(55, 20);
            this.AcGainLabel.Name = "AcGainLabel";
            this.AcGainLabel.Size = new Size(65, 21);
            this.AcGainLabel.TabIndex = 0;
            this.AcGainLabel.Text = "Условия";
            this.AcGainLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));

            // 
            // AcGainPlus
            // 
            this.AcGainPlus.AutoSize = true;
            this.AcGainPlus.Location = new Point(135, 50);
            this.AcGainPlus.Name = "AcGainPlus";
            this.AcGainPlus.Size = new Size(30, 21);
            this.AcGainPlus.TabIndex = 3;
            this.AcGainPlus.Text = "+";
            this.AcGainPlus.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));

            // 
            // AcGainUpDown
            // 
            this.AcGainUpDown.Location = new Point(55, 50);
            this.AcGainUpDown.Name = "AcGainUpDown";
            this.AcGainUpDown.Size = new Size(65, 29);
            this.AcGainUpDown.TabIndex = 4;
            this.AcGainUpDown.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.AcGainUpDown.Value = new decimal(new int[] { 4, 0, 0, 0 });
            this.AcGainUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.AcGainUpDown.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.AcGainUpDown.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            this.AcGainUpDown.ReadOnly = true;
            this.AcGainUpDown.TextAlign = HorizontalAlignment.Center;
            this.AcGainUpDown.Enabled = false;

            // 
            // AcGainChange
            // 
            this.AcGainChange.Location = new Point(25, 110);
            this.AcGainChange.Name = "AcGainChange";
            this.AcGainChange.Size = new Size(120, 29);
            this.AcGainChange.TabIndex = 5;
            this.AcGainChange.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.AcGainChange.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.AcGainChange.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.AcGainChange.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            this.AcGainChange.ReadOnly = true;
            this.AcGainChange.TextAlign = HorizontalAlignment.Center;
            this.AcGainChange.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));

            this.AcGainChange.ValueChanged += delegate
            {
                this.AcGainUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 }) - AcGainChange.Value;
                this.AcGainUpDown.Maximum = (10 - AcGainChange.Value);
            };
            this.AcGainUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 }) - AcGainChange.Value;
            this.AcGainUpDown.Maximum = (10 - AcGainChange.Value);

            this.AcGainUpDown.ValueChanged += new EventHandler(this.AcGainUpDown_ValueChanged);
            
            // HorizAcGainControl
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.AcGainGroup);
            this.Name = "HorizAcGainControl";
            this.Dock = DockStyle.Top;
            this.Size = new Size(200, 170);
        }

        #endregion

        private GroupBox AcGainGroup;
        private Label AcGainMinus;
        private Label AcGainLabel;
        private Label AcGainPlus;
        private NumericUpDown AcGainUpDown;
        private NumericUpDown AcGainChange;

        public HorizAcGainControl()
        {
            InitializeComponent();
        }

        public void SetMaxGain(int g)
        {
            this.AcGainUpDown.Value = g;
            this.AcGainUpDown.Enabled = true;
        }

        public event EventHandler<EventArgs> ValueChanged;

        public int Code
        {
            get { return (int)this.AcGainUpDown.Value; }
            set
            {
                this.AcGainUpDown.Value = value;
            }
        }

        private void AcGainUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(sender, e);
        }
    }
}
