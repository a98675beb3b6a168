using System;

namespace Brideno
{
    /// <summary>
    /// Callbacks the caller fills in; any of them may be left null.
    /// </summary>
    public class ProgressReporter
    {
        /// <summary>
        /// Устанавливает текущий процент загрузки
        /// </summary>
        public Action<int> ReportProgress { get; set; }

        /// <summary>
        /// Возвращает True если пользователь нажал Cancel
        /// </summary>
        public Func<bool> IsCanceling { get; set; }

        /// <summary>
        /// Устанавливает заголовок вместе с процентом загрузки
        /// </summary>
        public Action<string> SetCaption { get; set; }

        /// <summary>
        /// Устанавливает текст по центру таблички
        /// </summary>
        public Action<string> SetInfoText { get; set; }
    }
}
