/*
 * Lets the user pick two time ranges on a horizontal scale by dragging with the mouse, and reports
 * each change through events. Times from StartTime to EndTime map linearly onto the control's
 * width through TimeToX and XToTime. ReDraw paints the scale and both intervals into a bitmap that
 * Init creates and the docked picture box shows. Mouse-down chooses what to drag: left button for
 * interval 0, right button for interval 1, or the boundary the two intervals share. Mouse-move
 * reshapes the intervals and raises IntervalsSet, and mouse-up or mouse-leave ends the drag. The
 * handlers, ReDraw and the constructor all expect Intervals to hold at least two entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    /// Carries the time under the pointer for SetCurTime; OnMouseLeave sends -1 to mean the pointer
    /// has left the control.
    /// </summary>
    public class SetCurTimeEventargs : EventArgs
    {
        private int _Time;

        public int Time
        {
            get
            {
                return _Time;
            }
            set
            {
                _Time = value;
            }
        }

        public SetCurTimeEventargs(int time)
        {
            _Time = time;
        }
    }

    /// <summary>
    /// Carries an array built from Intervals with ToArray each time a mouse action changes the
    /// intervals.
    /// </summary>
    public class IntervalsSetEventargs : EventArgs
    {
        private Interval[] _Intervals;
        public Interval[] Intervals
        {
            get
            {
                return _Intervals;
            }
            set 
            {
                _Intervals = value;
            }
        }

        public IntervalsSetEventargs(Interval[] intervals)
        {
            _Intervals = intervals;
        }
    }
    public class IntervalSelectorPicture : UserControl
    {
        public event EventHandler<SetCurTimeEventargs> SetCurTime;
        public event EventHandler<IntervalsSetEventargs> IntervalsSet;

        /// <summary>
        /// The time range spread across the full width; ReDraw labels both ends, and double-click
        /// stretches an interval out to one of them.
        /// </summary>
        public int StartTime = 100, EndTime = 8100;
        /// <summary>
        /// Tick spacing in time units: SmallStep sets the short ticks and LargeStep the labelled
        /// ones, and ReDraw resets LargeStep from the span on every call.
        /// </summary>
        int SmallStep = 100, LargeStep = 1000;

        Font font = new Font("Tahoma", 10);
        /// <summary>
        /// Draws into the picture box's bitmap; Init replaces it, so ReDraw must not run before
        /// Init.
        /// </summary>
        Graphics g;

        public List<Interval> Intervals = new List<Interval>();

        /// <summary>
        /// Index (0 or 1) of the interval a normal drag reshapes, chosen by the mouse button in
        /// OnMouseDown.
        /// </summary>
        int CurrentInterval = 0;

        /// <summary>
        /// Pixel x where the drag began; the dragged interval runs between this point and the
        /// pointer.
        /// </summary>
        int StartX;
        bool MouseCaptured;

        /// <summary>
        /// Set when a left press lands on the shared boundary; OnMouseMove checks it before
        /// MouseCaptured, so it wins when both are set.
        /// </summary>
        bool SplitterCaptured;

        private System.ComponentModel.IContainer components;
        private PictureBox Main_pictureBox;


        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ReDraw();
        }

        #region Рисование
        public void ReDraw()
        {
            // With the default span of 8000 this picks 1000.
            if (EndTime - StartTime < 10000)
                LargeStep = 1000;
            else
                LargeStep = 2000;

            g.Clear(SystemColors.Control);

            StringFormat f = new StringFormat(StringFormatFlags.NoClip);
            f.Alignment = StringAlignment.Center;
            f.LineAlignment = StringAlignment.Center;

            Pen LargeStepPen = new Pen(Color.Gray, 2);

            // Short 5-pixel ticks every SmallStep from StartTime up to and including EndTime.
            for (int t = StartTime; t <= EndTime; t += SmallStep)
            {
                float x = TimeToX(t);
                g.DrawLine(Pens.Black, x, Height, x, Height - 5);
            }

            int ofs = 0;
            

            int step = 18;
            // Labelled 10-pixel ticks start at time 0 and continue while t is below EndTime -
            // LargeStep, so with 8100 and 1000 the last label is 7000; labels sit 18 pixels above
            // the bottom.
            for (int t = 0; t < EndTime - LargeStep; t += LargeStep)
            {
                float x = TimeToX(t);
                if (t == EndTime)
                {
                    f.Alignment = StringAlignment.Far;
                    ofs = 1;                    
                }

                g.DrawLine(LargeStepPen, x - ofs, Height, x - ofs, Height - 10);
                g.DrawString(t.ToString(), font, Brushes.Black, x, Height - step, f);
            }

            

            // Edge ticks and the StartTime and EndTime labels are drawn separately, aligned Near
            // and Far so the text stays inside the control.
            g.DrawLine(LargeStepPen, 1, Height, 1, Height-10);
            g.DrawLine(LargeStepPen, Width-1, Height, Width-1, Height-10);

            f.Alignment = StringAlignment.Near;
            g.DrawString(StartTime.ToString(), font, Brushes.Black, 0, Height - step, f);

            f.Alignment = StringAlignment.Far;
            g.DrawString(EndTime.ToString(), font, Brushes.Black, Width, Height - step, f);

            g.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);

            // Intervals are filled after the scale and over the full height, so they cover the
            // ticks beneath them; invalidating the picture box then shows the bitmap.
            DrawInterval (Intervals[0]);
            DrawInterval(Intervals[1]);

            Main_pictureBox.Invalidate();

        }
        #endregion

        /// <summary>
        /// Stretches one interval to an outer edge. Right of interval 1's start, interval 1 becomes
        /// interval 0's End through EndTime; left of it, interval 0 becomes StartTime through
        /// interval 1's Start. Exactly on that start nothing changes, yet IntervalsSet is still
        /// raised.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            int t = XToTime(e.X);
            if (t > Intervals[1].Start)
            {
                Intervals[1].Start = Intervals[0].End;
                Intervals[1].End = EndTime;

            }
            else if (t < Intervals[1].Start)
            {
                Intervals[0].Start = StartTime;
                Intervals[0].End = Intervals[1].Start;               
            }
            IntervalsSet?.Invoke(this, new IntervalsSetEventargs(Intervals.ToArray()));
            ReDraw();
        }

        #region Манипулирование мышью

        /// <summary>
        /// Ends any drag and sends -1 so listeners can clear their time display.
        /// </summary>
        private void OnMouseLeave(object sender, EventArgs e)
        {
            SetCurTime?.Invoke(this, new SetCurTimeEventargs(-1));
            MouseCaptured = false;
            SplitterCaptured = false;
        }

        /// <summary>
        /// True only when the two intervals touch and the pointer's time lies strictly within 8
        /// time units of the shared point; the margin is measured in time, so its width in pixels
        /// shrinks as the span grows.
        /// </summary>
        private bool MiddleSpliter(int x)
        {
            int X = XToTime(x);
            return Intervals[0].End == Intervals[1].Start && X > Intervals[0].End - 8 && X < Intervals[0].End + 8;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {

            // Clamps x to the range 0 to Width, so the times computed below stay between StartTime
            // and EndTime.
            int mx = e.X >= 0 ? e.X : 0;
            if (mx > Width) mx = Width;

            int mt0 = XToTime(mx);
            int mt = XToTime(mx);
            
            // Arrow is not restored while the splitter is held, so the split cursor stays through
            // the drag even after the pointer leaves the narrow zone.
            if (MiddleSpliter(mx))
                Cursor = Cursors.VSplit;
            else if (!SplitterCaptured)
                Cursor = Cursors.Arrow;

            if (SplitterCaptured)
            {
                // Moves the shared boundary; when the pointer passes either outer end, the
                // boundary is pulled 2 units back inside it.
                if (mt > Intervals[1].End) mt = Intervals[1].End-2;
                if (mt < Intervals[0].Start) mt = Intervals[0].Start+2;
                Intervals[0].End = mt;
                Intervals[1].Start = mt;
            }
            else if (MouseCaptured)
            {
                // Interval 0 may not reach past interval 1's End, and interval 1 may not start
                // before interval 0's Start.
                if (CurrentInterval == 0 && mt > Intervals[1].End) mt = Intervals[1].End;
                if (CurrentInterval == 1 && mt < Intervals[0].Start) mt = Intervals[0].Start;

                // The pointer time goes first when the pointer is left of the press point.
                // Example: press at x=100 and move to x=50, and the interval becomes XToTime(50)
                // to XToTime(100).
                if (mx > StartX)
                    Intervals[CurrentInterval].SetIntervals(XToTime(StartX), mt);
                else
                    Intervals[CurrentInterval].SetIntervals(mt, XToTime(StartX));
            }

            
            // Only drags raise IntervalsSet and redraw; SetCurTime is sent on every move with mt0,
            // which the drag limits never change.
            if (MouseCaptured || SplitterCaptured)
            {
                IntervalsSet?.Invoke(this, new IntervalsSetEventargs(Intervals.ToArray()));
                ReDraw();
            }
            SetCurTime?.Invoke(this, new SetCurTimeEventargs(mt0));
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            MouseCaptured = false;
            SplitterCaptured = false;
        }

        /// <summary>
        /// Left button targets interval 0 and may also grab the splitter; right button targets
        /// interval 1. A press beyond the other interval's outer end starts no drag, and any other
        /// button drags whichever interval was chosen last.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            int frist_index = 0;
            int second_index = 1;

            int mt = XToTime(e.X);
            if (e.Button == MouseButtons.Left)
            {
                if (MiddleSpliter(e.X)) 
                    SplitterCaptured = true;

                CurrentInterval = frist_index;
                if (mt > Intervals[second_index].End)
                    return;
            }
            else if (e.Button == MouseButtons.Right)
            {
                CurrentInterval = second_index;
                if (mt < Intervals[frist_index].Start)
                    return;
            }
            StartX = e.X;
            MouseCaptured = true;
        }
        #endregion

        #region для отрисовки интервалов
        /// <summary>
        /// Fills the interval's span over the full height in its own color.
        /// </summary>
        void DrawInterval(Interval i)
        {
            var brush = new SolidBrush(i.Color);
            float s0 = TimeToX(i.Start);
            float s1 = TimeToX(i.End);
            g.FillRectangle(brush, s0, 0, s1 - s0, Height);
        }
        
        /// <summary>
        /// Builds a new bitmap the size of the control and a Graphics for it. The old Graphics is
        /// disposed before the image is swapped, and the old image only afterwards. It also routes
        /// the control's own mouse events to the handlers the picture box uses, then requests a
        /// repaint.
        /// </summary>
        public void Init()
        {
            Image oldImage = Main_pictureBox.Image;
            g?.Dispose();
            Main_pictureBox.Image = new Bitmap(Width, Height);
            g = Graphics.FromImage(Main_pictureBox.Image);
            oldImage?.Dispose();

            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.MouseDoubleClick += OnMouseDoubleClick;
            this.Invalidate();
        }

        /// <summary>
        /// Maps a pixel x to a time and truncates it to an even number. Example with 100..8100 over
        /// 595 pixels: x=1 gives 113.44, the cast makes it 113, and 113/2*2 gives 112.
        /// </summary>
        int XToTime(float x)
        {
            return (int)((EndTime-StartTime)*(x/Width) + StartTime)/2*2;
        }

        /// <summary>
        /// Maps a time to a float x; with 100..8100 over 595 pixels, 4100 gives 4000/8000*595 =
        /// 297.5.
        /// </summary>
        float TimeToX(int time)
        {
            return (((time - StartTime) / ((float)(EndTime - StartTime))) * Width);
        }
        #endregion

        /// <summary>
        /// Seeds the two intervals that every handler and ReDraw expect before Init runs.
        /// </summary>
        public IntervalSelectorPicture()
        {            
            InitializeComponent();
            Intervals.Clear();
            Intervals.Add(new Interval(200, 300, Color.IndianRed));
            Intervals.Add(new Interval(500, 600, Color.Green));

            Init();                       
        }

        /// <summary>
        /// Rebuilds the bitmap so that drawing matches the new size.
        /// </summary>
        private void IntervalSelectorPicture_SizeChanged(object sender, EventArgs e)
        {
            Init();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Main_pictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.Main_pictureBox)).BeginInit();
            this.SuspendLayout();
            this.Main_pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Main_pictureBox.Location = new System.Drawing.Point(0, 0);
            this.Main_pictureBox.Name = "Main_pictureBox";
            this.Main_pictureBox.Size = new System.Drawing.Size(595, 80);
            this.Main_pictureBox.TabIndex = 0;
            this.Main_pictureBox.TabStop = false;
            this.Main_pictureBox.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.Main_pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.Main_pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.Main_pictureBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
            this.Main_pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Main_pictureBox);
            this.Name = "IntervalSelectorPicture";
            this.Size = new System.Drawing.Size(595, 80);
            this.SizeChanged += new System.EventHandler(this.IntervalSelectorPicture_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.Main_pictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
