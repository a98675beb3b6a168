/*
 * Builds the control's single label and its sizing, taking names, text and tag from resource
 * strings.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    partial class IndicatorInerfaceControl
    {
        private IContainer components;

        private Label label1;

        private void InitializeComponent()
        {
            label1 = new Label();
            SuspendLayout();
            label1.AutoSize = true;
            label1.Location = new Point(6, 15);
            label1.Margin = new Padding(6, 15, 3, 0);
            label1.Name = _My.Resources.Resources.LocationY_Wnd;
            label1.Size = new Size(59, 13);
            label1.TabIndex = 5;
            label1.Text = _My.Resources.Resources.Label1_Text;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label1);
            Name = _My.Resources.Resources.LocationX_W;
            Size = new Size(149, 62);
            Tag = _My.Resources.Resources.LocationY;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
