/*
 * Lists class names supplied through SetList and returns the selected one. A double-click closes
 * the editor drop-down when an editor service sits in Tag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Controls
{
    /// <summary>
    /// Represents the control used to select a class name from a list.
    /// </summary>
    public class InterhitClassListControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBox1;

        /// <summary>
        /// Initializes a new instance of the InterhitClassListControl class.
        /// </summary>
        public InterhitClassListControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Gets selected string.
        /// </summary>
        public string SelectedClass
        {
            // Text of the item currently selected in the list.
            get { return listBox1.Text; }
        }


        public void SetList(string[] list)
        { 
                    
            // Appends to the current items without clearing them, so calling SetList twice shows
            // both lists, duplicates included.
            this.listBox1.Items.AddRange(list);
        
        }

        


        private void listBox_DoubleClick(object sender, EventArgs e)
        {
            // Only a host that put an IWindowsFormsEditorService into Tag gets its drop-down
            // closed; otherwise the double-click does nothing.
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
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(241, 108);
            this.listBox1.TabIndex = 0;
            this.listBox1.DoubleClick += new System.EventHandler(this.listBox_DoubleClick);
            // 
            // InterhitClassListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listBox1);
            this.Name = "InterhitClassListControl";
            this.Size = new System.Drawing.Size(241, 108);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
