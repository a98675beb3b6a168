/*
 * A WinForms control that draws a horizontal timeline of coloured intervals, each with a round
 * handle at its start, and lets the user drag one handle at a time with the left mouse button.
 * MouseDown picks the grabbed handle into selindex, and MouseMove then moves that interval's
 * start, clamps it, may delete the interval, repaints and raises IntervalsSet. Init must run after
 * construction and before painting or mouse input, because it creates the Intervals list and the
 * font and sets yMid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace Brideno
{
	public class IntervalSelectorPicture : UserControl
	{
		/// <summary>
		/// These bound the timeline: a dragged start is clamped to them, and Init's range handler
		/// sets rangeLength to their difference.
		/// </summary>
		public int StartTime, EndTime;
		
		/// <summary>
		/// Both are refreshed only by the handler Init attaches; wMx is where OnPaint ends the
		/// trailing segment.
		/// </summary>
		int rangeLength, wMx;
		Graphics gr;
		int yMid;
		EventHandler<SetCurTimeEventargs> setcurh;
		EventHandler<IntervalsSetEventargs> seth;
		Font fn ;
		public List<Interval> Intervals ;
		/// <summary>
		/// Index of the grabbed interval, or -1 for none; it defaults to 0, so the first handle is
		/// drawn filled until the first click.
		/// </summary>
		int selindex;
		bool IsDrag ;
		bool IsChanging = false;
		private System.ComponentModel.IContainer components;
		private PictureBox picBase;
		public event EventHandler<SetCurTimeEventargs> SetCurTime
		{
			add
			{
				setcurh += value;
			}
			remove
			{
				setcurh -= value;
			}
		}
		/// <summary>
		/// The array is built fresh on each raise, but it holds the same Interval objects that the
		/// control keeps editing.
		/// </summary>
		public event EventHandler<IntervalsSetEventargs> IntervalsSet
		{
			add
			{
				seth += value;
			}
			remove
			{
				seth -= value;
			}
		}
		/// <summary>
		/// Each interval colours the stretch from the previous interval's end (0 for the first) up
		/// to its own start; for example, blue 100–200 and green 300–400 draw blue 0–100, green
		/// 200–300, then orange-red from 400 to wMx.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				Graphics g = e.Graphics;
				g.DrawString("Начало интервала погружения", fn, Brushes.Black, 0, 0);
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Far;
				g.DrawString("Конец интервала погружения", fn, Brushes.Black, (int)e.Graphics.VisibleClipBounds.Right, 0, sf);
				g.DrawLine(new Pen(Color.Black, 2), 0, yMid, (int)e.Graphics.VisibleClipBounds.Right, yMid);
				int curvis = StartTime;
				int icurvis = 0;
				for (int i = 0; i < Intervals.Count; i++)
				{
					Interval j = Intervals[i];
					curvis = j.Start;
					Pen pan = new Pen(j.Color, 6);
					g.DrawLine(pan, TimeToX((float)icurvis), yMid, TimeToX((float)curvis), yMid);
					icurvis = (int)j.End;
				}
				g.DrawLine(new Pen(Color.OrangeRed, 6), TimeToX((float)icurvis), yMid, wMx, yMid);
				for (int i = 0; i < Intervals.Count; i++)
				{
					Interval j = Intervals[i];
					if (i != selindex)
						g.DrawEllipse(new Pen(j.Color, 3), TimeToX((float)j.Start), yMid - 8, 16, 16);
					else
						g.FillEllipse(new SolidBrush(j.Color), TimeToX((float)j.Start), yMid - 8, 16, 16);
				}
			}
			catch { }
		}
		/// <summary>
		/// Invalidate is posted through BeginInvoke, so this may be called from another thread, but
		/// the control's handle must already exist.
		/// </summary>
		public void ReDraw()
		{
			BeginInvoke(new MethodInvoker(delegate
			{
				Invalidate();
			}));
		}
		private void picBase_MouseMove(object sender, MouseEventArgs e)
		{
			float fcur;
			int tcur;
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				if (selindex < 0)
					return;
				fcur = e.X;
				tcur = (int)XToTime(e.X);
				if (IsTimeAllowed(tcur))
				{
					
					// Only the start moves; the interval keeps its end.
					Intervals[selindex].SetIntervals(tcur, Intervals[selindex].End);
					// Because of else-if, End is clamped only when Start was not clamped.
					if (Intervals[selindex].Start < StartTime)
					{
						Intervals[selindex].Start = StartTime;
					}
					else if (Intervals[selindex].End > EndTime)
					{
						Intervals[selindex].End = EndTime;
					}
					IsChanging = true;
					// The test uses the unclamped tcur. For example, with StartTime 0, dragging
					// the first handle to -50 sets its start to 0 and then removes the interval
					// anyway.
					if ((selindex > 0) && (tcur < Intervals[selindex - 1].Start))
					{
						Intervals.RemoveAt(selindex);
						selindex = -1;
						Invalidate();
						if (seth != null) seth(this, new IntervalsSetEventargs(Intervals.ToArray()));
						return;
					}
					if ((selindex == 0) && (tcur < StartTime))
					{
						Intervals.RemoveAt(selindex);
						selindex = -1;
						Invalidate();
						if (seth != null) seth(this, new IntervalsSetEventargs(Intervals.ToArray()));
						return;
					}
					Invalidate();
					if (seth != null) seth(this, new IntervalsSetEventargs(Intervals.ToArray()));
				}
			}
		}
		private void IntervalSelectorPicture_MouseUp(object sender, MouseEventArgs e)
		{
			IsDrag = false;
		}

		/// <summary>
		/// A hit is any handle within 8 pixels of the cursor; the loop runs to the end, so the last
		/// matching interval wins when handles overlap.
		/// </summary>
		private void IntervalSelectorPicture_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				IsDrag = false;
				selindex = -1;
				for (int i = 0; i < Intervals.Count; i++)
				{
					if ((e.X + 8 > TimeToX((float)Intervals[i].Start)) && (e.X - 8 < TimeToX((float)Intervals[i].Start)))
					{
						IsDrag = true;
						selindex = i;
					}
				}
			}

		}

		private void picBase_Resize(object sender, EventArgs e)
		{
		}

		private bool IsTimeAllowed(int time)
		{
			return true;
		}

		public void Init()
		{
			IsDrag = false;
			fn = this.Font;
			Intervals = new List<Interval>();
			// On a first call rangeLength is still 0, so this default interval spans 0 to 3600;
			// calling again replaces the list and attaches another handler.
			Intervals.Add(new Interval((int)(rangeLength ), (int)(rangeLength + 3600), Color.Blue));
			Cursor = Cursors.SizeWE;
			// yMid is fixed here from the height at Init time.
			yMid = (int)picBase.Height / 2;
			EventHandler h = delegate
			{
				// This is skipped while a drag is in progress, so the timeline geometry does not
				// change under the user.
				if (IsDrag == false)
				{
					rangeLength = EndTime - StartTime;
					wMx = picBase.Width;
					int hMx = picBase.Height;
					gr = Graphics.FromImage(new Bitmap((int)(hMx * 1.5), (int)(wMx)));
				}
			};
			// This needs MainForm.MyMainForm to be set before Init runs.
			MainForm.MyMainForm.OnChangeCurRanges += h;
		}

		private int TimeToX(float time)
        {
			return 0;
        }
		private float XToTime(int x)
        { return 0; }

		public IntervalSelectorPicture()
		{
			// Init is not called here; the owner must call it.
			InitializeComponent();
		}

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.picBase = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picBase)).BeginInit();
			this.SuspendLayout();
			this.picBase.BackColor = System.Drawing.Color.White;
			this.picBase.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picBase.Location = new System.Drawing.Point(0, 0);
			this.picBase.Name = "picBase";
			this.picBase.Size = new System.Drawing.Size(1080, 508);
			this.picBase.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picBase.TabIndex = 5;
			this.picBase.TabStop = false;
			this.picBase.MouseUp += new System.Windows.Forms.MouseEventHandler(this.IntervalSelectorPicture_MouseUp);
			this.picBase.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picBase_MouseMove);
			this.picBase.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IntervalSelectorPicture_MouseDown);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.picBase);
			this.Name = "IntervalSelectorPicture";
			this.Size = new System.Drawing.Size(1080, 508);
			this.Resize += new System.EventHandler(this.picBase_Resize);
			((System.ComponentModel.ISupportInitialize)(this.picBase)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}

	public class SetCurTimeEventargs : EventArgs
	{
		int time;
		public int Time
		{
			get
			{
				return time;
			}
			set
			{
				time = value;
			}
		}
		public SetCurTimeEventargs(int time)
		{
			this.time = time;
		}
	}
	public class IntervalsSetEventargs : EventArgs
	{
		Interval[] intervals;
		public Interval[] Intervals
		{
			get
			{
				return intervals;
			}
			set
			{
				intervals = value;
			}
		}
		public IntervalsSetEventargs(Interval[] intervals)
		{
			this.intervals = intervals;
		}
	}
	public class Interval
	{
		Color color;
		int start;
		int end;
		
		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
			}
		}
		public int Start
		{
			get
			{
				return start;
			}
			set
			{
				start = value;
			}
		}
		public int End
		{
			get
			{
			
				return end;
			}
			set
			{
				end = value;
			}
		}
		public Interval( int start, int end, Color color)
		{
			this.start = start;
			this.end = end;
			this.color = color;
		}
		public void SetIntervals(int start, int end)
		{
			this.start = start;
			this.end = end;
		}
	}
}
