/*
 * Draws a round dial gauge with a needle inside a PictureBox, using two bitmaps of the control's
 * size. Init builds both bitmaps, the geometry and the fonts, then calls ReDrawBackGround. That
 * method paints the face, the ticks, the labels, the caption and the unit into BackImage, and it
 * runs again whenever a scale or text property changes. Each paint copies BackImage into Image and
 * then has SetValue draw the needle, the hub and the optional value text on top. Because of this
 * split, the face is redrawn only when the scale changes, not on every new value.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Brideno;
using WinForms = System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    /// Angles are kept in radians, measured clockwise from straight down (see RadialPoint); the
    /// default 30°..330° range leaves a 60° gap at the bottom.
    /// </summary>
    public class AnalogIndicator : System.Windows.Forms.PictureBox
    {
        /// <summary>
        /// Cached dial face; SetValue never draws here, so each paint can start again from a
        /// needle-free copy.
        /// </summary>
        Bitmap BackImage;
        Graphics BackImageGraphics;
        /// <summary>
        /// Draws onto this.Image; it is rebuilt by Init whenever the control is resized.
        /// </summary>
        Graphics Graphics;
        PointF Center;
        Int32 Radius;
        SolidBrush ArrowBrush;
        /// <summary>
        /// Hub radius in pixels, 10% of Radius.
        /// </summary>
        Int32 centRound;
        LinearGradientBrush CenterBrush;
        Font ValueFont, GridTextFont, CaptionFont, UnitFont;
        StringFormat ValueTextFormat;

        /// <summary>
        /// The angle range and ValueTextFormat are set before Init because Init calls
        /// ReDrawBackGround, which maps values to angles and draws the caption with that format.
        /// </summary>
        public AnalogIndicator() : base()
        {
            _MinAngle = Math.PI / 6;
            _MaxAngle = Math.PI * 11 / 6;
            ValueTextFormat =
                new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip);
            ValueTextFormat.Alignment = StringAlignment.Center;
            ValueTextFormat.LineAlignment = StringAlignment.Center;

            this.Init();
            this.SizeChanged += new EventHandler(Size_Changed);
        }

        private void Size_Changed(object sender, EventArgs e)
        {
            this.Init();
        }

        /// <summary>
        /// Derives every size from the current client size. For example, 200×150 gives Center
        /// (100,75), Radius 150/2−2 = 73, a grid font of 7.3 and a hub radius of 7.
        /// </summary>
        private void Init()
        {
            this.Image = new Bitmap(this.Width, this.Height);
            BackImage = new Bitmap(this.Width, this.Height);

            BackImageGraphics = Graphics.FromImage(BackImage);
            BackImageGraphics.SmoothingMode = SmoothingMode.HighQuality;
            BackImageGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

            Graphics = Graphics.FromImage(this.Image);
            Graphics.SmoothingMode = SmoothingMode.HighQuality;
            Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

            Center = new Point(this.Width / 2, this.Height / 2);
            Radius = Math.Min(this.Width, this.Height) / 2 - 2;

            GridTextFont = new Font("Tahoma", (float)(Radius*0.1));

            ArrowBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(180, System.Drawing.Color.IndianRed));
            centRound = (int)(Radius * 0.1);
            // The gradient rectangle starts at the hub's corner; the brush is only used to fill
            // the hub ellipse.
            RectangleF cbrec = new RectangleF(Center.X - centRound, Center.Y - centRound, Center.X, Center.Y);
            CenterBrush = new LinearGradientBrush(cbrec, System.Drawing.Color.Black, System.Drawing.Color.DarkGray, LinearGradientMode.BackwardDiagonal);
            ValueFont = new Font("Arial", (float)(Radius*0.12));
            CaptionFont = new Font("Arial", (float)(Radius * 0.14), FontStyle.Bold);
            UnitFont = new Font("Arial", (float)(Radius * 0.1), FontStyle.Italic);
            ReDrawBackGround();
        }

        private decimal _Value;
        private decimal _Maximum = 100;
        private decimal _Minimum;

        private double _MaxAngle;
        private double _MinAngle;

        private decimal _SmallStep = 2;
        private decimal _LargeStep = 10;

        private String _Caption = "";
        private String _Unit = "";

        private bool _ShowValue = true;


        public float time = new float();


        /// <summary>
        /// Not clamped to Minimum..Maximum; SetValue pins an out-of-range needle to the end of the
        /// scale instead.
        /// </summary>
        public decimal Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Lowering the maximum below the current value pulls Value down through its setter, which
        /// also invalidates the control.
        /// </summary>
        public decimal Maximum
        {
            get { return _Maximum; }
            set
            {
                _Maximum = value;
                if (Value > Maximum)
                {
                    Value = Maximum;
                }
                ReDrawBackGround();
                this.Invalidate();
            }
        }
        public decimal Minimum
        {
            get { return _Minimum; }
            set
            {
                _Minimum = value;
                if (Value < Minimum)
                {
                    Value = Minimum;
                }
                ReDrawBackGround();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Exposed in whole degrees; the getter truncates toward zero after converting from
        /// radians.
        /// </summary>
        public int MaxAngle
        {
            get { return (int)(_MaxAngle / Math.PI * 180); }
            set
            {
                _MaxAngle = value / 180.0 * Math.PI;
                ReDrawBackGround();
                this.Invalidate();
            }
        }
        public int MinAngle
        {
            get { return (int)(_MinAngle / Math.PI * 180); }
            set
            {
                _MinAngle = value / 180.0 * Math.PI;
                ReDrawBackGround();
                this.Invalidate();
            }
        }
        /// <summary>
        /// The tick loops in ReDrawBackGround advance by this step, so it must be positive for them
        /// to end.
        /// </summary>
        public decimal SmallStep
        {
            get { return _SmallStep; }
            set
            {
                _SmallStep = value;
                ReDrawBackGround();
                this.Invalidate();
            }
        }
        public decimal LargeStep
        {
            get { return _LargeStep; }
            set
            {
                _LargeStep = value;
                ReDrawBackGround();
                this.Invalidate();
            }
        }

        public String Caption
        {
            get { return _Caption; }
            set
            {
                _Caption = value;
                ReDrawBackGround();
                this.Invalidate();
            }
        }
        public String Unit
        {
            get { return _Unit; }
            set
            {
                _Unit = value;
                ReDrawBackGround();
                this.Invalidate();
            }
        }

        public bool ShowValue
        {
            get { return _ShowValue; }
            set
            {
                _ShowValue = value;
                ReDrawBackGround();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Linear map from value to angle. With 0..100 and the default angles, 50 gives 0.5·(5π/3)
        /// + π/6 = π, so the needle points straight up. Minimum and Maximum must differ for the
        /// result to be finite.
        /// </summary>
        private double ValueToAngle(decimal value)
        {
            return ((double)value - (double)Minimum) / ((double)Maximum - (double)Minimum) * (_MaxAngle - _MinAngle) + _MinAngle;
        }

        private decimal AngleToValue(double angle)
        {
            return (decimal)(angle - _MinAngle) / ((decimal)_MaxAngle - (decimal)_MinAngle) * (Maximum - Minimum) + Minimum;
        }

        /// <summary>
        /// The needle is redrawn on every paint, so a change to Value only needs Invalidate.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            this.Draw(_Value);
            base.OnPaint(pe);
        }

        /// <summary>
        /// Restores the face from BackImage into the visible bitmap before SetValue draws, so the
        /// needle from the previous paint does not stay on screen.
        /// </summary>
        private void Draw(decimal value)
        {
            ImageUtils.CopyImage(BackImage, (System.Drawing.Bitmap)Image);
            SetValue(value);

        }

        /// <summary>
        /// Converts a clockwise-from-down angle to screen coordinates: x = cx − r·sin(angle), y =
        /// cy + r·cos(angle). Angle 0 is straight down, π/2 is left, π is up and 3π/2 is right.
        /// </summary>
        private PointF RadialPoint(Single radius, double angle)
        {
            double ang = Math.PI - (angle - Math.PI / 2);
            return new PointF(Center.X + (Single)(radius * Math.Cos(ang)),
                    Center.Y - (Single)(radius * Math.Sin(ang)));
        }

        /// <summary>
        /// Clears to transparent, then paints a dark disk of Radius with a light disk of
        /// 0.99·Radius over it, so only a thin dark rim stays visible.
        /// </summary>
        public void ReDrawBackGround()
        {
            Graphics g = BackImageGraphics;

            g.Clear(Color.Transparent);

            int PadRadius = (int)(Radius * 0.99);//Внешний круг

            using (LinearGradientBrush PadBrush1 = new LinearGradientBrush(this.ClientRectangle,
                Color.DarkOliveGreen, Color.Black, LinearGradientMode.BackwardDiagonal))
            {
                PadBrush1.SetSigmaBellShape(.5f, 1f);
                g.FillEllipse(PadBrush1, Center.X - Radius, Center.Y - Radius,
                    Radius * 2, Radius * 2);

            }
            using (LinearGradientBrush PadBrush2 = new LinearGradientBrush(this.ClientRectangle,
                Color.Azure, Color.LightGray, LinearGradientMode.BackwardDiagonal))
            {
                PadBrush2.SetSigmaBellShape(.5f, 1f);
                g.FillEllipse(PadBrush2, Center.X - PadRadius, Center.Y - PadRadius,
                    PadRadius * 2, PadRadius * 2);
            }


            // The thin default pen is used for small-step ticks and the 2-pixel pen for large-step
            // ticks.
            Pen MajorPen = Pens.Black, MinorPen = new Pen(Color.Black, 2);

            // Decimal stepping adds exactly, so 0..100 with step 2 reaches 100 and draws 51 ticks;
            // a step that does not divide the range stops before Maximum.
            for (decimal value = Minimum; value <= Maximum; value += SmallStep)
            {
                double angle = ValueToAngle(value);
                PointF P1 = RadialPoint((Single)(Radius * 0.95), angle);
                PointF P2 = RadialPoint((Single)(Radius * 0.9), angle);
                g.DrawLine(MajorPen, P1, P2);
            }

            // Large ticks are longer (0.86–0.97·Radius) and each one gets a label. The tick at
            // Minimum is drawn 6 pixels wide to mark the start of the scale.
            for (decimal value = Minimum; value <= Maximum; value += LargeStep)
            {
                double angle = ValueToAngle(value);
                PointF P1 = RadialPoint((Single)(Radius * 0.97), angle);
                PointF P2 = RadialPoint((Single)(Radius * 0.86), angle);
                if (value == Minimum)
                {
                    g.DrawLine(new Pen(Color.Black, 6), P1, P2);
                }
                else
                {
                    g.DrawLine(MinorPen, P1, P2);
                }
                // Labels are cast to int, so fractional tick values are shown truncated.
                this.DrawGridText(((int)value).ToString(), angle, g);

            }
            // Caption sits 0.4·Radius above the centre and Unit 0.2·Radius above it; the default
            // empty strings draw nothing.
            g.DrawString(Caption, CaptionFont, Brushes.Black, Center.X, (float)(Center.Y - Radius * 0.4), ValueTextFormat);
            g.DrawString(Unit, UnitFont, Brushes.Black, Center.X, (float)(Center.Y - Radius * 0.2), ValueTextFormat);

        }

        /// <summary>
        /// Centres the text on the point at 0.7·Radius along the given angle, inside the tick ring.
        /// </summary>
        public void DrawGridText(String str, double angle, Graphics g)
        {
            PointF P = RadialPoint((Single)(Radius * 0.7), angle);
            System.Drawing.StringFormat ValueTextFormat =
                new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip);
            ValueTextFormat.Alignment = StringAlignment.Center;
            ValueTextFormat.LineAlignment = StringAlignment.Center;
            g.DrawString(str, GridTextFont, Brushes.Black, P, ValueTextFormat);
        }

        /// <summary>
        /// Draws only on the foreground bitmap. Values above Maximum or below Minimum put the
        /// needle at the end of the scale and turn the value text red or blue; in-range values stay
        /// black.
        /// </summary>
        public void SetValue(decimal value)
        {
            double angle;
            Brush br;
            if (value > Maximum)
            {
                br = Brushes.Red;
                angle = _MaxAngle;
            }
            else if (value < Minimum)
            {
                br = Brushes.Blue;
                angle = _MinAngle;
            }
            else
            {
                br = Brushes.Black;
                angle = ValueToAngle(value);
            }
            double a = Math.PI / 9;
            Single remainRadius = (Single)(Radius * 0.15);
            // Five-point needle: the tip at 0.95·Radius, two shoulders at 0.5·Radius offset by
            // ±4°, and two tail points at 0.15·Radius on the opposite side, spread ±20°.
            PointF[] arrow = new PointF[]{
                                             RadialPoint((Single)(Radius * 0.95), angle),
                                             RadialPoint((Single)(Radius * 0.5), angle + Math.PI / 45),
                                             RadialPoint(remainRadius, angle - Math.PI - a),
                                             RadialPoint(remainRadius, angle - Math.PI + a),
                                             RadialPoint((Single)(Radius * 0.5), angle - Math.PI / 45),
                                         };
            Graphics.FillPolygon(ArrowBrush, arrow);
            // The hub is drawn after the needle so that it covers where the needle meets the
            // centre.
            Graphics.FillEllipse(CenterBrush, Center.X - centRound, Center.Y - centRound,
                centRound * 2, centRound * 2);
            if (this.ShowValue)
            {
                // The text shows the actual value rounded to two places, even when the needle is
                // pinned at an end of the scale.
                String str = Math.Round(value, 2).ToString();
                Graphics.DrawString(str, ValueFont, br, Center.X, (float)(Center.Y + Radius * 0.3), ValueTextFormat);
            }

        }
    }
}
