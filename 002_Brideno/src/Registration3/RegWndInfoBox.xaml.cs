/*
 * Contains two helpers. CurveChecketItem pairs a LineCurve with a bindable value and its display
 * text. MovementDetector is fed depth samples with their times through SetDepth. It raises
 * StartMoving when the depth moves beyond the allowed deviation, and StopMoving when a later
 * steady sample arrives more than StabTimeSec after the last movement.
 */
using System;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Registration3
{
    public class CurveChecketItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public CurveChecketItem(LineCurve c)
        {
            Curve = c;
        }
        public LineCurve Curve { get; set; }

        private Double _Value;
        /// <summary>
        /// The setter also notifies ValueStr, because that text is computed from Value and has no
        /// setter of its own.
        /// </summary>
        public Double Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(ValueStr));
            }

        }

        /// <summary>
        /// NaN shows as "--"; any other value is shown with three decimals, so 1.23456 gives
        /// "1.235".
        /// </summary>
        public String ValueStr
        {
            get
            {
                if (!Double.IsNaN(Value))
                    return Value.ToString("0.000");
                return "--";
            }
        }

        /// <summary>
        /// Uses two decimals and, unlike ValueStr, has no special case for NaN.
        /// </summary>
        public override String ToString()
        {
            return Curve.Name + " = " + Value.ToString("0.00") + " " + Curve.Unit;
        }


    }

    /// <summary>
    /// Детектор перемещения датчика
    /// </summary>
    public class MovementDetector
    {
        /// <summary>
        /// A change counts as movement only if it exceeds 2 from the last moving depth: starting at
        /// 100, a sample of 102 is still standing and 103 is movement. prevDepth changes only on
        /// movement, so small steps add up until they pass the limit.
        /// </summary>
        const Int64 depthDev = 2; //дискрет
        private Int32 _StabTimeSec = 5;
        /// <summary>
        /// Also resets the timer interval, which is given in milliseconds.
        /// </summary>
        public Int32 StabTimeSec
        {
            get { return _StabTimeSec; }
            set
            {
                _StabTimeSec = value;
                StayTimer.Interval = value * 1000;
            }
        }
        const Int32 StayTime = 3000;
        Int64 prevDepth;
        Boolean Moving;
        Boolean StayTimeElapsed;

        /// <summary>
        /// Created in a field initializer, so GlobalUI.UI must be available before a detector is
        /// constructed.
        /// </summary>
        ITimerUI StayTimer = GlobalUI.UI.CreateTimer(1000);
        DateTime LastTimeMooving = DateTime.Now;

        public event EventHandler<EventArgs> StartMoving;
        public event EventHandler<EventArgs> StopMoving;
        Boolean FirstTime = true;

        public MovementDetector()
        {
            StayTimer.Interval = StabTimeSec * 1000;
            StayTimer.Tick += OnStayTimer;
        }

        private void OnStayTimer(object sender, EventArgs e)
        {
            StayTimer.Stop();
            StayTimeElapsed = true;
        }

        public void SetDepth(Int64 depth, DateTime time)
        {
            // Times come from the caller, and the first call sets the base time and depth, so
            // the first depth alone does not raise StartMoving.
            if (FirstTime)
            {
                LastTimeMooving = time;
                prevDepth = depth;
                FirstTime = false;
            }

            if (Math.Abs(depth - prevDepth) > depthDev)
            {
                prevDepth = depth;

                if (!Moving)
                {
                    Moving = true;
                    StartMoving?.Invoke(this, EventArgs.Empty);
                }
                StayTimeElapsed = false;
                StayTimer.Stop();

                LastTimeMooving = time;
            }
            else
            {
                // Stopping is decided only here, on a steady sample. With StabTimeSec 5 and the
                // last movement at 10:00:00, a sample at 10:00:06 raises StopMoving. A sample at
                // 10:00:05 only starts the timer, and only if it is not already running.
                if (Moving)
                {
                    if ((time - LastTimeMooving).TotalSeconds > StabTimeSec)
                    {
                        Moving = false;
                        StopMoving?.Invoke(this, EventArgs.Empty);
                    }
                    else if (!StayTimer.Enabled) // если уже не отсчитывается
                    {
                        StayTimer.Start();
                    }
                }
            }
        }
    }

}
