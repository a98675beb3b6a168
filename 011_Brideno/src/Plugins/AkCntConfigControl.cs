/*
 * A WinForms user control that shows one AkCntConfig in a PropertyGrid filling the whole control.
 * The grid groups the config's properties by category. Each edit made in the grid raises
 * PropertyValueChanged, which is routed to a local handler.
 */
using Brideno.Registration;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class AkCntConfigControl : UserControl
    {
        private AkCntConfig cfg;
        private IContainer components;
        private PropertyGrid pageCfg;

        [System.Diagnostics.DebuggerNonUserCode]
        public AkCntConfigControl()
        {
        }

        /// <summary>
        /// This constructor builds the layout in code and does not call InitializeComponent.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public AkCntConfigControl(AkCntConfig cfg)
        {
            this.pageCfg = new System.Windows.Forms.PropertyGrid();
            // Layout is suspended until ResumeLayout(false), so docking and sizes are applied
            // together. Passing false means no immediate layout pass is forced.
            base.SuspendLayout();
            DoubleBuffered(this.pageCfg, 1.0);
            this.pageCfg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageCfg.Location = new System.Drawing.Point(0, 0);
            this.pageCfg.Size = new System.Drawing.Size(268, 240);
            this.pageCfg.TabIndex = 0;
            // Font-based autoscaling from 6×13 base units rescales the 268×240 size when the
            // system font differs.
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this.pageCfg);
            base.Name = "AkCntConfigControl";
            base.Size = new System.Drawing.Size(268, 240);
            // Categorized sorting is what makes the GlobalizedCategory groups appear as headings.
            this.pageCfg.PropertySort = PropertySort.Categorized;
            this.pageCfg.PropertyValueChanged += new PropertyValueChangedEventHandler(this.pageCfg_PropertyValueChanged);
            base.ResumeLayout(false);
            // The grid edits the same instance the caller passed in, so changes land on that
            // object rather than on a copy.
            this.cfg = cfg;
            this.pageCfg.SelectedObject = cfg;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private void DoubleBuffered(PropertyGrid a, double b)
        {
        }

        private void pageCfg_PropertyValueChanged(object obj, PropertyValueChangedEventArgs e)
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // disposing is true only on an explicit Dispose call. The base class is disposed in
            // either case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
        }
    }
}
