/*
 * Draws a round gauge control: a scale of dots, tick labels, caption and unit text rendered into a
 * bitmap, plus a needle line whose angle follows Value. ReDrawBackGround builds the scale in red
 * on a black bitmap and stores it as BackgroundImage. DrawScale builds a similar scale in black
 * and paints it straight onto the control surface through CreateGraphics. OnPaint then draws the
 * field bitmap, the optional value text and the needle on top whenever the control is invalidated.
 * Each property setter except Value invalidates unconditionally, but the scale is rebuilt only
 * when ReDrawBackGround or RedrawHandler runs. PointOnArc and DegreesPerUnit, shared by both
 * paths, turn an angle or value into screen terms.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Brideno
{
	public class AnalogIndicator : PictureBox
	{
		/// <summary>
		/// Created blank in the constructor and replaced on each resize to a positive size; OnPaint
		/// draws it at the origin before the needle. The locals of the same name in DrawScale and
		/// ReDrawBackGround hide it.
		/// </summary>
		private Bitmap MyBitmap;
		private Graphics graph;
		/// <summary>
		/// Bound to the MyBitmap instance that exists when the constructor runs.
		/// </summary>
		private Graphics graphic_bitmap;
		/// <summary>
		/// Stays at the origin; the second scale label is placed relative to it.
		/// </summary>
		private PointF lab;
		/// <summary>
		/// Radius passed to PointOnArc, set to Width minus three len in the constructor and
		/// OnResize.
		/// </summary>
		int rad;
		private SolidBrush brush;
		/// <summary>
		/// A tenth of Height, floored, used as padding and label offset; Height 200 gives 20.
		/// </summary>
		int len;
		private LinearGradientBrush linGrBrush;
		private Font drawfontStart;
		private StringFormat RotateFormat;
		private	Font drawfont;
		private	Font drawfont1;
		private Font drawfont2;
		private	decimal	Value1;
		private decimal Max = 100;
		/// <summary>
		/// Angle is where the needle points at Max and AngleStart where it points at zero; their
		/// difference is the sweep that DegreesPerUnit spreads over Max.
		/// </summary>
		private	double Angle;
		private double AngleStart;
		private	decimal	Min;
		private	decimal	SmallStp;
		private	decimal	LergeStep;
		private	string	_caption;
		private	string	_unit;
		private bool IndValue;
		public float time;
		private PerfCounter prc2;
		/// <summary>
		/// Only a real change repaints. The value is not clamped to Minimum or Maximum, so the
		/// needle angle can run past either end of the sweep.
		/// </summary>
		public decimal Value
		{
			get { return this.Value1; }
			set { 
                if(value != Value1)
                {
				Value1 = value;
				Invalidate();
                }
			}
		}
		public decimal Maximum
		{
			get { return this.Max; }
            set { this.Max = value;
            Invalidate();
            }
		}
		public decimal Minimum
		{
            get { return this.Min; }
            set { this.Min = value;
            Invalidate();
            }
		}
		public int MaxAngle
		{
            // Floors the stored double, so 269.6 reads back as 269 and -0.5 as -1.
            get { return (int)Math.Floor(Convert.ToDouble(this.Angle)); }
            set { this.Angle = value;
            Invalidate();
            }
		}
		public int MinAngle
		{
            get { return (int)Math.Floor(Convert.ToDouble(this.AngleStart)); }
            set { this.AngleStart = value;
            Invalidate();
            }
		}
		public decimal SmallStep
		{
			get { return this.SmallStp; }
            set { this.SmallStp = value;
            Invalidate();
            }
		}
		public decimal LargeStep
		{
            get { return this.LergeStep; }
            set { this.LergeStep = value;
            Invalidate();
            }
		}
		public string Caption
		{
            get { return this._caption; }
            set { this._caption = value;
            Invalidate();
            }
		}
		public string Unit
		{
            get { return this._unit; }
            set { this._unit = value;
            Invalidate();
            }
		}
		public bool ShowValue
		{
            get { return this.IndValue; }
            set { this.IndValue = value;
            Invalidate();
            }
		}
		protected override void OnPaint (PaintEventArgs pe)
		{
			Graphics graph = pe.Graphics;
			graph.DrawImageUnscaled(MyBitmap,0,0);
			// The needle angle is AngleStart plus Value times the sweep per unit. Example:
			// AngleStart 0, Angle 270, Max 100 and Value 50 give 0 + 50 * 2.7 = 135 degrees.
			double angle = (this.AngleStart + 0 + Convert.ToDouble(this.Value1) * DegreesPerUnit(this.Max));
			PointF A=PointOnArc(rad,angle);
			if(this.IndValue)
			{
				SizeF size = graph.MeasureString(this.Value1.ToString()+this._unit , this.drawfont1);
				graph.DrawString(this.Value1.ToString()+this._unit , this.drawfont1 , Brushes.Black , len , len + rad + len/8 , RotateFormat);	
			}

            // The needle pivots from this point, which is also where the value text is anchored;
            // it is not the arc centre PointOnArc uses.
            PointF center = new PointF(len, len + rad + len / 8);
			graph.DrawLine(new Pen(Color.Indigo,1) , center, A);	
		}
		public AnalogIndicator()
		{
			prc2 = new PerfCounter();
			// Width and Height are read here before any caller can resize the control, so len and
			// rad start from the size the control has at construction; OnResize recomputes them.
			// rad is Width minus three len, not a value derived from Height.
			len = (int)Math.Floor(Convert.ToDouble(this.Height * 0.1));
			rad = this.Width - len*3;
			MyBitmap = new Bitmap(this.Width,this.Height);

			graph = CreateGraphics();
			this.time = 0;
			   
             lab = new PointF(0,0);
			graphic_bitmap = Graphics.FromImage(MyBitmap);
			graphic_bitmap.CompositingMode = CompositingMode.SourceCopy;
			graphic_bitmap.InterpolationMode = InterpolationMode.High;
			graphic_bitmap.CompositingQuality = CompositingQuality.HighQuality;
			graphic_bitmap.SmoothingMode = SmoothingMode.HighQuality;
			graphic_bitmap.PixelOffsetMode = PixelOffsetMode.HighQuality;
			brush = new SolidBrush(Color.Black);

			linGrBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new PointF(3,6),			new PointF(3,40),Color.FromArgb(65535),Color.FromArgb(8421631));
			drawfont = new Font("Arial", 10);	
			drawfont1 = new Font("Arial", 15);	
			drawfont2 = new Font("Arial", 15, FontStyle.Bold | FontStyle.Italic);	
			drawfontStart = new Font("Arial", 8);	
			RotateFormat=new StringFormat();
			// Max starts at 100 here, so these angles come from the initial Angle, AngleStart and
			// Max values rather than any range set later. MaxAngle and MinAngle overwrite them
			// directly.
			this.Angle = DegreesPerUnit(this.Max) * 360 ;
			this.AngleStart = 180 - DegreesPerUnit(this.Max)*180;
		}
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			len = (int)Math.Floor(Convert.ToDouble(this.Height * 0.1));
			rad = this.Width - len*3;
			// A Bitmap cannot be built with a zero dimension, so a collapsed control keeps its
			// previous bitmap.
			if (this.Width > 0 && this.Height > 0)
				MyBitmap = new Bitmap(this.Width,this.Height);
		}
		/// <summary>
		/// Event-handler signature so ReDrawBackGround can be attached to an event.
		/// </summary>
		private void RedrawHandler(object a, EventArgs b)
		{
			ReDrawBackGround();
		}
		/// <summary>
		/// Black-text variant of ReDrawBackGround; its result is painted directly onto the control
		/// surface rather than stored as BackgroundImage.
		/// </summary>
		private  void  DrawScale()
		{
			PointF centerPoint;
			Bitmap MyBitmap = new Bitmap(this.Width,this.Height);
			Graphics graph;
			Graphics canvas;
			graph = CreateGraphics();
			canvas = Graphics.FromImage(MyBitmap);
			canvas.Clear(Color.Transparent);
			
			canvas.InterpolationMode = InterpolationMode.NearestNeighbor;
			canvas.CompositingQuality = CompositingQuality.Default;
			canvas.SmoothingMode = SmoothingMode.None;
			canvas.PixelOffsetMode = PixelOffsetMode.HighSpeed;
		
			this.BackColor = Color.Transparent;
			
			PointF A = PointOnArc(rad, this.Angle);
			PointF B = PointOnArc(rad, this.AngleStart);
			// Midpoint between the Max and zero points on the arc, shifted by half the radius in
			// both directions and by a third of len downwards; rad/2 and len/3 are integer
			// divisions.
			centerPoint = new PointF(B.X + (A.X - B.X)/2 + rad/2 , B.Y + (A.Y - B.Y)/2 + rad/2 + len/3);
			canvas.DrawString(Convert.ToString(Max) , drawfontStart , Brushes.Black ,centerPoint.X-drawfontStart.Size*2.5f, centerPoint.Y);
			// UnitsForAngle receives the sweep divided by 360 and multiplies it back, so it yields
			// the sweep's absolute value over the sweep itself. The label is therefore Max, or
			// -Max when MinAngle is the larger angle. Equal angles make the decimal division throw
			// DivideByZeroException.
			canvas.DrawString(Convert.ToString(Convert.ToDecimal(UnitsForAngle(Convert.ToDouble(this.Angle-this.AngleStart) / 360))*Max) , drawfontStart , Brushes.Black ,lab.X-drawfontStart.Size*2.5f , lab.Y+len+drawfontStart.Size/2);
			canvas.DrawString(Convert.ToString(Min), drawfontStart , Brushes.Black ,centerPoint.X-drawfontStart.Size/1.5f , 5);
			int Angle = 45;
			// Max times the per-unit sweep is simply the sweep in degrees; a sweep of 32 or less
			// labels every large tick below.
			decimal ss = Max * Convert.ToDecimal(DegreesPerUnit(this.Max));
			decimal SmallSt = 0;
			decimal count = 5;
			decimal Lst = 0;

			
            // Ranges of over 500 small steps use the steps as given; smaller ones are subdivided
            // by 8. Example: Max 100 and SmallStep 1 give 0.125. A SmallStep of zero throws
            // DivideByZeroException here.
            if (((Max / SmallStep) > 500))
			{
				SmallSt = this.SmallStep;
            	Lst = this.LergeStep;
			} else {
				SmallSt = this.SmallStep / 8;
            	Lst = this.LergeStep / 8;
			}
			
            for (decimal i = 0; i <= Max; i += SmallSt) {
                // The rotation is composed onto graph, the screen Graphics, each pass, so
                // successive turns add up. The dots and labels are drawn on canvas, whose
                // transform is not changed inside the loop.
                graph.TranslateTransform(centerPoint.X, centerPoint.Y);
                graph.RotateTransform(Angle);
                graph.TranslateTransform(-(centerPoint.X), -(centerPoint.Y));
                if(count == 8)
                {
                	RotateFormat.Alignment = StringAlignment.Far;	
                } else {	
                	RotateFormat.Alignment = StringAlignment.Near; 
                }
                // A tick is large when i is a whole multiple of Lst; a LargeStep of zero makes
                // this modulo throw.
                if(i % Lst == 0)
                {
                	canvas.FillEllipse(new SolidBrush(Color.Firebrick), centerPoint.X - 4, centerPoint.Y - rad / 2 - len*0.25f, 4, 4);
                	
                	// count starts at 5 and grows only on large ticks, so labels appear at counts
                	// 8, 12, 16 and so on. The other large ticks get a radial line instead.
                	if(count == 1 || count % 4 == 0 || ss <= 32) {
                		canvas.DrawString(Convert.ToString(i) , drawfont , Brushes.Black , centerPoint.X , centerPoint.Y - rad/2 - len*0.9f , RotateFormat);
                	} else {
                		canvas.DrawLine(new Pen(Color.Indigo) , centerPoint , new PointF(centerPoint.X, centerPoint.Y - rad/2 - len*0.25f));
                	}
                    count++;
                }
                else
                {
                	canvas.FillEllipse(Brushes.Firebrick, centerPoint.X - 1, centerPoint.Y - rad / 2 - len*0.25f, 1, 1);
                }
                // Integer arithmetic throughout. Example: sweep 270, Max 100, SmallStep 1 gives
                // (int)(270/50) = 5, then 5 * 1 / 8 = 0. A Max below 2 passes zero to DivideAngle,
                // which throws.
                Angle += (int)DivideAngle(Convert.ToDecimal(this.Angle - this.AngleStart),(int)Max/2) * (int)SmallStep / 8;
            }
			
			RotateFormat.Alignment = StringAlignment.Center; 
                
			canvas.TranslateTransform(centerPoint.X,centerPoint.Y + 0);			
			// Under a -90 degree turn, the local point (0, -rad/3) lands rad/3 to the left of
			// centerPoint, and the caption reads from bottom to top.
			canvas.RotateTransform(-90);
			canvas.DrawString( this._caption , drawfont1 , Brushes.Black ,0,-rad/3,RotateFormat );
			
			// Only the translation is undone. canvas stays rotated -90 degrees about centerPoint
			// for the two strings that follow.
			canvas.TranslateTransform(-(centerPoint.X),-(centerPoint.Y+0));
			RotateFormat.Alignment = StringAlignment.Center;
			canvas.DrawString( "0" , drawfont2 , Brushes.Black , len*2 , len * 3 + rad);
			canvas.DrawString( _unit , drawfont1 , Brushes.Black , len , len + rad + len/8 , RotateFormat );
			graph.DrawImageUnscaled(MyBitmap,0,0);
		}
		/// <summary>
		/// The argument is ignored; the result is always the current sweep divided by Max. Max 0
		/// makes the result infinite or NaN, not an exception.
		/// </summary>
		private double DegreesPerUnit(decimal a)
		{
			Double ss;
			ss =  Convert.ToDouble(this.Angle - this.AngleStart ) / Convert.ToDouble(this.Max);
			return ss;
		}
		private decimal UnitsForAngle(double a)
		{
            decimal ss=0;
            ss = Math.Abs(Convert.ToDecimal(a * 360)) / Convert.ToDecimal(this.Angle - this.AngleStart);
			return ss;
		}
		/// <summary>
		/// Ignores its argument and reapplies the constructor's formulas to the current angles.
		/// Example: Angle 270, AngleStart 0, Max 100 give 2.7 per unit, so the angles become 972
		/// and -306.
		/// </summary>
		private void UpdateAngles(decimal a)
		{
			Angle = DegreesPerUnit(this.Max) * 360;
			AngleStart = 180 - DegreesPerUnit(this.Max)*180;
			Invalidate();
		}
		/// <summary>
		/// Angle 0 points straight up and angles grow clockwise, because y grows downwards. The arc
		/// centre is (a + len, a + len + len/3). Example: a 100, len 10 and angle 90 give (210,
		/// 113).
		/// </summary>
		private PointF PointOnArc(float a,double b)
		{
			PointF pt;	
			pt = new PointF((float)Math.Cos((b-90)* Math.PI / 180) * a+ a + len,(float)Math.Sin((b-90) * Math.PI / 180) * a + a + len + len/3);
			return pt;
		}
		/// <summary>
		/// Builds the scale on a black bitmap and assigns it to BackgroundImage. The background
		/// paint pass shows that image under what OnPaint draws.
		/// </summary>
		public void ReDrawBackGround()
		{
			PointF centerPoint;
			Bitmap MyBitmap = new Bitmap(this.Width,this.Height);
			Graphics graph;
			Graphics canvas;
			graph = CreateGraphics();
			canvas = Graphics.FromImage(MyBitmap);
			
			canvas.InterpolationMode = InterpolationMode.NearestNeighbor;
			canvas.CompositingQuality = CompositingQuality.Default;
			canvas.SmoothingMode = SmoothingMode.None;
			canvas.PixelOffsetMode = PixelOffsetMode.HighSpeed;
			canvas.FillRectangle(new SolidBrush(Color.Black),0,0,Width,Height);
			
			PointF A = PointOnArc(rad, this.Angle);
			PointF B = PointOnArc(rad, this.AngleStart);
			centerPoint = new PointF(B.X + (A.X - B.X)/2 + rad/2 , B.Y + (A.Y - B.Y)/2 + rad/2 + len/3);
			canvas.DrawString(Convert.ToString(Max) , drawfontStart , Brushes.Red ,centerPoint.X-drawfontStart.Size*2.5f, centerPoint.Y);
			canvas.DrawString(Convert.ToString(Convert.ToDecimal(UnitsForAngle(Convert.ToDouble(this.Angle-this.AngleStart) / 360))*Max) , drawfontStart , Brushes.Red ,lab.X-drawfontStart.Size*2.5f , lab.Y+len+drawfontStart.Size/2);
			canvas.DrawString(Convert.ToString(Min), drawfontStart , Brushes.Red ,centerPoint.X-drawfontStart.Size/1.5f , 5);
			float Angle = 45;
			decimal ss = Max * Convert.ToDecimal(DegreesPerUnit(this.Max));
			decimal SmallSt = 0;
			decimal count = 5;
			decimal Lst = 0;

			
            // The same subdivision rule as DrawScale, but the threshold here is 256 small steps
            // instead of 500.
            if (((Max / SmallStep) > 256))
			{
				SmallSt = this.SmallStep;
            	Lst = this.LergeStep;
			} else {
				SmallSt = this.SmallStep / 8;
            	Lst = this.LergeStep / 8;
			}
			
            for (decimal i = 0; i <= Max; i += SmallSt) {
                graph.TranslateTransform(centerPoint.X, centerPoint.Y);
                graph.RotateTransform(Angle);
                graph.TranslateTransform(-(centerPoint.X), -(centerPoint.Y));
                // With count starting at 5, the third large tick (count 7) is both labelled and
                // right-aligned. Later labels fall on counts 11, 15 and so on, per the test below.
                if(count == 7)
                {
                	RotateFormat.Alignment = StringAlignment.Far;	
                } else {	
                	RotateFormat.Alignment = StringAlignment.Near; 
                }
                if(i % Lst == 0)
                {
                	canvas.FillEllipse(new SolidBrush(Color.Firebrick), centerPoint.X - 4, centerPoint.Y - rad / 2 - len*0.25f, 4, 4);
                	
                	if(count == 0 || count % 4 == 3 || ss <= 32) {
                		canvas.DrawString(Convert.ToString(i) , drawfont, Brushes.Red , centerPoint.X , centerPoint.Y - rad/2 - len*0.9f , RotateFormat);
                	} else {
                		canvas.DrawLine(new Pen(Color.DarkRed) , centerPoint , new PointF(centerPoint.X, centerPoint.Y - rad/2 - len*0.25f));
                	}
                    count++;
                }
                else
                {
                	canvas.FillEllipse(Brushes.Firebrick, centerPoint.X - 1, centerPoint.Y - rad / 2 - len*0.25f, 1, 1);
                }
                // Decimal arithmetic keeps the fraction here. Sweep 270, Max 100 and SmallStep 1
                // give 270 / 50 * 1 / 8 = 0.675 degrees per step.
                Angle += (float)(Convert.ToDecimal(this.Angle - this.AngleStart) / (Max / 2) * SmallStep / 8);
            }
			
			RotateFormat.Alignment = StringAlignment.Center; 
                
			canvas.TranslateTransform(centerPoint.X,centerPoint.Y + 0);			
			canvas.RotateTransform(-90);
			canvas.DrawString( this._caption , drawfont1 , Brushes.Red ,0,-rad/3,RotateFormat );
			
			canvas.TranslateTransform(-(centerPoint.X),-(centerPoint.Y+0));
			RotateFormat.Alignment = StringAlignment.Center; 
			canvas.DrawString( "0" , drawfont2 , Brushes.Red , len*2 , len * 3 + rad);
			canvas.DrawString( _unit , drawfont1 , Brushes.Red , len , len + rad + len/8 , RotateFormat );
			this.BackgroundImage = MyBitmap;
		}
		/// <summary>
		/// Measures with the control's Font but draws with drawfont, vertically, into a temporary
		/// bitmap sized to that measurement. The bitmap is then copied to g.
		/// </summary>
		public void DrawGridText(string str, double angle, Graphics g){
			Size size = g.MeasureString(str, this.Font).ToSize();
    		Bitmap bitmap = new Bitmap(size.Width, size.Height);
			Graphics g1 = Graphics.FromImage(bitmap);
			g1.FillRectangle(new SolidBrush(Color.Transparent), 0, 0, size.Width, size.Height);
			g1.DrawString(str, drawfont, Brushes.Red, size.Width/2-4f, 0, new System.Drawing.StringFormat(StringFormatFlags.DirectionVertical));
			bitmap.RotateFlip(RotateFlipType.RotateNoneFlipNone);
			// PI/(180/angle) is angle converted to radians. An angle of 0 still works, because
			// 180/0 is infinity and the result is cos 0 = 1. An angle of 90 places the text at (0,
			// rad).
			g.DrawImageUnscaled(bitmap,Convert.ToInt32(rad*1.1*(Math.Cos(Math.PI/(180/angle)))),Convert.ToInt32(rad * (Math.Sin(Math.PI/(180/angle)))));
		}
		public void SetValue(decimal value)
      	{
         	// Repaints only when the value changes, the same rule as the Value setter. The control
         	// is invalidated so the background is repainted before the needle.
         	if (value != Value1)
         	{
         		Value1 = value;
         		this.Invalidate();
         	}
      }

		/// <summary>
		/// Decimal divided by int; a b of zero throws DivideByZeroException.
		/// </summary>
		internal static decimal DivideAngle(decimal a, int b)
		{
			return a / b;
		}
    }
}
