/*
 * A fixed-size dialog, centred on its parent, that holds four stacked buttons and the
 * Lannolix2StatusForm passed to its constructor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Plugins.Lannolix2.ProtocolControl;
using Brideno.Controls;

namespace Brideno.Plugins.Lannolix2
{
    public class ManualControlForm : Form
    {
        private Lannolix2StatusForm _lannolix2StatusForm;
        private IContainer components = null;
        private Button button1;
        private Button button2;
        private Button button3;
        private Button button4;

        public ManualControlForm(Lannolix2StatusForm lannolix2StatusForm)
        {
            InitializeComponent();
            _lannolix2StatusForm = lannolix2StatusForm;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stacks the buttons 29 pixels apart from y 12; none of them gets text or a Click handler
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            this.button4 = new Button();
            base.SuspendLayout();
            this.button1.Location = new Point(12, 12);
            this.button1.Name = "button1";
            this.button1.Size = new Size(200, 23);
            this.button1.TabIndex = 0;
            this.button1.UseVisualStyleBackColor = true;
            this.button2.Location = new Point(12, 41);
            this.button2.Name = "button2";
            this.button2.Size = new Size(200, 23);
            this.button2.TabIndex = 1;
            this.button2.UseVisualStyleBackColor = true;
            this.button3.Location = new Point(12, 70);
            this.button3.Name = "button3";
            this.button3.Size = new Size(200, 23);
            this.button3.TabIndex = 2;
            this.button3.UseVisualStyleBackColor = true;
            this.button4.Location = new Point(12, 99);
            this.button4.Name = "button4";
            this.button4.Size = new Size(200, 23);
            this.button4.TabIndex = 3;
            this.button4.UseVisualStyleBackColor = true;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(224, 134);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManualControlForm";
            this.StartPosition = FormStartPosition.CenterParent;
            base.ResumeLayout(false);
        }
    }
}
