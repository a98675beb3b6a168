/*
 * Lists the masks from QualityMaskUtils.LoadList in an owner-drawn list box, painting each entry
 * as its mask image. The selection-change handler copies the highlighted mask into Selected, which
 * is null until then.
 */
using Brideno.Registration;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Controls
{
    public class QualityMaskSelectorControl : UserControl
    {
        private IContainer components = null;
        private ListBox Maskalist;

        public QualityMask Selected
        {
            get;
            set;
        }

        public QualityMaskSelectorControl()
        {
            InitializeComponent();
            QualityMask[] array = QualityMaskUtils.LoadList();
            foreach (QualityMask item in array)
            {
                Maskalist.Items.Add(item);
            }
        }

        private void Maskalist_SelectedIndexChange(object sender, EventArgs e)
        {
            // When the selection is cleared, SelectedItem is null and so is Selected.
            Selected = (QualityMask)Maskalist.SelectedItem;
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
            this.Maskalist = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // Maskalist
            // 
            this.Maskalist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Maskalist.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Maskalist.FormattingEnabled = true;
            this.Maskalist.IntegralHeight = false;
            this.Maskalist.Location = new System.Drawing.Point(0, 0);
            this.Maskalist.Name = "Maskalist";
            this.Maskalist.Size = new System.Drawing.Size(242, 250);
            this.Maskalist.TabIndex = 0;
            this.Maskalist.SelectedIndexChanged += new System.EventHandler(this.Maskalist_SelectedIndexChange);
            this.Maskalist.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.Maskalist_DrawItem);
            // 
            // QualityMaskSelectorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Maskalist);
            this.Name = "QualityMaskSelectorControl";
            this.Size = new System.Drawing.Size(242, 250);
            this.ResumeLayout(false);

        }

        private void Maskalist_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Owner-draw can pass an index of -1, for example on an empty list, so both bounds are
            // checked before indexing Items.
            if (e.Index >= 0)
            {
                if (e.Index < Maskalist.Items.Count)
                {
                    QualityMask qm = (QualityMask)Maskalist.Items[e.Index];
                    // The image is scaled to the item's rectangle.
                    e.Graphics.DrawImage(qm.GetMaskImage(), e.Bounds);
                }
            }
        }
    }
}
