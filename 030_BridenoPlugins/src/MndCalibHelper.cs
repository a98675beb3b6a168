/*
 * Runs one timed calibration pass for a device, in either background mode or sensitivity mode, and
 * reports progress as text through the Report event. Start (through StartFon or StartSens) picks
 * the mode, empties the buffers, writes a header and sets Working. The controller then feeds one
 * reading per cycle to AddValue. Every ValsAccCount readings, their integer sum goes out through
 * ValueReport. Once about 60 seconds of cycles are collected, background runs store their sum in
 * fonSums, while sensitivity runs compare their sum against the average of those stored sums. At
 * least one background run must finish before a sensitivity run, because the average of an empty
 * fonSums throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public abstract class MndCalibHelper
    {
        public abstract string Instruction { get; }
        public abstract string Name { get; }
        public abstract string ParamName { get; }
        public abstract string ParamComm { get; }
        public abstract decimal ParamMin { get; }
        public abstract decimal ParamMax { get; }
        public abstract decimal Cycle { get; }
        public abstract MndDevType Mode { get; }
        public abstract string StartSensComm { get; }
        public abstract string SensErrComm { get; }
        
        public virtual bool RepeatSens { get { return true; } }

        string num;
        public string Num
        {
            get
            {
                return num;
            }
            set
            {
                num = value;
            }
        }

        /// <summary>
        /// Number of cycles in one second, rounded: with Cycle 100 this is 10, and with Cycle 3 it
        /// is round(333.33) = 333.
        /// </summary>
        public int ValsAccCount
        {
            get
            {
                return (int)Math.Round(1000M / Cycle);
            }
        }

        #region FON
        #region Параметры
        /// <summary>
        /// Полно ли накоплены данные для ФОНа
        /// </summary>
        public virtual bool Complited
        {
            // A run is full once the reading count reaches ParamCount; AddValue checks this after
            // every reading.
            get
            {
                return values.Count >= ParamCount;
            }
        }

        /// <summary>
        /// Cycles needed to cover EnableSecount seconds, truncated: with Cycle 100 this is 60 *
        /// 1000 / 100 = 600.
        /// </summary>
        private int ParamCount//Сколько циклов держат значение
        {
            get
            {
                return (int)((decimal)this.EnableSecount * 1000 / this.Cycle);
            }
        }
        
        private int EnableSecount //Количество секунд отсчета, когда значение держится
        {
            get
            {
                return 60;
            }
        }

        /// <summary>
        /// Сколько накоплено, в процентах
        /// </summary>
        public int Percent
        {
            // Integer progress: 300 of 600 readings gives 30000 / 600 = 50.
            get
            { 
                return values.Count * 100 / ParamCount; 
            }
        }
        /// <summary>
        /// Накапливающийся список значений
        /// </summary>
        private List<decimal> values;
        /// <summary>
        /// Накапливающийся список сумм значений
        /// </summary>
        private List<decimal> valueSums;
        /// <summary>
        /// Регистрируются суммы значений ФОНа для предыдущих вызовов
        /// </summary>
        private List<decimal> fonSums;
        private bool fonComplited;
        /// <summary>
        /// Если при вызове данного собьытия возвращается истина, объект управляющий плагином
        /// Должен остановить этот плагин и перейтиь в состояние не занятости
        /// </summary>
        public bool FonComplited
        {
            get
            {
                return fonComplited;
            }
            set
            {
                fonComplited = value;
            }
        }
        /// <summary>
        /// Параметр - текущее значение АЦП или ИЗМЕРИТЕЛЬНАЯ АМПЛИТУДА В РАД НА 0.0001 СЕК
        /// </summary>
        private decimal param;
        public decimal Param
        {
            get
            {
                return param;
            }
            set
            {
                param = value;
            }
        }
        /// <summary>
        /// Объект запущен
        /// </summary>
        private bool working;
        public bool Working
        {
            get
            {
                return working;
            }
            set
            {
                working = value;
            }
        }
        #endregion Параметры

        /// <summary>
        /// Readings waiting to be summed for the next ValueReport; Start clears it so a new run
        /// begins a fresh group.
        /// </summary>
        private List<int> reportValues;
        /// <summary>
        /// Вызывается когда в буфер помещено очередное значение
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SendValueReport(int val)
        {
            reportValues.Add(val);
            // The group is emitted only when the count equals ValsAccCount exactly; the sum is
            // sent as the event sender and the buffer is emptied for the next group.
            if (reportValues.Count != this.ValsAccCount)
                return;
            int sum = reportValues.Sum();
            reportValues.Clear();
            if (this.ValueReport == null)
                return;
            this.ValueReport(sum, EventArgs.Empty);
        }
        /// <summary>
        /// Регистрируется новое значение степени
        /// </summary>
        /// <param name="val"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void AddValue(decimal val, bool bg)
        {
            // Prompt text for the repeat question, used in both modes.
            string question = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127504);
            values.Add(val);
            // The reading goes into the one-second report truncated to int, but the full decimal
            // is kept in values for the totals.
            SendValueReport((int)val);
            if (!this.Complited)
                return;
            AddReport("");
            // Working drops while the user is asked; it is set again only if another run is
            // chosen.
            this.Working = false;
            if (this.FON)
            {
                // fonSums is not cleared by Start, so each finished background run adds to the
                // pool that later sensitivity runs average.
                decimal fonSum = values.Sum();
                fonSums.Add(fonSum);
                AddReport(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127548) + Name + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(5938) + values.Sum().ToString() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(52192));
                // Yes restarts the background collection at once with the same mode, keeping
                // fonSums; No ends the background phase.
                if (MessageBox.Show(question, Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    this.values.Clear();
                    this.Working = true;
                    AddReport(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127560));
                    return;
                }
                this.FonComplited = true;
                AddReport(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127612));
                // An average is reported only when more than one background run has been stored.
                if (fonSums.Count > 1)
                {
                    AddReport(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127664) + fonSums.Average().ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(8262)) + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(52192));
                }
                AddReport("");
                return;
            }

            decimal sum = values.Sum();
            // Background is removed as the mean of all stored background sums: for sums 100 and
            // 110 the mean is 105, so a run total of 1105 gives diff 1000.
            decimal diff = sum - fonSums.Average();
            AddReport(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127714) + Name + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(5938) + sum.ToString() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(52192));
            // Sensitivity is the background-free total per unit of Param: diff 1000 with Param
            // 1000 gives 1.0. A Param of zero throws DivideByZeroException.
            decimal sens = diff / this.Param;
            AddReport(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127728) + Name + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(5938) + sens.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(69164)));
            // Out of the MinSens to MaxSens range (0.97 to 1.03 unless overridden), a warning is
            // shown, but processing continues whatever the answer.
            if (sens < MinSens || sens > MaxSens)
            {
                MessageBox.Show(SensErrComm + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127766), Name, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            }
            if (Mode == MndDevType.T_VP3)
            {
                // For T_VP3 devices an extra figure, sensitivity times 81250, is reported: sens
                // 1.0 gives 81250.
                decimal sum_tmp = sens * 81250M;
                AddReport(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127864) + sum_tmp.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(8262)));
            }
            AddReport("");
            // Subclasses that return false for RepeatSens end after a single sensitivity run with
            // Working left false.
            if (!this.RepeatSens)
                return;
            if (MessageBox.Show(question, Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            values.Clear();
            this.Working = true;
        }
        #endregion
        /// <summary>
        /// Report passes each text line as the sender; ValueReport passes the boxed int sum of one
        /// second of readings.
        /// </summary>
        public event EventHandler<EventArgs> Report;
        public event EventHandler<EventArgs> ValueReport;
        /// <summary>
        /// 0.97
        /// </summary>
        public virtual decimal MinSens { get { return 0.97M; } }
        /// <summary>
        /// 1.03
        /// </summary>
        public virtual decimal MaxSens { get { return 1.03M; } }
        #region IStateMachine2
        #region Поля
        bool fonMode;
        #endregion
        /// <summary>
        /// Picks the mode text shown in the run header: the first message for background, the
        /// second for sensitivity.
        /// </summary>
        string FonMode_msg(bool a)
        {
            if (a)
            {
                return (string)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127878);
            }
            else
            {
                return (string)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127914);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// Вызывается для отправки отчета
        /// </summary>
        /// <param name="str"></param>
        protected void AddReport(string str)
        {
            // Without subscribers, report lines are dropped silently.
            if (this.Report != null)
                this.Report(str, EventArgs.Empty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected MndCalibHelper()
        {
            // All buffers start empty, so FON is false and no background sums exist until StartFon
            // completes a run.
            values = new List<decimal>();
            valueSums = new List<decimal>();
            fonSums = new List<decimal>();
            reportValues = new List<int>();
        }
        #region FON

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartFon()
        {
            this.Start(true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartSens()
        {
            this.Start(false);
        }
        #endregion
        #endregion
        public bool FON
        {
            get
            {
                return fonMode;
            }
            set
            {
                fonMode = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Start(bool fon)
        {
            // FON decides which branch AddValue takes when the run fills, so it is set before any
            // readings arrive.
            this.FON = fon;
            this.values.Clear();
            this.reportValues.Clear();
            // The header gives the time, Num and mode with Name, so a report log can be split into
            // separate runs.
            this.AddReport(StringExtentions.GetDateString(false));
            this.AddReport(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127924) + Num);
            this.AddReport(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(127958) + FonMode_msg(fon) + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(442) + Name);
            this.values.Clear();
            // Working is set last, after the buffers are cleared and the header is sent.
            this.Working = true;
        }
    }
}
