using System;

namespace Brideno.Plugins
{
    #region Класс задания для АКС

    /// <summary>
    /// Класс задания для АКС
    /// </summary>
    public class AKSTask
    {
        /// <summary>
        /// Возможные состояния задания
        /// </summary>
        public enum TaskState
        {
            /// <summary>
            /// Остановленное задание
            /// </summary>
            [System.ComponentModel.Description("Задание остановлено")]
            TaskStoped = 0xFFF0,
            /// <summary>
            /// Нет задания
            /// </summary>
            [System.ComponentModel.Description("Нет задания")]
            NoTask = 0xFFFF,
            /// <summary>
            /// Есть задание, которое не было выполненно
            /// </summary>
            [System.ComponentModel.Description("Есть не выполненное задание")]
            HaskNewTask = 0xAA55,
            /// <summary>
            /// Есть задание, которое было выполненно
            /// </summary>
            [System.ComponentModel.Description("Есть выполненное задание")]
            HasOldTask = 0xABCD,
            /// <summary>
            /// Состояние на ошибку
            /// </summary>
            [System.ComponentModel.Description("Ошибка, начало задано позже, чем конец")]
            Error1 = 0x0001,
            /// <summary>
            /// Состояние на ошибку
            /// </summary>
            [System.ComponentModel.Description("Ошибка, начало и конец совпадают")]
            Error2 = 0x0002
        };
        /// <summary>
        /// Возможные состояния времени задания
        /// </summary>
        public enum TimeState
        {
            /// <summary>
            /// Время задания не задано
            /// </summary>
            [System.ComponentModel.Description("Задание не задано")]
            NoTask = 0,
            /// <summary>
            /// Время до старта задания
            /// </summary>
            [System.ComponentModel.Description("Время задания не подошло")]
            Waiting = 1,
            /// <summary>
            /// Время запуска задания
            /// </summary>
            [System.ComponentModel.Description("Идет выполнение задания")]
            Registring = 3,
            /// <summary>
            /// Время задания закончилось
            /// </summary>
            [System.ComponentModel.Description("Время задания прошло")]
            Complited = 5
        };
        /// <summary>
        /// Состояние выполнения задания
        /// </summary>
        private TaskState state;
        /// <summary>
        /// Состояние времени задания
        /// </summary>
        private TimeState timeState;
        /// <summary>
        /// Время начала задания
        /// </summary>
        private DateTime startTime;
        /// <summary>
        /// Время окончания задания
        /// </summary>
        private DateTime endTime;

        /// <summary>
        /// Readable summary: the task state on the first line, then the time state, then the start
        /// and end times. For NoTask only the state line is produced, because the times were never
        /// read from the buffer.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine(Brideno.EnumTypeConverter.GetEnumName(State));
            if (State == TaskState.NoTask)
                return sb.ToString();

            // A stopped task shows its start and end times but no time state.
            if (State != TaskState.TaskStoped)
                sb.AppendLine(Brideno.EnumTypeConverter.GetEnumName(TaskTimeState));

            sb.AppendLine("Задание на " + StartTime.ToShortDateString() + " в " +
                          StartTime.ToLongTimeString());
            sb.AppendLine("по " + EndTime.ToShortDateString() + " в " + EndTime.ToLongTimeString());

            return sb.ToString();
        }
        /// <summary>
        /// Возможна ошибка в установлении задания
        /// </summary>
        public bool Error
        {
            get
            {
                // Only Error1 and Error2 count as errors; TaskStoped and NoTask are ordinary
                // states.
                if ((State == TaskState.Error1) || (State == TaskState.Error2))
                    return true;
                else
                    return false;
            }
        }
        #region Конструкторы и свойства

        /// <summary>
        /// Конструктор загрузки задания из буфера от сервера старта-стопа
        /// </summary>
        /// <param name="d">
        /// Данные задания
        /// </param>
        public AKSTask(UInt16[] d)
        {
            // Layout of the server buffer: d[2] is the task state, d[3] the time state, d[4..9]
            // the start time and d[10..15] the end time, each as year, month, day, hour, minute,
            // second. Words d[0] and d[1] are not read here. For NoTask the buffer needs only
            // three words.
            State = (TaskState)d[2];
            // With NoTask the time state and times keep their defaults: TimeState.NoTask and
            // DateTime.MinValue.
            if (State == TaskState.NoTask)
                return;
            // The cast keeps any word value, even one that no TimeState member defines.
            TaskTimeState = (TimeState)d[3];
            // An out-of-range field, such as month 0 or hour 24, makes the DateTime constructor
            // throw ArgumentOutOfRangeException. A buffer shorter than 16 words throws
            // IndexOutOfRangeException.
            StartTime = new DateTime(d[4], d[5], d[6], d[7], d[8], d[9]);
            EndTime = new DateTime(d[10], d[11], d[12], d[13], d[14], d[15]);
        }

        /// <summary>
        /// Время начала задания
        /// </summary>
        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        /// <summary>
        /// Время окончания задания
        /// </summary>
        public DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }

        /// <summary>
        /// Состояние задания
        /// </summary>
        public TimeState TaskTimeState
        {
            get { return timeState; }
            set { timeState = value; }
        }

        /// <summary>
        /// Состояние задания
        /// </summary>
        public TaskState State
        {
            get { return state; }
            set { state = value; }
        }

        #endregion
    }

    #endregion
}
