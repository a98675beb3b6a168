using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    /// Класс для вычисления времени выполнения кода
    /// </summary>
    public class PerfCounter
    {
        /// <summary>
        /// Raw counter ticks taken by Start; Finish measures from here.
        /// </summary>
        private long startTime;

        #region KernelFunctions

        [DllImport("kernel32.dll")]
        static extern bool QueryPerformanceCounter(ref long v);

        [DllImport("kernel32.dll")]
        static extern bool QueryPerformanceFrequency(ref long v);

        #endregion

        /// <summary>
        /// Вызывается для начала вычисления
        /// </summary>
        public void Start()
        {
            QueryPerformanceCounter(ref startTime);
        }

        /// <summary>
        /// Заканчивает вычисления
        /// </summary>
        /// <returns>Время в секундах</returns>
        public float Finish()
        {
            long endTime = 0;
            long f = 0;

            QueryPerformanceCounter(ref endTime);
            QueryPerformanceFrequency(ref f);

            // Ticks divided by ticks per second gives seconds. Example: 5,000,000 ticks at
            // 10,000,000 per second gives 0.5. Without a prior Start, startTime is 0 and the
            // result is time since the counter's origin.
            return (float)((double)(endTime - startTime) / f);
        }

        /// <summary>
        /// Выводит результат вычисления в messageBox
        /// </summary>
        public void FinishAndShowTime()
        {
            // Calls Finish, so the elapsed time keeps counting up to the moment the box opens.
            MessageBox.Show(this.Finish().ToString(), "Time");
        }
    }
}
