using Brideno.WinForms;
using Registration3;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;

namespace Registration3
{
    /// <summary>
    /// Детектор перемещения на базе данных о глубине и времени
    /// </summary>
    public class MovementDetector
    {
        private System.Windows.Forms.Timer _timer;
        private bool _isStab;
        private int _stabTimeSec = 5;
        private DateTime _lastEventTime;
        /// <summary>
        /// _lastDepth is taken from the first reading, so that reading alone does not raise
        /// StartMoving.
        /// </summary>
        private bool _isFirst = true;
        private bool _isMoving;
        private long _lastDepth;

        /// <summary>
        /// Событие начала перемещения
        /// </summary>
        public event EventHandler<EventArgs> StartMoving;

        /// <summary>
        /// Событие конец перемещения
        /// </summary>
        public event EventHandler<EventArgs> StopMoving;

        // Время для определения начала и конца перемещения
        public int StabTimeSec {
            get { return _stabTimeSec; }
            set {
                _stabTimeSec = value;
                // Timer interval is in milliseconds; zero or negative values make Interval throw,
                // and values above about 2147483 seconds overflow the int.
                _timer.Interval = value * 1000;
            }
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        public MovementDetector()
        {
            _timer = new System.Windows.Forms.Timer();
            _stabTimeSec = 5;
            _lastEventTime = DateTime.Now;
            _isFirst = true;
            _timer.Interval = StabTimeSec * 1000;
            _timer.Tick += _timer_Tick;
        }

        /// <summary>
        /// Fires once per settling period; only marks stability.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            _timer.Stop();
            _isStab = true;
        }

        /// <summary>
        /// Передать данные о глубине и времени для отслеживания перемещения
        /// </summary>
        /// <param name="depth">Глубина</param>
        /// <param name="time">Время последнего измерения</param>
        public void SetDepth(long depth, DateTime time)
        {
            // При первом вызове запоминаем время
            if (_isFirst)
            {
                _lastEventTime = time;
                _lastDepth = depth;
                _isFirst = false;
            }

            // Проверка, что глубина изменилась более чем на 2
            if (Math.Abs(depth - _lastDepth) <= 2)
            {
                if (!_isMoving)
                {
                    return;
                }

                // Moving is only ended by a later steady reading whose time is more than
                // StabTimeSec after the last change; the timer alone never raises StopMoving.
                // Example: change at 10:00:00, StabTimeSec 5, steady reading at 10:00:06 raises
                // StopMoving.
                TimeSpan tsToTime = time - _lastEventTime;

                // Если время с последнего изменения не превышает StabTimeSec, ожидаем стабилизации
                if (tsToTime.TotalSeconds <= StabTimeSec)
                {
                    if (!_timer.Enabled)
                    {
                        _timer.Start();         // Запускаем таймер для определения конца перемещения
                    }
                    return;
                }

                _isMoving = false;
                StopMoving?.Invoke(this, EventArgs.Empty);
                return;
            }

            _lastDepth = depth;

            // Начало перемещения
            if (!_isMoving)
            {
                _isMoving = true;
                StartMoving?.Invoke(this, EventArgs.Empty);
            }
            _isStab = false;                // Сбрасываем флаг стабильности
            _timer.Stop();
            // Each noticeable change restarts the settling period from this reading's own time,
            // not the clock.
            _lastEventTime = time;
        }
    }
}
