/*
 * Turns a stream of time-stamped depth samples into start and stop events. A jump of more than 2
 * units from the reference depth raises StartMoving. Once moving, a sample that arrives more than
 * StabTimeSec seconds after the last jump raises StopMoving. Stopping is judged from the sample
 * times passed to SetDepth, so it happens only when a further sample arrives.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MovementDetector
    {
        public event EventHandler<EventArgs> StartMoving = null;
        public event EventHandler<EventArgs> StopMoving = null;

        /// <summary>
        /// Reference depth, updated only on a jump, so small steps add up against it: 100, 101,
        /// 102, 103 triggers at 103.
        /// </summary>
        Int64 currDepth = 0;

        bool Moving = false;
        Timer tm;
        int stabTime = 5;
        bool stab = false;
        DateTime timeStab = DateTime.Now;
        bool IsFirst = true;

        public int StabTimeSec
        {
            get { return stabTime; }
            set 
            {
                stabTime = value;
                // Keeps the timer interval in milliseconds in step with the seconds value.
                tm.Interval = value * 1000;
            }
        }

        public MovementDetector()
        {
            tm = new Timer();
            tm.Interval = StabTimeSec * 1000;
            tm.Tick += (a,b) => 
            {
                tm.Stop();
                stab = true;
            };
        }

        public void SetDepth(Int64 depth,DateTime time)
        {
            // The first sample only sets the reference depth and time stamp, so it can never start
            // movement.
            if (IsFirst == true)
            {
                timeStab = time;
                currDepth = depth;
                IsFirst = false;
            }

            // Example: with reference 100, sample 103 gives 3 > 2 and counts as movement, while
            // 102 does not.
            if ( Math.Abs(depth - currDepth) > 2)
            {
                currDepth = depth;
                if (Moving == false)
                {
                    Moving = true;
                    if (StartMoving != null)
                        StartMoving(this, EventArgs.Empty);
                }
                stab = false;
                tm.Stop();
                // Restarting the stability clock on every jump means StopMoving needs StabTimeSec
                // seconds of samples without a jump.
                timeStab = time;
                return;
            }

            if (Moving == false) 
                return;
            var diff = (time - timeStab);
            // With StabTimeSec 5, a jump at t=0 s followed by a quiet sample at t=6 s gives 6 > 5
            // and ends movement.
            if ( diff.TotalSeconds > StabTimeSec )
            {
                Moving = false;
                if ( StopMoving != null )
                    StopMoving(this, EventArgs.Empty);
                return;
            }
            if (tm.Enabled == true) 
                return;
            tm.Start();
        }
    }
}
