/*
 * Shows a list box of the given strings filling the control and reads the highlighted string
 * through Selected on each access.
 */
using Brideno.Registration;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Brideno.Controls
{
    public class EnumShowControl : UserControl
    {
        private IContainer components = null;
        private ListBox Maskalist;

        public string Selected
        {
            // Casting a null SelectedItem gives null, so this returns null while nothing is
            // selected.
            get { return (string)Maskalist.SelectedItem; }
        }

        public EnumShowControl(String[] items)
        {
            InitializeComponent();
            // Items keep array order, and duplicates become separate entries.
            foreach (String item in items)
            {
                Maskalist.Items.Add(item);
            }
        }

        private void Maskalist_SelectedIndexChange(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            this.Maskalist = new ListBox();
            this.Maskalist.Dock = DockStyle.Fill;
            this.Maskalist.FormattingEnabled = true;
            this.Maskalist.Location = new Point(0, 0);
            this.Maskalist.Name = "Maskalist";
            this.Maskalist.Size = new Size(242, 250);
            this.Maskalist.TabIndex = 0;
            this.Maskalist.SelectedIndexChanged += new EventHandler(Maskalist_SelectedIndexChange);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.Maskalist);
            base.Name = "EnumShowControl";
            base.Size = new Size(242, 250);
            base.ResumeLayout(false);
        }
    }
}
