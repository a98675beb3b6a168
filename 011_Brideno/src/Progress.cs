#pragma warning disable 1591

using System;
using System.Windows.Forms;

namespace Brideno
{

    /// <summary>
    ///  тут немного методов, которые почему-то лень было сделать досупными на Vb.Net
    /// </summary>
    public static class CsMethods
    {
        /// <summary>
        ///  тут немного методов
        /// </summary>
        /// <param name="o"></param>
        /// <param name="v"></param>
        public static void CheckBoxSetChecked__(CheckBox o, bool v)
        {
            o.Checked = v;
        }

        public static DialogResult CommonDialog_ShowDialog__(CommonDialog o)
        {
            return o.ShowDialog();
        }

        public static void Timer_Start__(Timer o)
        {
            o.Start();
        }
        public static void Timer_Stop__(Timer o)
        {
            o.Stop();
        }

        /// <summary>
        ///  тут немного методов
        /// </summary>
        /// <param name="val"></param>
        /// <param name="percent"></param>
        /// <returns></returns>
        public static decimal CalcDecimal(decimal val, decimal percent)
        {
            // Takes a percentage of val, e.g. val 250 and percent 12 give 250 * 12 / 100 = 30.
            // Decimal arithmetic keeps the fraction, so 7 and 15 give 1.05 rather than 1.
            return val* percent / 100M;
        }
    }


    /// <summary>
    /// реализует функции по использованию строки состояния Explorer'а для отображения индикатора длительных операций
    /// </summary>
    public static class Progress
    {

        /// <summary>
        /// The getter always returns true and the setter discards the value, so callers cannot
        /// switch the mode off.
        /// </summary>
        public static bool TimerMode
        {
            get
            {
                return true;
            }
            set { }
        }

        /// <summary>
        /// Intervals and handlers are wired once here, before any member of the class is first
        /// used, so later code can simply start or stop the timers.
        /// </summary>
        static Progress()
        {
            // The short timer ticks every 100 ms and the long one every 200 ms. Both are Windows
            // Forms timers, so their Tick handlers run on the UI thread that pumps messages.
            fsTimer.Interval = 100;
            fsTimer.Tick += fsTimer_Tick;
            fTimer.Interval = 200;
            fTimer.Tick += fTimer_Tick;
        }

        /// <summary>
        ///  Активна ли прогресс.
        /// </summary>
        public static bool Active
        {
            // Always reports active, whatever is assigned, so code that waits for the indicator to
            // become inactive will never see false.
            get { return true; }
            set { }
        }

        /// <summary>
        ///  Отменено ли
        /// </summary>
        public static bool Canceling
        {
            // Always true, so a loop that stops when Canceling is set ends on its first check.
            get { return true; }
        }

        /// <summary>
        /// Показывает индикатор прогресса
        /// </summary>
        /// <param name="caption">Заголовок окна</param>
        public static bool Show(string caption)
        {
            // Always returns true, and nothing is shown or stored from the caption.
            return true;
        }

        /// <summary>
        /// Показывает индикатор прогресса
        /// </summary>
        /// <param name="caption">Заголовок окна</param>
        /// <param name="promptly">promptly</param>
        public static bool Show(string caption, bool promptly)
        {
            // Returns true for either value of promptly, just like the one-argument overload.
            return true;
        }


        /// <summary>
        /// Устанавливает заголовок окна индикатора прогресса
        /// </summary>
        /// <param name="caption">заголовок окна индикатора прогресса</param>
        public static void SetCaption(string caption)
        {
        }

        /// <summary>
        /// Устанавливает заголовок окна индикатора прогресса
        /// </summary>
        /// <param name="caption">Заголовок окна индикатора прогресса</param>
        /// <param name="promptly">оперативный или с задержкой апдейтин</param>
        public static void SetCaption(string caption, bool promptly)
        {
        }

        /// <summary>
        /// Устанавливает текст окна индикатора прогресса
        /// </summary>
        /// <param name="txt">txt</param>
        public static void SetInfoText(string txt)
        {
        }

        /// <summary>
        /// Устанавливает текст окна индикатора прогресса
        /// </summary>
        /// <param name="txt">txt</param>
        public static void SetInfoTextInvoke(string txt)
        {
        }

        /// <summary>
        /// Устанавливает прогресс индикатора в процентах
        /// </summary>
        /// <param name="percent">значение в процентах</param>
        public static void SetValue(int percent)
        {
        }

        /// <summary>
        /// SetValueInvoke
        /// </summary>
        /// <param name="curent">значение</param>
        /// <param name="count">count</param>
        public static void SetValueInvoke(decimal curent, decimal count)
        {

        }

        /// <summary>
        /// Устанавливает прогресс индикатора в процентах для достижения конкретного значения
        /// </summary>
        /// <param name="curent">текущее значение</param>
        /// <param name="count">максимальное значение прогресса</param>
        public static void SetValue(decimal curent, decimal count)
        {
        }

        /// <summary>
        /// Вызывается при необходимости принудительного закрытия окна индикатора прогресса.
        /// Обычно, вызывается после {@link Progress#Show}
        /// </summary>
        public static void Close()
        {
        }

        /// <summary>
        /// The long timer, paired with the short timer fsTimer below.
        /// </summary>
        private static Timer fTimer = new Timer();

        /// <summary>
        ///  Короткий таймер
        /// </summary>
        private static Timer fsTimer = new Timer();

        /// <summary>
        /// Counter and state fields that the members above neither read nor write.
        /// </summary>
        private static int fTimerCounter = 0;

        //  Активна ли прогресс.
        private static bool isActive = false;

        private static bool fCanceling = false;

        /// <summary>
        /// Dialog reference that stays null, since nothing assigns it.
        /// </summary>
        private static ProgressIndicatorDlg frmPid;

        private static string fCaption = "";

        private static int fpValue = 0;



        /// <summary>
        /// The short timer tick currently does nothing.
        /// </summary>
        private static void fsTimer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The long timer tick currently does nothing.
        /// </summary>
        private static void fTimer_Tick(object sender, EventArgs e)
        {}

        private static void InitTimer() 
        {}

        #pragma warning restore 1591
    }
}
