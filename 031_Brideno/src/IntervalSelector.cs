/*
 * Keeps two start/end time intervals in step between four numeric boxes and the
 * IntervalSelectorPicture IntSel. Changes typed into the boxes are pushed into IntSel.Intervals,
 * and changes made in the picture come back through its IntervalsSet event. Both paths raise
 * IntervalsChanged. MouseChangingMode stops box updates that come from the picture from being sent
 * back to it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno
{
    public partial class IntervalSelector : UserControl
    {
        List<NumericUpDown> Numerics = new List<NumericUpDown>();
        public IntervalSelector() : base()
        {
            this.InitializeComponent();
            this.IntSel.SetCurTime += new EventHandler<SetCurTimeEventargs>(this.SetCurTime);
            this.IntSel.IntervalsSet += new EventHandler<IntervalsSetEventargs>(this.IntervalsSet);
            // Pushes the designer's default box values into the picture before any user edits. It
            // runs before Numerics is filled, which matters only to SetParams.
            this.NumericsToPictureIntervals();
            this.Numerics.Add(this.Int1Start);
            this.Numerics.Add(this.Int1End);
            this.Numerics.Add(this.Int2Start);
            this.Numerics.Add(this.Int2End);
        }

        /// <summary>
        /// Applies the same step and time range to all four boxes and to the picture. For example,
        /// delta 2, startTime 100 and WaveLengthMks 8000 give a range of 100..8100.
        /// </summary>
        public void SetParams(int delta, int startTime, int WaveLengthMks)
        {
            foreach (NumericUpDown numeric in this.Numerics)
            {
                numeric.Increment = delta;
                numeric.Minimum = startTime;
                numeric.Maximum = WaveLengthMks + startTime;
            }
            this.IntSel.StartTime = startTime;
            this.IntSel.EndTime = startTime + WaveLengthMks;
            this.IntSel.Invalidate();
        }

        public Interval[] Intervals
        {
            get
            {
                return this.IntSel.Intervals.ToArray();
            }
            set
            {
                this.IntervalsToNumerics(value);
            }
        }

        /// <summary>
        /// Each start box becomes the minimum of its end box, and each end box the maximum of its
        /// start box, so a start can never pass its end. The intervals are then copied into the
        /// picture and reported.
        /// </summary>
        private void Numerics_ValueChanged(object sender, EventArgs e)
        {
            if (this.MouseChangingMode) return;

            NumericUpDown Numeric = sender as NumericUpDown;
            if (Numeric == this.Int1Start) { this.Int1End.Minimum = Numeric.Value; }
            if (Numeric == this.Int1End) { this.Int1Start.Maximum = Numeric.Value; }
            if (Numeric == this.Int2Start) { this.Int2End.Minimum = Numeric.Value; }
            if (Numeric == this.Int2End) { this.Int2Start.Maximum = Numeric.Value; }

            this.NumericsToPictureIntervals();

            this.IntervalsChanged?.Invoke(this, new IntervalsSetEventargs(this.IntSel.Intervals.ToArray()));
        }

        /// <summary>
        /// Assumes IntSel.Intervals holds at least two entries.
        /// </summary>
        private void NumericsToPictureIntervals()
        {
            this.IntSel.Intervals[0].Start = (int)this.Int1Start.Value;
            this.IntSel.Intervals[0].End = (int)this.Int1End.Value;
            this.IntSel.Intervals[1].Start = (int)this.Int2Start.Value;
            this.IntSel.Intervals[1].End = (int)this.Int2End.Value;
            this.IntSel.Init();
        }
        /// <summary>
        /// A negative time clears the label; otherwise it shows the time with a unit suffix.
        /// </summary>
        private void SetCurTime(object sender, SetCurTimeEventargs e)
        {
            if (e.Time >= 0)
            {
                this.CurrentTimeLabel.Text = e.Time.ToString() + " мс";
            }
            else
            {
                this.CurrentTimeLabel.Text = "";
            }
        }

        public String Caption
        {
            get { return this.Main_groupBox.Text; }
            set { this.Main_groupBox.Text = value; }
        }

        public event EventHandler<IntervalsSetEventargs> IntervalsChanged;

        /// <summary>
        /// Each start box gets its Maximum set before its Value, and each end box its Minimum, so a
        /// value is not checked against an outdated limit from its partner. When this is called
        /// from the Intervals setter, each change also fires Numerics_ValueChanged.
        /// </summary>
        private void IntervalsToNumerics(Interval[] intervals)
        {
            this.Int1Start.Maximum = intervals[0].End;
            this.Int1Start.Value = intervals[0].Start;
            this.Int1End.Minimum = intervals[0].Start;
            this.Int1End.Value = intervals[0].End;
            this.Int2Start.Maximum = intervals[1].End;
            this.Int2Start.Value = intervals[1].Start;
            this.Int2End.Minimum = intervals[1].Start;
            this.Int2End.Value = intervals[1].End;
        }

        /// <summary>
        /// The flag makes the ValueChanged events raised by IntervalsToNumerics return early.
        /// Without it, every box change would be sent back to the picture and IntervalsChanged
        /// would fire again for each box.
        /// </summary>
        private void IntervalsSet(object sender, IntervalsSetEventargs e)
        {
            this.MouseChangingMode = true;
            this.IntervalsChanged?.Invoke(this, e);
            this.IntervalsToNumerics(e.Intervals);
            this.MouseChangingMode = false;
        }
    }
}
