/*
 * Draws a drilling path into a bitmap shown in a picture box that fills the control. DrawDril
 * stores the results, records the picture centre in Centerxo and CenterYo, and calls
 * DrawTheBorders for axes, depth ticks and grid labels. It then draws the path, markers and a
 * depth caption, and swaps the bitmap into the picture box. The picture box's Resize event runs
 * ViewHandler, which redraws with the last stored results, so the plot follows the control's size.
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
			private bool FirstDraw;
			private DrilResults _results;
			private int Centerxo;
			/// <summary>
			/// Half the picture height, set by DrawDril before DrawTheBorders runs, which uses it
			/// as the horizontal origin of its ticks and as the spacing of its grid labels.
			/// </summary>
			private int CenterYo;
			private IContainer components;
			private PictureBox _picplot;
			
	
			/// <summary>
			/// Reading always returns true; any assigned value is ignored.
			/// </summary>
			public bool MoveCursorToBur
			{
				get
				{
					return true;
				}
				set
				{
				}
			}
	
			public DrilresultControl()
			{
				this.InitializeComponent();
				this.Dock = DockStyle.Fill;
			}
	
			/// <summary>
			/// Smoothing is switched off so grid lines stay crisp, and restored from PageSettings
			/// at the end. Black axes cross at (halfwidth, halfheight), and 20 pairs of depth ticks
			/// spread left and right from x = CenterYo.
			/// </summary>
			private void DrawTheBorders(Graphics grf, int halfwidth, int halfheight, decimal scale_x, decimal scale_y, bool toggle)
			{
				grf.SmoothingMode = SmoothingMode.None;
	
				Pen selectedPen = new Pen(SystemColors.ActiveCaption, 1f);
				Pen criticalPen = new Pen(SystemColors.ActiveCaption, 4f);
	
				grf.DrawLine(Pens.Black, 0, halfheight, 2 * halfwidth, halfheight);
				grf.DrawLine(Pens.Black, halfwidth, 0, halfwidth, 2 * halfheight);
	
				// Rounds to the nearest multiple of 20 with decimal's default to-even rounding:
				// 137 gives 6.85 → 7 → 140, 150 gives 7.5 → 8 → 160, and 130 gives 6.5 → 6 → 120.
				int roundedDepth = (int)(Math.Round(this._results.Depth / 20m, 0) * 20m);
				int tickCount = 0;
				int tickStep = halfheight / 10;
				for (int i = 0; i < 20; i++)
				{
					// Even ticks use the 4-pixel pen and odd ones the 1-pixel pen; the left tick
					// runs up to the top edge, the right one down to the bottom.
					grf.DrawLine(tickCount % 2 == 0 ? criticalPen : selectedPen, (int)this.CenterYo - i * tickStep, halfheight, (int)this.CenterYo - i * tickStep, 0);
					grf.DrawLine(tickCount % 2 == 0 ? criticalPen : selectedPen, (int)this.CenterYo + i * tickStep, halfheight, (int)this.CenterYo + i * tickStep, 2 * halfheight);
	
					decimal scaleLabel = (decimal)i * 2m;
					// With roundedDepth 140: i 0 and 10 give 140, i 3 gives 80, i 12 gives 140 +
					// 240 − 200 = 180; the starting value i·2 is always replaced.
					if (i == 0 || i == 10)
					{
						scaleLabel = (decimal)roundedDepth;
					}
					else
					{
						if (i < 10)
						{
							scaleLabel = (decimal)(roundedDepth - i * 20);
						}
						else
						{
							if (i > 10)
							{
								scaleLabel = (decimal)(roundedDepth + i * 20 - 200);
							}
						}
					}
	
					grf.DrawString(scaleLabel + " mm", new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF((float)(this.CenterYo - i * tickStep), (float)(halfheight + 5)));
					grf.DrawString(scaleLabel + " mm", new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF((float)(this.CenterYo + i * tickStep + 5), (float)(halfheight + 5)));
	
					tickCount++;
				}
				
				// The loop always runs 20 times, so tickCount is 20 here and all six horizontal lines
				// use the thick pen.
				grf.DrawLine(tickCount % 2 == 0 ? criticalPen : selectedPen, halfwidth, halfheight - this.CenterYo, 2 * halfwidth, halfheight - this.CenterYo);
				grf.DrawLine(tickCount % 2 == 0 ? criticalPen : selectedPen, halfwidth, halfheight, 2 * halfwidth, halfheight);
				grf.DrawLine(tickCount % 2 == 0 ? criticalPen : selectedPen, halfwidth, halfheight + this.CenterYo, 2 * halfwidth, halfheight + this.CenterYo);
	
				grf.DrawLine(tickCount % 2 == 0 ? criticalPen : selectedPen, halfwidth, halfheight - this.CenterYo, 0, halfheight - this.CenterYo);
				grf.DrawLine(tickCount % 2 == 0 ? criticalPen : selectedPen, halfwidth, halfheight, 0, halfheight);
				grf.DrawLine(tickCount % 2 == 0 ? criticalPen : selectedPen, halfwidth, halfheight + this.CenterYo, 0, halfheight + this.CenterYo);
				
				grf.DrawString("0", new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF(halfwidth, halfheight + halfheight - 10));
				grf.DrawString("1", new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF(halfwidth + this.CenterYo + 5, halfheight + halfheight - 10));
				grf.DrawString("2", new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF(halfwidth + 2 * this.CenterYo + 5, halfheight + halfheight - 10));
				grf.DrawString("3", new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF(halfwidth + 2 * this.CenterYo + 5 + this.CenterYo, halfheight + halfheight - 10));
	
				grf.DrawString("0", new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF(halfwidth, 5f));
				grf.DrawString("1", new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF(halfwidth + this.CenterYo + 5, 5f));
				grf.DrawString("2", new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF(halfwidth + 2 * this.CenterYo + 5, 5f));
				grf.DrawString("3", new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF(halfwidth + 2 * this.CenterYo + 5 + this.CenterYo, 5f));
	
				// Rows 0–8 are labelled upward every CenterYo pixels in four columns; since
				// CenterYo is half the height, rows from 2 up fall above the top edge.
				for (int j = 0; j < 9; j++)
				{
					grf.DrawString(j.ToString(), new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF((halfwidth - this.CenterYo - 15), (halfheight - j * this.CenterYo - 15)));
					grf.DrawString(j.ToString(), new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF((halfwidth + this.CenterYo + 15), (halfheight - j * this.CenterYo - 15)));
					grf.DrawString(j.ToString(), new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF((halfwidth + 2 * this.CenterYo + 15), (halfheight - j * this.CenterYo - 15)));
					grf.DrawString(j.ToString(), new Font("Verdana", 10f), new SolidBrush(Color.Black), new PointF((halfwidth + 3 * this.CenterYo + 15), (halfheight - j * this.CenterYo - 15)));
				}

				grf.SmoothingMode = PageSettings.Graph.SmoothingMethod;
	
				selectedPen.Dispose();
				selectedPen = null;
				criticalPen.Dispose();
				criticalPen = null;
			}
	
			public void SavePicture()
			{
			}
	
			/// <summary>
			/// Redraws the whole plot from res. A null res leaves the picture and stored results
			/// unchanged. res is stored before the size check, so a later Resize can redraw once
			/// the picture box has a real size.
			/// </summary>
			public void DrawDril(DrilResults res)
			{
				if (res == null)
				{
					return;
				}
				this._results = res;
	
				if (this._picplot.Width <= 0 || this._picplot.Height <= 0)
				{
					return;
				}
				Bitmap bitmap = new Bitmap(this._picplot.Width, this._picplot.Height);
				Graphics graphics = Graphics.FromImage(bitmap);
	
				graphics.SmoothingMode = PageSettings.Graph.SmoothingMethod;
	
				int width = this._picplot.Width;
				int height = this._picplot.Height;
				// radius is four pixels less than half of the smaller side; scale_x and scale_y come
				// from it but DrawTheBorders does not read them.
				int minSide = (width < height) ? width : height;
				int halfMinSide = minSide / 2;
				int centerX = width / 2;
				int centerY = height / 2;
				this.Centerxo = centerX;
				this.CenterYo = centerY;
				int radius = halfMinSide - 4;
				int marginX = centerX - radius;
				int marginY = centerY - radius;
				decimal scale_x = (decimal)marginX / 5m;
				decimal scale_y = (decimal)marginY / 5m;
				this.DrawTheBorders(graphics, centerX, centerY, scale_x, scale_y, false);
				// _results was just set from a non-null res, so this branch always runs.
				if (this._results != null)
				{
					graphics.SmoothingMode = PageSettings.Graph.SmoothingMethod;
		
					// d and d2 scale data units so that the configured Z and X spans fill the full
					// height and width.
					decimal d = (decimal)(2 * centerY / PageSettings.Graph.ZAxel);
					decimal d2 = (decimal)(2 * centerX / PageSettings.Graph.XAxel);
					Pen pen = new Pen(PageSettings.Graph.PlotColor, 1.5f);
					int markerSize = PageSettings.Graph.Rulersetting.Width;

					// Draws one segment per consecutive pair, so the last point gets no marker
					// here. ActuallYZ is subtracted from centerX, so positive values plot left.
					// ActuallXZ is added to centerY, so positive values plot below centre. The
					// casts truncate toward zero, so 12.7 becomes 12.
					for (int i = 0; i < this._results.Results.Count - 1; i++)
					{
						var drilResult = this._results.Results[i];
						int x = centerX - (int)(d2 * drilResult.ActuallYZ);
						int y = centerY + (int)(d * drilResult.ActuallXZ);
						int x2 = centerX - (int)(d2 * this._results.Results[i + 1].ActuallYZ);
						int y2 = centerY + (int)(d * this._results.Results[i + 1].ActuallXZ);
						graphics.DrawLine(pen, x, y, x2, y2);
						if (this._results.Results[i].DrilSize != null)
						{
							// Half the ruler width, by integer division, picks the marker: width 1
							// draws none, 2–5 an outlined red circle, 6 or more a filled one, each
							// centred on the point.
							if (markerSize / 2 >= 1)
							{
								Pen pen2 = new Pen(Color.Red);
								if (markerSize / 2 >= 3)
								{
									SolidBrush brush = new SolidBrush(Color.Red);
									graphics.FillEllipse(brush, x - markerSize / 2, y - markerSize / 2, markerSize, markerSize);
								}
								else
								{
									graphics.DrawEllipse(pen2, x - markerSize / 2, y - markerSize / 2, markerSize, markerSize);
								}
								pen2.Dispose();
								pen2 = null;
							}
						}
					}
					if (this._results.Results.Count > 1)
					{
						var drilResult2 = this._results.Results[this._results.Results.Count - 1];
						int x3 = centerX - (int)(d2 * drilResult2.ActuallYZ);
						int y3 = centerY + (int)(d * drilResult2.ActuallXZ);
						graphics.DrawLine(pen, x3 - 3, y3, x3 + 3, y3);
						graphics.DrawLine(pen, x3, y3 - 3, x3, y3 + 3);
						// This red dot is placed relative to the picture centre, not to a data
						// point, and depends only on the first result's DrilSize.
						if (this._results.Results[0].DrilSize != null)
						{
							Pen pen3 = new Pen(Color.Red);
							SolidBrush brush2 = new SolidBrush(Color.Red);
							graphics.FillEllipse(brush2, centerX - 3, centerY - markerSize, markerSize, markerSize);
							pen3.Dispose();
							pen3 = null;
						}
					}
					else if (this._results.Results.Count == 1)
					{
						var drilResult3 = this._results.Results[0];
						int x4 = centerX - (int)(d2 * drilResult3.ActuallYZ);
						int y4 = centerY + (int)(d * drilResult3.ActuallXZ);
						graphics.DrawString("X", new Font("Arial", 10f, FontStyle.Bold), new SolidBrush(Color.Red), new PointF((float)(x4 - 5), (float)(y4 - 5)));
					}
					if (this._results.Depth > 0m)
					{
						graphics.DrawString(string.Format(StringDecoder.Decode("kfíh2") + "={0} " + StringDecoder.Decode("ÌŒ"), Math.Round(this._results.Depth, 0)), new Font("Microsoft Sans Serif", 9f), new SolidBrush(PageSettings.Graph.PlotColor), new Point(5, 5));
					}
					graphics.Dispose();
					graphics = null;
		
				}
				// The old image is disposed only after the new one is assigned, so the picture box
				// never holds a disposed image.
				Image oldImage = this._picplot.Image;
				this._picplot.Image = bitmap;
				if (oldImage != null)
				{
					oldImage.Dispose();
				}
				this._picplot.Update();
			}
	
			/// <summary>
			/// Bound to the picture box's Resize event; before the first DrawDril, _results is null
			/// and the call returns at once.
			/// </summary>
			private void ViewHandler(object sender, EventArgs e)
			{
				this.DrawDril(this._results);
			}
	
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					Application.DoEvents();
				}
				base.Dispose(disposing);
			}
	
			/// <summary>
			/// Creates the full-size picture box that shows every plot and hooks its Resize event
			/// to ViewHandler.
			/// </summary>
			private void InitializeComponent()
			{
				new ComponentResourceManager(typeof(DrilresultControl));
				this._picplot = new PictureBox();
				((ISupportInitialize)this._picplot).BeginInit();
				base.SuspendLayout();
				this._picplot.Dock = DockStyle.Fill;
				this._picplot.Location = new System.Drawing.Point(0, 0);
				this._picplot.Name = "_picplot";
				this._picplot.Size = new System.Drawing.Size(877, 668);
				this._picplot.TabIndex = 1;
				this._picplot.TabStop = false;
				this._picplot.Resize += this.ViewHandler;
				base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
				base.AutoScaleMode = AutoScaleMode.Font;
				base.BackColor = Color.White;
				base.Controls.Add(this._picplot);
				base.Name = ResourceDecoder.Decode("VsGTlcA");
				base.Size = new System.Drawing.Size(877, 668);
				((ISupportInitialize)this._picplot).EndInit();
				base.ResumeLayout(false);
			}
		}
}
