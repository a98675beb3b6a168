/*
 * Routes progress reporting through static delegates that a host registers through
 * RegisterExternalProgressControl, so any code can show, update, caption and close a progress
 * window without holding a reference to it. Every forwarding method checks its delegate first and
 * does nothing, or returns false, until the matching callback is registered. GetProgressReporter
 * wraps SetValue and Canceling for callers that take a ProgressReporter. The Async variants do
 * their work synchronously and return tasks that are already completed.
 */
using System.Threading.Tasks;
using System;
using System.Drawing.Drawing2D;

namespace Brideno
{
    public abstract class Progress
    {
        public static ProgressReporter GetProgressReporter()
        {
            // The lambdas read the static members at call time, so a reporter created before
            // registration starts forwarding once callbacks are registered.
            return new ProgressReporter()
            {
                ReportProgress = (prercent) => SetValue(prercent),
                IsCanceling = () => Canceling
            };
        }


        private static Func<string, bool> b_show;
        private static Action b_close;

        private static Action<int> b_set_val;
        private static Action<string> b_set_info_text;
        private static Action<string> b_set_caption;

        private static Func<bool> b_canceling;
        private static Action<bool> b_set_mode;
        private static Action<int> b_set_global_value;
        private static Action b_disable_cancel;

        /// <summary>
        /// Calling this again replaces every callback, and the two optional ones are set back to
        /// null when they are omitted.
        /// </summary>
        public static void RegisterExternalProgressControl(Func<string, bool> show, Action close,
                Action<int> setVal, Action<string> setInfoText, Action<string> setCaption, Func<bool> canceling,
                Action<bool> setMode, Action<int> setGlobalValue = null, Action disableCancel = null)
        {
            b_set_global_value = setGlobalValue;
            b_disable_cancel = disableCancel;
            b_show = show;
            b_close = close;
            b_set_val = setVal;
            b_set_info_text = setInfoText;
            b_set_caption = setCaption;
            b_canceling = canceling;
            b_set_mode = setMode;
        }


        /// <summary>
        /// With no canceling callback registered there is no way to ask for a cancel, so this reads
        /// false.
        /// </summary>
        public static bool Canceling => b_canceling != null ? b_canceling() : false;
        public static void SetMode(bool active)
        {
            if (b_set_mode == null)
                return;

            b_set_mode(active);
        }
        public static bool ShowActive(string caption) => Show(caption, true);
        public static bool Show(string caption, bool active = false)
        {
            if (b_show == null)
                return false;

            bool ret = b_show(caption);
            // Goes through SetMode, so an active Show skips the mode switch when setMode is not
            // registered.
            if (active)
                SetMode(true);
            return ret;
        }

        /// <summary>
        /// With canCancel false the window's cancel is turned off.
        /// </summary>
        public static bool Show(string caption, bool active, bool canCancel)
        {
            // Cancel is disabled after the window is shown, and it is still disabled when show is
            // not registered and Show returns false.
            bool ret = Show(caption, active);
            if (!canCancel)
                b_disable_cancel?.Invoke();
            return ret;
        }

        public static Task<bool> ShowAsync(string caption, bool active = false, bool canCancel = true) => Task.FromResult(Show(caption, active, canCancel));

        public static void SetGlobalValue(int percent) => b_set_global_value?.Invoke(percent);

        public static void SetGlobalValue(decimal curent, decimal count) => SetGlobalValue(CalcPercent(curent, count));

        public static Task CloseAsync()
        {
            Close();
            return Task.CompletedTask;
        }

        public static Task SetValueAsync(int percent)
        {
            SetValue(percent);
            return Task.CompletedTask;
        }

        public static Task SetValueAsync(decimal curent, decimal count) => SetValueAsync(CalcPercent(curent, count));

        /// <summary>
        /// Writes an empty line and the caption to the console whether or not a caption callback is
        /// registered.
        /// </summary>
        public static void SetCaption(string caption) { SetCaption(caption, false); Console.WriteLine(); Console.WriteLine(caption); }
        public static void SetCaption(string caption, bool promptly)
        {
            if (b_set_caption == null)
                return; //ProgretFrom ещё не инициализирован или это не sti_console

            b_set_caption(caption);

        }

        public static Task SetInfoTextAsync(string txt)
        {
            SetInfoText(txt);
            return Task.CompletedTask;
        }

        public static void SetInfoText(string txt)
        {
            if (b_set_info_text == null)
                return; //ProgretFrom ещё не инициализирован или это не sti_console

            b_set_info_text(txt);
        }

        /// <summary>
        /// Holds the last percent passed in and starts at 0, so SetValue(0) before any other value
        /// never reaches the callback.
        /// </summary>
        private static int m_currect_percent = 0;
        public static void SetValue(int percent)
        {
            // Repeated values are dropped, so callers can report on every step cheaply. The cache
            // is updated before the null check, so a value sent while no callback is registered is
            // still remembered, and a later identical call is skipped.
            if (percent != m_currect_percent)
            {
                m_currect_percent = percent;

                if (b_set_val == null)
                    return; //ProgretFrom ещё не инициализирован или это не sti_console

                b_set_val(percent);
            }
        }
        public static void SetValue(decimal curent, decimal count) => SetValue(CalcPercent(curent, count));

        /// <summary>
        /// Decimal division, then the cast truncates toward zero: 3 of 8 gives 37.5 and returns 37.
        /// A count of 0 throws DivideByZeroException, and results outside 0 to 100 are not clamped.
        /// </summary>
        public static int CalcPercent(decimal curent, decimal count) => (int)(100M * curent / (count));

        public static void Close()
        {
            if (b_close == null)
                return; //ProgretFrom ещё не инициализирован или это не sti_console

            b_close();
        }

    }

}
