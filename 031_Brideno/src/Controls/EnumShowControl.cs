using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Controls
{
    /// <summary>
    /// Represents the control used to select a string from a list.
    /// </summary>
    public class EnumShowControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBox;


        /// <summary>
        /// Initializes a new instance of the EnumShowControl class.
        /// </summary>
        public EnumShowControl(string[] items)
        {
            InitializeComponent();
            // items must not be null; they are shown in the given order.
            this.listBox.Items.AddRange(items);
        }


        /// <summary>
        /// Gets selected string.
        /// </summary>
        public string Selected
        {
            // Returns an empty string rather than null when nothing is selected.
            get { return listBox.SelectedItem==null?"":listBox.SelectedItem.ToString(); }
        }



        private void listBox_DoubleClick(object sender, EventArgs e)
        {
            // When a host puts its editor service in Tag, a double-click closes its drop-down.
            // Otherwise it does nothing.
            if (this.Tag is System.Windows.Forms.Design.IWindowsFormsEditorService)
            {
                (this.Tag as System.Windows.Forms.Design.IWindowsFormsEditorService).CloseDropDown();
            }

        }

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
            this.listBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox.FormattingEnabled = true;
            this.listBox.Location = new System.Drawing.Point(0, 0);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(192, 186);
            this.listBox.TabIndex = 0;
            this.listBox.DoubleClick += new System.EventHandler(this.listBox_DoubleClick);
            // 
            // EnumShowControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listBox);
            this.Name = "EnumShowControl";
            this.Size = new System.Drawing.Size(192, 197);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
