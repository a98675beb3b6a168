/*
 * Draws a vertical centimetre ruler into a bitmap, with a number at each even centimetre, a short
 * tick at each odd one, and an optional cursor line at DepthCursor_CM. Render sizes the control
 * from Width_CM and the given length, draws in rotated coordinates and saves a copy in Empty.
 * DrawCursor then moves a thin red line by restoring pixels from that copy, so Render must run
 * before DrawCursor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Registration
{
    public partial class VertRulerControl : RulerControl
    {
        public VertRulerControl()
        {
            InitializeComponent();
        }

        decimal _Width_CM = 1;
        public decimal Width_CM
        {
            get
            {
                return _Width_CM;
            }
            set
            {
                _Width_CM = value;
            }
        }

        private Pen _СursorPen = new Pen(Color.Red, 3);
        public System.Drawing.Color СursorColor
        {
            get
            {
                return _СursorPen.Color;
            }
            set
            {
                _СursorPen = new Pen(value, _СursorPen.Width);
            }
        }

        public float СursorWidth
        {
            get
            {
                return _СursorPen.Width;
            }
            set
            {
                _СursorPen = new Pen(_СursorPen.Color, value);
            }
        }

        int LastCursorPosition = 0;

        int _LineSize = 4;
        private int LineSize
        {
            get
            {
                return _LineSize;
            }
            set
            {
                _LineSize = value;
            }
        }

        decimal Length_CM = 1;

        /// <summary>
        /// At -1 the cursor falls outside the image, so no cursor line is drawn until a depth is
        /// set.
        /// </summary>
        decimal _DepthCursor_CM = -1;
        public decimal DepthCursor_CM
        {
            get
            {
                return _DepthCursor_CM;
            }
            set
            {
                _DepthCursor_CM = value;
                // Re-renders using the length from the last Render call.
                this.Render(this.Length_CM);
            }
        }
        public void CalcWidth()
        {
            // Updates only the width; the height and the bitmap wait for Render.
            this.Width = this.UnitConvert.CmToPoints(this.Width_CM) + this.BorderOffset;

        }
        
        public void Render(decimal length_CM)
        {
            // Without a converter no size can be computed, so nothing is drawn.
            if (this.UnitConvert == null)
            {
                return;
            }


            this.Width = this.UnitConvert.CmToPoints(this.Width_CM) + this.BorderOffset;

            Length_CM = length_CM;

            int w = this.UnitConvert.CmToPoints(this.Width_CM);
            int h = this.UnitConvert.CmToPoints(this.Length_CM);

            this.Height = h + this.BorderOffset;

            if (this.Image == null || this.Image.Size != new Size(w, h))
            {
                this.Image = new Bitmap(w, h);
            }

            this.Graphics.Clear(this.BackColor);



            // Moves the origin to the bottom-left corner and turns the axes 90 degrees
            // counterclockwise, so drawing x measures up from the bottom and text reads bottom to
            // top. A drawing x of h - i·Resolution lands i·Resolution pixels below the top.
            this.Graphics.TranslateTransform(this.UnitConvert.CmToPoints(0), this.UnitConvert.CmToPoints(this.Length_CM));
            this.Graphics.RotateTransform(-90.0f);

            System.Drawing.Brush b = new SolidBrush(this.TextColor);

            // Counts whole centimetres only; a 12.7 cm length gives marks 1 through 11.
            int maxCm = (int)Length_CM;

            int textoffset = 5;

            for (int i = 0; i < maxCm; i++)
            {
                // Two-digit numbers shift back 8 instead of 5 so they stay centred on their mark.
                if (i > 9)
                {
                    textoffset = 8;
                }

                int y = h - i * this.UnitConvert.Resolution;



                // 0 gets no mark. Even centimetres show a number, and odd ones a tick LineSize
                // long across the centre.
                if (i != 0)
                {
                    if (i % 2 == 0)
                    {
                        this.Graphics.DrawString(i.ToString(), this.DigitFont, b, y - textoffset, (w / 2 - 8));
                    }
                    else
                    {
                        this.Graphics.DrawLine(this._LinesPen, y, w / 2 + this.LineSize / 2, y, w / 2 - this.LineSize / 2);
                    }
                }
            }



            // Maps DepthCursor_CM to a distance below the top in the rotated frame; the line is
            // drawn only when it falls strictly inside the image.
            int cursorOffset = this.Image.Height - this.UnitConvert.CmToPoints(this.DepthCursor_CM);

            if (cursorOffset > 0 && cursorOffset < this.Image.Height)
            {

                this.Graphics.DrawLine(this._СursorPen, cursorOffset, 0, cursorOffset, this.Image.Width);

            }

            // Resets the transform so later unrotated drawing, such as DrawCursor, uses plain
            // image coordinates.
            this.Graphics.ResetTransform();

            // The snapshot includes the DepthCursor_CM line, and DrawCursor restores pixels from
            // it.
            this.Empty = (System.Drawing.Bitmap)this.Image.Clone();
        }

        Rectangle GetRect(int y, int width)
        {
            return new Rectangle(0, y - width, this.Image.Width, y + width);
        }

        public void DrawCursor(decimal depth_CM)
        {
            System.Drawing.Pen p = Pens.Red;

            // Restores the band around the previous cursor from Empty and repaints it before the
            // new line is drawn, so only one red line shows.
            UIUtils.CopyImage(Empty, (Bitmap)this.Image, GetRect(LastCursorPosition, 2));

            this.pictureBox.Invalidate(GetRect(LastCursorPosition, 2));

            // Here the depth is measured straight down from the top, with no rotation.
            LastCursorPosition = this.UnitConvert.CmToPoints(depth_CM);

            this.Graphics.DrawLine(p, 0, LastCursorPosition, this.Image.Width, LastCursorPosition);

            this.pictureBox.Invalidate(GetRect(LastCursorPosition, 2));
        }
    }
}
