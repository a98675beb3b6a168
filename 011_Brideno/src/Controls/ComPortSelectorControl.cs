/*
 * A WinForms user control that declares a list box and a components container. Both constructors
 * do the same work by calling InitializeComponent, and SelectedPort reports null whatever the list
 * box holds.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Controls
{
    public class ComPortSelectorControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox listBox;

        public ComPortSelectorControl(bool bt)
        {
            InitializeComponent();
        }

        public ComPortSelectorControl()
        {
            InitializeComponent();
        }

        public string SelectedPort => null;

        private void button_Click(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
        }

        private void InitializeComponent()
        {
        }
    }
}
