/*
 * Draws drilling results into a bitmap held by a picture box inside a scrolling control. DrawDril
 * keeps the last results, sizes the bitmap to the drill length and draws four things: a vertical
 * needle down to the current position, a millimetre ruler, a depth scale, and one box per result.
 * Resize throws away the bitmap and redraws from the stored results. MoveCursorToBur lets a redraw
 * scroll the view to the needle tip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Brideno.Plugins
{
  public class DrilresultControl : UserControl
  {
    /// <summary>
    /// When true, DrawDril may change the vertical scroll so the needle tip stays in view.
    /// </summary>
    private bool moveCursorToBur = false;
    private DrilResults drilResults;
    /// <summary>
    /// Half the width of the vertical needle and the depth of its tip, in pixels; the hatch spacing
    /// is twice this.
    /// </summary>
    private int NeedleSharp = 10;
    /// <summary>
    /// X coordinate of the vertical needle's axis; the horizontal size scale starts to its right.
    /// </summary>
    private int NeedleLeft = 100;

    public bool MoveCursorToBur { get => moveCursorToBur; set => moveCursorToBur = value; }

    public DrilresultControl()
    {
      InitializeComponent();
    }

    public void SavePicture()
    { 
      var d = new SaveFileDialog();
      d.Filter = "Image files (*.jpg) |*.jpg";
      if(d.ShowDialog() == DialogResult.OK)
      {
        this.pictureBox1.Image.Save(d.FileName);
      }
    }

    public void DrawDril(DrilResults res)
    {
      if (this.IsDisposed)
        return;
      // Stored before the size check so Resize can redraw once the control has a real size.
      drilResults = res;
      if (this.Width == 0 || this.Height == 0)
        return;
      var pictBox = pictureBox1;
      int width = this.Width - 30;
      int height = res.MToPix(res.DrilSize);
      pictBox.Width = width;
      pictBox.Height = height;

      if (pictBox.Image == null || pictBox.Width != width || pictBox.Image.Height != height)
      {
        var oldImage = pictBox.Image;
        // The new bitmap is assigned before the old one is disposed, so the picture box never
        // holds a disposed image.
        pictBox.Image = new Bitmap(width, height);
        oldImage?.Dispose();
      }

      var g = Graphics.FromImage(pictBox.Image);
      g.SmoothingMode = SmoothingMode.AntiAlias;

      g.Clear(Color.White);

      int top = 70;
      int position = top + res.MToPix(res.Position);
      int scrollTo = -1;
      // With Height 300 and a tip at 1000 below the view, scrollTo is 1000-300+100=800, which puts
      // the tip two thirds down the view; the next case puts it one third down.
      if (position > this.VerticalScroll.Value + this.Height)
        scrollTo = position - this.Height + this.Height / 3;
      if (position < this.VerticalScroll.Value)
        scrollTo = position - this.Height + this.Height * 2 / 3;
      if (MoveCursorToBur && scrollTo >= 0 && scrollTo >= this.VerticalScroll.Minimum && scrollTo <= this.VerticalScroll.Maximum)
        this.VerticalScroll.Value = scrollTo;

      // Horizontal pixels per millimetre, for example (500-100)/2 = 200 when width is 500 and
      // DrilSize is 2.
      decimal scale = (decimal)(width - NeedleLeft) / res.DrilSize;
      int xpos = NeedleLeft + NeedleSharp / 2 + 5;

      Font f = new Font("Arial", 12);
      Pen p = Pens.Black;

      g.DrawLine(p, NeedleLeft, position, NeedleLeft - NeedleSharp, position - NeedleSharp);
      g.DrawLine(p, NeedleLeft, position, NeedleLeft + NeedleSharp, position - NeedleSharp);
      g.DrawRectangle(p, NeedleLeft - NeedleSharp, 0, NeedleSharp * 2, position - NeedleSharp);
      for (int ypos = position - NeedleSharp * 2; ypos > 0; ypos -= NeedleSharp * 2)
        g.DrawLine(p, NeedleLeft - NeedleSharp, ypos, NeedleLeft + NeedleSharp, ypos - NeedleSharp);

      for (decimal i = 0; i < res.DrilSize; i += 0.5m)
      {
        // The ruler is drawn at the scroll offset at draw time, so it sits at the top of the
        // visible area.
        int ypix = this.VerticalScroll.Value;
        int xpix = xpos + (int)(scale * i);
        g.DrawLine(Pens.Black, xpix, ypix, xpix, ypix + 10);
        g.DrawString(i.ToString() + "mm", f, Brushes.Black, xpix - 5, ypix + 10);
      }

      for (decimal depth = 0; depth < res.DrilSize; depth += 0.05m)
      {
        int ypix = top + res.MToPix(depth);
        int len = 10;
        Pen linePen = Pens.Black;
        // Decimal steps of 0.05 add without rounding drift, so every second step is an exact
        // multiple of 0.1 and gets a label and a thicker, longer tick.
        if (depth % 0.1m == 0)
        {
          g.DrawString((res.StartDepth + depth).ToString("0.00") + "mm", f, Brushes.Black, 2, ypix + 2);
          len = 30;
          linePen = new Pen(Color.Black, 3);
        }
        g.DrawLine(linePen, 0, ypix, len, ypix);
      }

      foreach (var item in res.Results)
      {
        int yp = top + res.MToPix(item.Depth) - NeedleSharp / 2;
        DrawNeedle(g, yp, xpos, scale, item.DrilSize, true);
        g.DrawString(item.ToString(), f, Brushes.Black, NeedleLeft + 10, yp - NeedleSharp * 2);
      }

      if (res.NowDriling)
      {
        // Unlike finished results, the y value is moved up by the whole NeedleSharp, not half of
        // it.
        int yp = top + res.MToPix(res.NowDrilingDepth) - NeedleSharp;
        DrawNeedle(g, yp, xpos, scale, res.NowDrilingSize, true);
        DrawNeedle(g, yp, xpos, scale, res.NowDrilingPos, false);
      }

      pictBox.Invalidate();
      pictBox.Refresh();
    }

    /// <summary>
    /// Box mode draws a rectangle of length size times scale and height 2*NeedleSharp. Otherwise it
    /// draws an arrow tip at that length, with diagonal hatches every 2*NeedleSharp back toward x1.
    /// </summary>
    void DrawNeedle(Graphics g, int y1, int x1, decimal lineLength, decimal size, bool box)
    {
      int len = (int)(size * lineLength);
      Pen p = Pens.Black;

      if (box)
      {
        g.DrawRectangle(p, x1, y1, len, NeedleSharp * 2);
        return;
      }

      g.DrawLine(p, x1 + len, y1, x1 + len + NeedleSharp, y1 + NeedleSharp);
      g.DrawLine(p, x1 + len, y1 + NeedleSharp * 2, x1 + len + NeedleSharp, y1 + NeedleSharp);
      for (int x = x1 + len - NeedleSharp * 2; x >= x1; x -= NeedleSharp * 2)
        g.DrawLine(p, x, y1, x + NeedleSharp, y1 + NeedleSharp * 2);
    }

    private void DrilresultControl_Resize(object sender, EventArgs e)
    {
      // The image is cleared before the redraw so DrawDril allocates a bitmap at the new size.
      var oldImage = pictureBox1.Image;
      pictureBox1.Image = null;
      oldImage?.Dispose();
      if (drilResults != null)
        DrawDril(drilResults);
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
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBox1
      // 
      this.pictureBox1.Location = new System.Drawing.Point(3, 3);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(100, 50);
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      // 
      // DrilresultControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.Controls.Add(this.pictureBox1);
      this.Name = "DrilresultControl";
      this.Size = new System.Drawing.Size(150, 252);
      this.Resize += new System.EventHandler(this.DrilresultControl_Resize);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);

    }

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.PictureBox pictureBox1;
    #endregion
  }
}
