/*
 * Adapts a WPF DispatcherTimer to ITimerUI and re-raises its ticks as Tick on the dispatcher
 * thread that created it. Interval is in milliseconds.
 */
using Brideno;
using System;
using System.Windows.Threading;

namespace BrineNor
{
    public class TimerWPF : ITimerUI
    {
        private DispatcherTimer? Timer;
        public TimerWPF(int interval)
        {
            Timer = new DispatcherTimer();
            Timer.Interval = TimeSpan.FromMilliseconds(interval);
            Timer.Tick += Timer_Tick;            
        }

        private void Timer_Tick(object? sender, EventArgs e)
        {           
           Tick?.Invoke(this, EventArgs.Empty);            
        }

        public event EventHandler<EventArgs>? Tick;

        /// <summary>
        /// Reports false when no timer exists.
        /// </summary>
        public bool Enabled => Timer?.IsEnabled ?? false;

        public int Interval { get => (int)Timer.Interval.TotalMilliseconds; set => Timer.Interval = TimeSpan.FromMilliseconds(value); }
      
        public void Start()
        {
            Timer?.Start();
        }
        public void Stop()
        {
            Timer?.Stop();
        }

        /// <summary>
        /// Stops the timer during finalisation and swallows any exception, since an exception
        /// escaping a finalizer ends the process.
        /// </summary>
        ~TimerWPF()
        {
            try
            {
                if (Timer != null)
                {
                    Timer.Stop();
                }
            }
            catch
            {
            }
        }
    }
}
