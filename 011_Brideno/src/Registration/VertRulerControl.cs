/*
 * Vertical depth ruler built on RulerControl that paints its scale on a Graphics from
 * CreateGraphics and shows the cursor depth as text in a left-docked label. CalcWidth sizes the
 * control from the font. Render picks a division step from the total length and draws ticks and
 * labels from the largest step value down to zero. DrawCursor updates the label, and PixelPerCM
 * and частота come from the base class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Registration
{
    public class VertRulerControl : RulerControl
    {
        System.ComponentModel.IContainer components;
        System.Windows.Forms.Label depthCursorStr;

        decimal _Width_CM = 2.2M;
        Pen pen = new Pen(Color.Blue);  // Работает всегда как сплошная линия, т.е. пунктира не будет
        int _CursorWidth = 20;
        decimal depthCursor_CM = 20.0M;
        decimal _devideValue = 1.0M;
        int devideCount = 4;

        public VertRulerControl()
        {
            InitializeComponent();
        }

        public decimal Width_CM
        {
            get { return _Width_CM; }
            set { _Width_CM = value; }
        }

        public Color СursorColor
        {
            get { return pen.Color; }
            set { pen.Color = value; }
        }

        public float СursorWidth
        {
            get { return pen.Width; }
            set { pen.Width = value; }
        }

        /// <summary>
        /// Private pixel size, reset by CalcWidth to the text height and by Render to PixelPerCM
        /// divided by the division step, rounded up.
        /// </summary>
        int CursorWidth
        {
            get { return _CursorWidth; }
            set { _CursorWidth = value; }
        }

        public decimal DepthCursor_CM
        {
            get { return depthCursor_CM; }
            set { depthCursor_CM = value; }
        }

        public void CalcWidth()
        {
            using (Graphics gr = CreateGraphics())
            {
                Size sz = TextRenderer.MeasureText(gr, "100", Font);
                Width = sz.Width;

                sz = TextRenderer.MeasureText(gr, "1.1", Font);
                CursorWidth = sz.Height;
            }
        }

        public void Render(decimal length_CM)
        {
            using (Graphics gr = CreateGraphics())
            {
                int w = Width / 3;
                Size sz = TextRenderer.MeasureText(gr, "100", Font);
                // When "100" takes a third of the width or more, the whole drawing is rotated 90
                // degrees with its origin moved to the right edge.
                if (sz.Width >= w)
                {
                    gr.TranslateTransform(Width, 0.0F);
                    gr.RotateTransform(90.0F);
                }
                Brush brush1 = new SolidBrush(Color.White);
                Brush brush2 = new SolidBrush(Color.Red);
                // The right third is filled white and the left two thirds red, before the vertical
                // tick line at x = rightOffset is drawn.
                Rectangle rect1 = new Rectangle(Width / 3 * 2, 0, Width / 3, Height);
                gr.FillRectangle(brush1, rect1);
                Rectangle rect2 = new Rectangle(0, 0, Width / 3 * 2, Height);
                gr.FillRectangle(brush2, rect2);

                Font indexFont = new Font("Arial", 10);
                Font subIndexFont = new Font("Arial", 8);

                int rightOffset = 60;

                // Division step by total length: under 180 cm every 1 cm, under 460 cm every 2 cm,
                // otherwise every 5 cm; 300 cm gives 2 cm.
                if (length_CM < 180.0M) _devideValue = 1.0M;
                else if (length_CM < 460.0M) _devideValue = 2.0M;
                else _devideValue = 5.0M;

                CursorWidth = (int)Math.Ceiling(PixelPerCM / _devideValue);

                gr.DrawLine(Pens.Black, rightOffset, 0, rightOffset, Height);

                decimal cm = 0.0M;
                int coord;

                int indent = (int)(частота * 5.2M);
                // Обычные отметки
                decimal v1 = _devideValue * (int)Math.Floor(length_CM / _devideValue);
                while (v1 >= 0M)
                {
                    cm = v1;
                    // The centimetre value is scaled by PixelPerCM to the pixel coordinate,
                    // rounded to the nearest integer.
                    coord = Convert.ToInt32(cm * PixelPerCM);

                    // Each tick runs left from the line at x = 60 by indent pixels, which is
                    // частота times 5.2 truncated.
                    gr.DrawLine(Pens.Black, rightOffset, coord, rightOffset - indent, coord);
                    v1 -= _devideValue;

                    int basecHeight = gr.MeasureString("1.1", indexFont).ToSize().Height;
                    int subscHeight = gr.MeasureString("1.1", subIndexFont).ToSize().Height / 2;
                    gr.DrawString(Str1(cm, 50), indexFont, Brushes.Black, 0, coord - gr.MeasureString(Str1(cm, 50), indexFont).Height / 2);
                    // step is a quarter of the integer length; nonzero values off a quarter
                    // boundary get two extra small labels. For 300 cm the step is 75, so 150 gets
                    // none while 298 gets "74" from (298 % 300) / 4, plus "298". Lengths under 4
                    // cm give step 0 and skip them.
                    int step = ((int)(length_CM) / devideCount);
                    int d = (step != 0) ? (((int)cm) % step) : 0;

                    if ((d != 0) && ((int)cm != 0))
                    {
                        string n = ((int)cm % (int)length_CM / (int)devideCount).ToString();
                        gr.DrawString(n, subIndexFont, Brushes.Black, 0, coord - basecHeight + subscHeight);
                        gr.DrawString(Convert.ToInt32(cm) + "", subIndexFont, Brushes.Black, rightOffset, coord - basecHeight);
                    }
                }
            }
        }

        Rectangle GetCursorRect(int height, int top)
        {
            return new Rectangle(0, top, Width, height);
        }

        public void DrawCursor(decimal depth_CM)
        {
            // Only the label text changes, with one decimal place, e.g. 12.34 shown as "12.3".
            using (Graphics gr = depthCursorStr.CreateGraphics())
            {
                depthCursorStr.Text = depth_CM.ToString("F1");
            }
        }
        /// <summary>
        /// Builds the white, blue-text depth label docked to the left edge and hooks SizeChanged to
        /// RulerControl_SizeChanged.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.depthCursorStr = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // depthCursorStr
            // 
            this.depthCursorStr.BackColor = System.Drawing.Color.White;
            this.depthCursorStr.Dock = System.Windows.Forms.DockStyle.Left;
            this.depthCursorStr.ForeColor = System.Drawing.Color.Blue;
            this.depthCursorStr.Location = new System.Drawing.Point(0, 0);
            this.depthCursorStr.Name = "depthCursorStr";
            this.depthCursorStr.Size = new System.Drawing.Size(20, 20);
            this.depthCursorStr.TabIndex = 0;
            this.depthCursorStr.Text = "0.00";
            // 
            // VertRulerControl
            // 
            this.Controls.Add(this.depthCursorStr);
            this.Name = "VertRulerControl";
            this.SizeChanged += new System.EventHandler(this.RulerControl_SizeChanged);
            this.ResumeLayout(false);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // On explicit disposal the components container is released before the base
                // control cleans up.
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
