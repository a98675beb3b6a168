/*
 * Small Windows Forms control with a caption label and a value label whose background colour shows
 * a status. SetData sets the value to "-" in both cases and paints it in the active caption colour
 * when ok is true, orange otherwise; before the first call it shows "---".
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
  public class K1TokControl : UserControl
  {
    public K1TokControl()
    {
      InitializeComponent();
    }

    public void SetData(int tokMA, bool ok)
    {
      if (ok)
      {
        this.k1IntervalTok.BackColor = System.Drawing.SystemColors.ActiveCaption;
        this.k1IntervalTok.Text = "-";
      }
      else
      {
        this.k1IntervalTok.BackColor = System.Drawing.Color.Orange;
        this.k1IntervalTok.Text = "-";
      }
    }

    private void InitializeComponent()
    {
      this.k1IntervalHeader = new System.Windows.Forms.Label();
      this.k1IntervalTok = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // k1IntervalHeader
      // 
      this.k1IntervalHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
      this.k1IntervalHeader.Location = new System.Drawing.Point(-1, 1);
      this.k1IntervalHeader.Name = "k1IntervalHeader";
      this.k1IntervalHeader.Size = new System.Drawing.Size(90, 27);
      this.k1IntervalHeader.TabIndex = 30;
      this.k1IntervalHeader.Text = "уточнение\r\nинтервала";
      // 
      // k1IntervalTok
      // 
      this.k1IntervalTok.BackColor = System.Drawing.SystemColors.ActiveCaption;
      this.k1IntervalTok.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
      this.k1IntervalTok.Location = new System.Drawing.Point(51, 0);
      this.k1IntervalTok.Name = "k1IntervalTok";
      this.k1IntervalTok.Size = new System.Drawing.Size(56, 25);
      this.k1IntervalTok.TabIndex = 31;
      this.k1IntervalTok.Text = "---";
      this.k1IntervalTok.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // K1TokControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.k1IntervalTok);
      this.Controls.Add(this.k1IntervalHeader);
      this.Name = "K1TokControl";
      this.Size = new System.Drawing.Size(108, 26);
      this.ResumeLayout(false);

    }

    #region Элементы дизайнера

    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Label k1IntervalHeader;
    private System.Windows.Forms.Label k1IntervalTok;

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

  }
}
