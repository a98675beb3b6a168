/*
 * Shows a list of class names that the designer seeds with a fixed set. Callers can replace that
 * set and read the current choice.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Controls
{
    public class InterhitClassListControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox listBox1;

        public InterhitClassListControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Null when nothing is selected or the item is not a string.
        /// </summary>
        public string SelectedClass { get { return listBox1.SelectedItem as string; } }

        /// <summary>
        /// Clearing first means the designer's entries are replaced, not extended.
        /// </summary>
        public void SetList(string[] list)
        {
            listBox1.Items.Clear();
            listBox1.Items.AddRange(list);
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
            this.components = new System.ComponentModel.Container();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            this.listBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 20;
            this.listBox1.Items.AddRange(new object[]
                                        {
                                            "switch(i)",
                                            "(i)switch",
                                            "Sensor",
                                            "Power",
                                            "Motor",
                                            "Coil",
                                            "Trigger",
                                            "channeli",
                                            "aCCDi",
                                            "LightSource",
                                            "illumiantionDI",
                                            "Liftingshaft",
                                            "Magnet",
                                            "ErrorMessage",
                                            "ControlDo",
                                            "FilterBoard",
                                            "Laser",
                                            "project"
                                        });
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.listBox1);
            this.Name = "InterhitClassListControl";
            this.ResumeLayout(false);
        }
    }
}
