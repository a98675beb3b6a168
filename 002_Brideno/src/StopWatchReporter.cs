using System;
using System.Diagnostics;
using System.Text;

namespace Brideno
{
    /// <summary>
    /// Builds a text report of time spent per named phase using one running stopwatch.
    /// </summary>
    public class StopWatchReporter
    {
        private Stopwatch Stopwatch = new Stopwatch();
        private StringBuilder _Report = new StringBuilder();

        // Отчёт
        public string Report { get { return this._Report.ToString(); } }

        // текущее состояние
        string Action = "";

        // стартует или переключает таймер на новое состояние
        public void Start(string action)
        {
            this.Stopwatch.Start();
            this.Action = action;
        }

        // Закрывает предыдущее состояние и переключает
        public void Stop(string nextAction)
        {
            // Writes the current phase to the report before switching, so phases are reported in
            // call order.
            this.Stop();

            this.Start(nextAction);
        }

        // Окончательный стоп. Закрывает последнее состояние, закрывает общий таймер
        public void Stop()
        {
            this.Stopwatch.Stop();

            // The stopwatch is never reset, so ms is cumulative and the phase time is the
            // difference from PrevTime. For example, 500 then 800 gives a phase of 300 ms.
            var ms = this.Stopwatch.ElapsedMilliseconds;

            this._Report.AppendLine(String.Format("{0}: {1} мс [общее: {2} мс]", this.Action, ms - this.PrevTime, ms));

            this.PrevTime = this.Stopwatch.ElapsedMilliseconds;
        }

        long PrevTime = 0;
    }
}
