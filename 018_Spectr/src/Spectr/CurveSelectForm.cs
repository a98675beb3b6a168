/*
 * Popup form that lists a graph control's curves as colored check boxes, followed by three
 * switches for the legend, sum statistics and resolution statistics. The three switches write to
 * the graph on each mouse release. Curve visibility and colors are gathered and written back only
 * when the form loses activation, after which it redraws the graph and closes itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

namespace Spectr
{
    namespace Graphs
    {
        public class CurveSelectForm : Form
        {
            struct CurveData
            {
                public String Name;
                public Boolean Visible;
                public Color Color;

                public CurveData( String text, Boolean isVisible, Color color )
                {
                    Name = text;
                    Visible = isVisible;
                    Color = color;
                }
            }

            /// <summary>
            /// Graph whose curve list, legend and statistics the check boxes mirror and update.
            /// </summary>
            GraphControl curGraphControl;

            /// <summary>
            /// Set while the color dialog is open, so the deactivation that dialog causes neither
            /// applies the settings nor closes this form.
            /// </summary>
            bool lf_lock = false;

            private System.Windows.Forms.Panel panel1;

            /// <summary>
            /// Curve boxes take the curve's label text, color and visibility, and all share one
            /// handler.
            /// </summary>
            CheckBox GetCheckBox( CurveItem c, int x, int y )
            {
                return GetCheckBox( c.Label.Text, c.Color, c.IsVisible, Cb_MouseClick, x, y );
            }

            /// <summary>
            /// Handlers hook MouseUp, so they receive the mouse button, which Cb_MouseClick uses to
            /// tell a right click from a left one.
            /// </summary>
            CheckBox GetCheckBox( string text, Color color, bool isVisible, MouseEventHandler cb_MouseClick, int x, int y )
            {
                CheckBox cb = new CheckBox();
                cb.AutoSize = true;
                cb.TextAlign = ContentAlignment.MiddleCenter;
                cb.Left = x;
                cb.Top = y;
                cb.Text = text;
                cb.Checked = isVisible;
                cb.ForeColor = color;
                cb.MouseUp += new MouseEventHandler( cb_MouseClick );
                return cb;
            }

            private System.ComponentModel.IContainer components = null;

            public CurveSelectForm( GraphControl gc )
            {
                InitializeComponent();

                curGraphControl = gc;
                int cnt = gc.CurveList.Count;

                // Curve boxes must be added first and in CurveList order. The deactivate handler
                // maps panel control i to curve i and treats the last three controls as the fixed
                // switches.
                panel1.Controls.Clear();

                int x = 10, y = 10;
                int hh = 10;
                for (int i = 0; i < cnt; i++)
                {
                    CurveItem c = gc.CurveList[i]; 
                    CheckBox cb = GetCheckBox( c, x, y );

                    panel1.Controls.Add( cb );
                    hh = cb.Height;

                    y += hh + 2;
                }

                // The extra gap separates the switches from the curves. With a box height of 17,
                // two curves sit at y 10 and 29, the legend lands at 67, then 86 and 105. With no
                // curves hh stays 10, so the legend lands at 22.
                y += hh + 2;
                CheckBox cbl = GetCheckBox( "Легенда", Color.Black, gc.Legend.IsVisible, legend_Click, x, y );
                panel1.Controls.Add( cbl );

                y += cbl.Height + 2;
                cbl = GetCheckBox( "Интеграл", Color.Black, gc.Statistics.ShowSum, stat_Click, x, y );
                panel1.Controls.Add( cbl );

                y += cbl.Height + 2;
                cbl = GetCheckBox( "Разрешение", Color.Black, gc.Statistics.ShowRes, res_Click, x, y );
                panel1.Controls.Add( cbl );
            }

            private void res_Click( object sender, MouseEventArgs e )
            {
                curGraphControl.Statistics.ShowRes = ( sender as CheckBox ).Checked;
                // The statistics panel stays visible while either the sum or the resolution
                // display is on.
                curGraphControl.Statistics.IsVisible = curGraphControl.Statistics.ShowSum | curGraphControl.Statistics.ShowRes;
            }

            private void legend_Click( object sender, MouseEventArgs e )
            {
                curGraphControl.Legend.IsVisible = ( sender as CheckBox ).Checked;
            }

            private void stat_Click( object sender, MouseEventArgs e )
            {
                curGraphControl.Statistics.ShowSum = ( sender as CheckBox ).Checked;
                curGraphControl.Statistics.IsVisible = curGraphControl.Statistics.ShowSum | curGraphControl.Statistics.ShowRes;
            }

            private void Cb_MouseClick( object sender, MouseEventArgs e )
            {
                lf_lock = true;
                // A right click opens a color picker seeded with the box color. The chosen color
                // reaches the curve only when the form is deactivated.
                if (e.Button == MouseButtons.Right)
                {
                    CheckBox cb = sender as CheckBox;

                    ColorDialog colorDlg = new ColorDialog();
                    colorDlg.Color = cb.ForeColor;
                    if (colorDlg.ShowDialog() == DialogResult.OK)
                        cb.ForeColor = colorDlg.Color;
                }
                lf_lock = false;
            }


            protected override void OnDeactivate( EventArgs e )
            {
                base.OnDeactivate( e );
                CurveSelectForm_LostFocus( this, e );
            }

            private void CurveSelectForm_LostFocus( object sender, EventArgs e )
            {
                if (lf_lock) return;

                // Excludes the legend, integral and resolution boxes appended after the curves.
                int cnt = panel1.Controls.Count - 3;
                for (int i = 0; i < cnt; i++)
                {
                    CheckBox cb = panel1.Controls[i] as CheckBox;

                    // Hides or shows a curve and its legend entry together.
                    curGraphControl.CurveList[i].IsVisible =
                        curGraphControl.CurveList[i].Label.IsVisible = cb.Checked;
                    curGraphControl.CurveList[i].Color = cb.ForeColor;
                }
                // Rescales the axes to the updated curves before requesting a repaint.
                curGraphControl.AxisChange();
                curGraphControl.Invalidate();
                Close();
            }

            protected override void Dispose( bool disposing )
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose( disposing );
            }


            /// <summary>
            /// Borderless, manually positioned form that grows and shrinks to fit the auto-sized
            /// panel holding the boxes.
            /// </summary>
            private void InitializeComponent()
            {
                this.panel1 = new System.Windows.Forms.Panel();
                this.SuspendLayout();
                // 
                // panel1
                // 
                this.panel1.AutoSize = true;
                this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
                this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.panel1.Location = new System.Drawing.Point(0, 0);
                this.panel1.Margin = new System.Windows.Forms.Padding(0);
                this.panel1.Name = "panel1";
                this.panel1.Size = new System.Drawing.Size(2, 2);
                this.panel1.TabIndex = 2;
                // 
                // CurveSelectForm
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.AutoScroll = true;
                this.AutoSize = true;
                this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
                this.ClientSize = new System.Drawing.Size( 223, 257 );
                this.Controls.Add( this.panel1 );
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.Name = "CurveSelectForm";
                this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                this.Text = "CurveSelectForm";
                this.ResumeLayout( false );
                this.PerformLayout();

            }

        }
    }
}
