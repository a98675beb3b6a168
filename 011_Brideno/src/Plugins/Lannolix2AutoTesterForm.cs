/*
 * Shows a window filled by a single property grid, which InitializeComponent builds and sizes at
 * 384 by 462, and holds a Planshet that callers set through the property. When the window closes,
 * the close handler resets the dialog result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class Lannolix2AutoTesterForm : Form
    {
        private Planshet planshet;
        public Planshet Planshet { get { return planshet; } set { planshet = value; } }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PropertyGrid gridItems;

        /// <summary>
        /// Initialize the form
        /// </summary>

        public Lannolix2AutoTesterForm()
        {
            InitializeComponent();
        }

        public void SetData(RegData rd)
        {
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            Clear();
        }

        private void Clear()
        {
        }

        private void Lannolix2AutoTesterForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Because this runs while the form is closing, the dialog result reported afterwards
            // is None, whichever result had been set before.
            this.DialogResult = DialogResult.None;
        }

        private void gridItems_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The components field stays null unless it is assigned, so it is disposed only when
            // it was set.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gridItems = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // gridItems
            // 
            this.gridItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridItems.HelpVisible = false;
            this.gridItems.Location = new System.Drawing.Point(0, 0);
            this.gridItems.Name = "gridItems";
            this.gridItems.Size = new System.Drawing.Size(384, 462);
            this.gridItems.TabIndex = 0;
            this.gridItems.ToolbarVisible = false;
            this.gridItems.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.gridItems_PropertyValueChanged);
            // 
            // Lannolix2AutoTesterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 462);
            this.Controls.Add(this.gridItems);
            this.Name = "Lannolix2AutoTesterForm";
            this.Text = "Тестер стенда Lannolix 2";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Lannolix2AutoTesterForm_FormClosing);
            this.ResumeLayout(false);
        }

    }
}
