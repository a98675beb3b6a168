/*
 * Holds one task read from a device as four 16-bit words: a start time, an end time, a time state
 * and a task state. The constructor unpacks the words, and the properties expose them for change.
 * ToString picks its format from the task state, adding the times and, for the two task-present
 * states, the time state and spans measured from now.
 */
using System;
using System.ComponentModel;

namespace Brideno.Plugins
{
    public class AKSTask
    {
        /// <summary>
        /// Values are cast straight from a device word, so each number must match the code the
        /// device sends. Any other word gives an unnamed value.
        /// </summary>
        public enum TaskState
        {
            [Description("Задание остановлено")]
            TaskStoped = 65520,

            [Description("Нет задания")]
            NoTask = 65535,

            [Description("Есть не выполненное задание")]
            HaskNewTask = 43605,

            [Description("Есть выполненное задание")]
            HasOldTask = 43981,
            
            [Description("Ошибка, начало задано позже, чем конец")]
            Error1 = 1,
            
            [Description("Ошибка, начало и конец совпадают")]
            Error2 = 2
        }

        /// <summary>
        /// Also cast from a raw word. The gaps between 1, 3 and 5 mean that words 2 and 4 give
        /// unnamed values.
        /// </summary>
        public enum TimeState
        {
            [Description("Задание не задано")]
            NoTask = 0,

            [Description("Время задания не подошло")]
            Waiting = 1,

            [Description("Идет выполнение задания")]
            Registring = 3,

            [Description("Время задания прошло")]
            Complited = 5
        }

        private DateTime _StartTime;
        private DateTime _EndTime;
        private TimeState _TaskTimeState;
        private TaskState _State;

        public override string ToString()
        {

            // Unnamed values and both error states fall through to the default branch, which
            // prints only the state.
            switch (State)
            {
                case TaskState.TaskStoped:
                    return $"{State}, {StartTime.ToShortTimeString()} - {EndTime.ToShortTimeString()}";
                case TaskState.NoTask:
                    return $"{State}";
                case TaskState.HaskNewTask:
                case TaskState.HasOldTask:
                    return $"{State}, {StartTime.ToShortTimeString()} - {EndTime.ToShortTimeString()} : {TaskTimeState} {StartTime - DateTime.Now} - {EndTime - DateTime.Now}";
                default:
                    return $"{State}";
            }
        }

        public bool Error
        {
            get
            {
                // Both named error states are 1 and 2, so this test is true for them. It is false
                // for any value of 7 or more, including the large named task states.
                return (int) State < 7;
            }
        }
        /// <summary>
        /// Needs at least four words. Each time word holds the hour in its high byte and the minute
        /// in its low byte, so 0x0A1E becomes 10:30. The date is fixed at 1 January of year 1, so
        /// only the time of day carries meaning. An hour above 23 or a minute above 59 makes the
        /// DateTime constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public AKSTask(ushort[] d)
        {
            _StartTime = new DateTime(1, 1, 1, d[0] >> 8, d[0] & 0xff, 0, 0);
            _EndTime = new DateTime(1, 1, 1, d[1] >> 8, d[1] & 0xff, 0, 0);

            // Neither cast checks its word against the named members.
            _TaskTimeState = (TimeState)d[2];
            _State = (TaskState)d[3];
        }

        public DateTime StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                _StartTime = value;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return _EndTime;
            }
            set
            {
                _EndTime = value;
            }
        }

        public TimeState TaskTimeState
        {
            get
            {
                return _TaskTimeState;
            }
            set
            {
                _TaskTimeState = value;
            }
        }

        public TaskState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }
        }

    }
}
