/*
 * Times an interval with a Stopwatch: Start creates and starts it, and Finish stops it and returns
 * seconds, or 0 if Start never ran. FinishAndShowTime shows the elapsed milliseconds in a message
 * box.
 */
using System;
using System.Threading.Tasks;

namespace Brideno
{
    public class PerfCounter
    {
        /// <summary>
        /// -1 means not started; Start sets it to 0, and it serves only as that flag.
        /// </summary>
        long _start = -1;

        System.Diagnostics.Stopwatch _reporter;

        public void Start()
        {
            this._start = 0;

            this._reporter = new System.Diagnostics.Stopwatch();
            this._reporter.Start();
        }

        

        public float Finish()
        {
            if(this._start == -1)
            {
                return 0;
            }
            this._reporter.Stop();

            var wds = _reporter.ElapsedMilliseconds / 1000.0f;

            return wds;
        }

        public async Task FinishAndShowTime()
        {
            float sd = (float)Finish();
            sd = sd * 1000.0f;
            await GlobalUI.UI.ShowMessageBoxAsync(sd.ToString(), "PerfCounter");

        }
    }
}
