/*
 * Shows the state of the last Horiz recording task. UpdateTime reads the task's start and stop
 * times from a task file, picks a HorizNotifyState from the current clock, and fills the bindable
 * time and date strings. Assigning State runs UpdateState only when the value changes. UpdateState
 * then derives the status text, color, visibility flags and TopMost from that state. Every
 * bindable setter raises PropertyChanged through OnPropertyChanged.
 */
using System;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Brideno;
using Brideno.Registrators.Horiz;

namespace BrineNor.Horiz
{
    public class HorizNotifyWindowModel :  INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling setter's name, so the setters below
        /// can call this without arguments.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        HorizNotifyState _State;
        /// <summary>
        /// Assigning an equal value does nothing, so Status, StatusColor and the flags are
        /// recomputed only on a real change. No PropertyChanged is raised for State itself.
        /// </summary>
        public HorizNotifyState State
        {
            get
            {
                return _State;
            }
            set
            {
                HorizNotifyState old = _State;
                _State = value;
                if (value != old)
                    UpdateState();
            }
        }


        bool _TimeLeftVisible = false;
        public bool TimeLeftVisible
        {
            get
            {
                return _TimeLeftVisible;
            }
            set
            {
                _TimeLeftVisible = value;
                OnPropertyChanged();
            }
        }

        bool _TaskVisible = false;
        public bool TaskVisible
        {
            get
            {
                return _TaskVisible;
            }
            set
            {
                _TaskVisible = value;
                OnPropertyChanged();
            }
        }

        string _Status;
        public string Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
                OnPropertyChanged();
            }
        }

        string _StatusColor;
        public string StatusColor
        {
            get
            {
                return _StatusColor;
            }
            set
            {
                _StatusColor = value;
                OnPropertyChanged();
            }
        }

        bool _TopMost = false;
        public bool TopMost
        {
            get
            {
                return _TopMost;
            }
            set
            {
                _TopMost = value;
                OnPropertyChanged();
            }
        }

        string _CurrentTime;
        public string CurrentTime
        {
            get
            {
                return _CurrentTime;
            }
            set
            {
                _CurrentTime = value;
                OnPropertyChanged();
            }
        }

        string _TimeLeftStr;
        public string TimeLeftStr
        {
            get
            {
                return _TimeLeftStr;
            }
            set
            {
                _TimeLeftStr = value;
                OnPropertyChanged();
            }
        }

        string _TaskStartDateStr;
        public string TaskStartDateStr
        {
            get
            {
                return _TaskStartDateStr;
            }
            set
            {
                _TaskStartDateStr = value;
                OnPropertyChanged();
            }
        }

        string _TaskStartTimeStr;
        public string TaskStartTimeStr
        {
            get
            {
                return _TaskStartTimeStr;
            }
            set
            {
                _TaskStartTimeStr = value;
                OnPropertyChanged();
            }
        }

        string _TaskEndDateStr;
        public string TaskEndDateStr
        {
            get
            {
                return _TaskEndDateStr;
            }
            set
            {
                _TaskEndDateStr = value;
                OnPropertyChanged();
            }
        }

        string _TaskTaskEndTimeStr;
        public string TaskTaskEndTimeStr
        {
            get
            {
                return _TaskTaskEndTimeStr;
            }
            set
            {
                _TaskTaskEndTimeStr = value;
                OnPropertyChanged();
            }
        }



        /// <summary>
        /// Время начала записи задания
        /// </summary>
        DateTime StartTime;

        /// <summary>
        /// Время окончания записи задания
        /// </summary>
        DateTime EndTime;

        /// <summary>
        /// Время до начала записи
        /// </summary>
        TimeSpan TimeLeft;

        /// <summary>
        /// Путь к файлу последнего задания
        /// </summary>
        public static String LastTaskFileName
        {
            // The file name is appended with no separator added, so the path is only well formed
            // if RegPaths.App already ends with one.
            get { return RegPaths.App + "LastHorizTask.task"; }
        }

        /// <summary>
        /// Returns true once the task file's header has been read and StartTime and EndTime are
        /// set, and returns false at once when the file is missing. An IOException is retried up to
        /// three times with a one-second pause, so a call can block for about three seconds before
        /// returning false. Other exceptions propagate to the caller.
        /// </summary>
        private bool ReadTask()
        {
            if (File.Exists(LastTaskFileName))
            {
                int tries = 0;
                while (tries < 3)
                {
                    try
                    {
                        HrzHeader header = new HrzHeader(LastTaskFileName);
                        StartTime = header.RTC_time_to_start;
                        EndTime = header.RTC_time_to_stop;
                        return true;
                    }
                    catch (IOException)
                    {
                        tries++;
                        Thread.Sleep(1000);
                    }
                }
            }
            return false;
        }

        public void UpdateTime()
        {
            // Now is captured once, so the state choice and both countdowns use the same instant.
            DateTime Now = DateTime.Now;
            CurrentTime = Now.ToLongTimeString();
            // Before StartTime the state is Waiting and counts down to the start. Before EndTime
            // it is Recording and counts down to the end. Within one day after EndTime it is
            // Finishet, and later it is NoTask. For example, with EndTime at 12:00 yesterday,
            // 11:00 today gives Finishet and 12:00 today gives NoTask.
            if (ReadTask())
            {
                if (Now < StartTime)
                {
                    State = HorizNotifyState.Waiting;
                    TimeLeft = StartTime - Now;
                }
                else if (Now < EndTime)
                {
                    State = HorizNotifyState.Recording;
                    TimeLeft = EndTime - Now;
                }
                else if (Now < EndTime.AddDays(1))
                    State = HorizNotifyState.Finishet;
                else
                    State = HorizNotifyState.NoTask;

                // The task dates and times are refreshed in every state where the file was read,
                // but TaskVisible hides them for NoTask.
                TaskStartTimeStr = StartTime.ToLongTimeString();
                TaskTaskEndTimeStr = EndTime.ToLongTimeString();
                TaskStartDateStr = StartTime.ToShortDateString();
                TaskEndDateStr = EndTime.ToShortDateString();
            }
            else
                State = HorizNotifyState.NoTask;

            // TimeLeft is assigned only in the Waiting and Recording branches; in other states it
            // keeps its last value, which stays hidden because TimeLeftVisible is false. Hours are
            // the component within a day, so days are prefixed separately: 1 day 2 h 3 min 4 s
            // gives "1 д 02:03:04".
            var leftStr = TimeLeft.Hours.ToString("00") + ":" +
                          TimeLeft.Minutes.ToString("00") + ":" +
                          TimeLeft.Seconds.ToString("00");
            if (TimeLeft.Days > 0)
                leftStr = TimeLeft.Days.ToString() + " д " + leftStr;
            TimeLeftStr = leftStr;



        }

        /// <summary>
        /// Colors are Orange for Waiting, Red for Recording, Green for Finishet, and Black for
        /// NoTask or any other value. The countdown shows only while waiting or recording, task
        /// details hide only for NoTask, and the window stays on top only while recording.
        /// </summary>
        public void UpdateState()
        {
            var color = "Black";
            switch (State)
            {
                case HorizNotifyState.Waiting:
                    color = "Orange";
                    break;
                case HorizNotifyState.Recording:
                    color = "Red";
                    break;
                case HorizNotifyState.Finishet:
                    color = "Green";
                    break;
                case HorizNotifyState.NoTask:
                    break;
            }
            TimeLeftVisible = State == HorizNotifyState.Waiting || State == HorizNotifyState.Recording;
            TaskVisible = State != HorizNotifyState.NoTask;
            Status = EnumTypeConverter.GetEnumName(State);
            StatusColor = color;
            TopMost = State == HorizNotifyState.Recording;
        }
    }
}
