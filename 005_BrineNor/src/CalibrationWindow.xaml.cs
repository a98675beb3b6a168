/*
 * Runs one calibration step at a time: raw data arrives through OnRawData and becomes a
 * OneStepRecord with its channels and curves calculated. Setdata then plots one rolling curve per
 * CurveClb and shows the latest values as text. Starting a query collects samples for Time
 * seconds, and the query timer repeats this until SelectedRepeatNum runs are done. Each stop
 * writes the mean and the max-min spread into the CalibrationInfo entry at index CurrentStep - 1.
 * CurrentStep is 1-based, and every change to it rebuilds the chart and empties the collected
 * samples.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using RalnoRia;

using System.ComponentModel;
using System.Runtime.CompilerServices;

using Brideno;
using Brideno.Chart;

using Brideno.Registration;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Microsoft.Win32;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для CalibrationWindow.xaml
    /// </summary>
    public partial class CalibrationWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Each read builds a new command; _RealClose is set before DialogResult because assigning
        /// DialogResult closes the window, and Window_Closing must then let it pass without asking.
        /// </summary>
        public WindowCommand OkCmd
        {
            get { return new WindowCommand(() => { _RealClose = true; DialogResult = true; }); }
        }

        /// <summary>
        /// Closing with DialogResult false still goes through Window_Closing, which asks before the
        /// results are discarded.
        /// </summary>
        public WindowCommand CancelCmd
        {
            get { return new WindowCommand(() => DialogResult = false); }
        }

        /// <summary>
        /// Rows for the list: the CalibrationInfo entries of the current step, one per curve,
        /// refilled by SetListViewItems.
        /// </summary>
        public ObservableCollection<ClbEntry> ClbResults { get; set; } = new ObservableCollection<ClbEntry>();

        private float period = 0;
        /// <summary>
        /// X coordinate of the next plotted point; Setdata adds one per record and UpdateGraph
        /// resets it to zero, so the x axis counts records, not seconds.
        /// </summary>
        private double Counter = 0;

        /// <summary>
        /// Last non-NaN value per curve name; it is kept across steps and graph rebuilds, so a
        /// record that lacks a curve repeats that curve's previous value.
        /// </summary>
        Dictionary<string, double> PrevValues = new Dictionary<string, double>();

        private decimal _Time = 10;

        /// <summary>
        /// Samples gathered during a query, one list per curve name; UpdateGraph creates the empty
        /// lists, and Setdata only appends to names already present.
        /// </summary>
        private class ClbData : Dictionary<string, List<double>> { }

        private ClbData Data = new ClbData();


        private string _ValuesText;
        public decimal Time
        {
            get
            {
                return _Time;
            }
            set
            {
                _Time = value;
                OnPropertyChanged();
            }
        }

        List<ChartCurveRolling> Curves = new List<ChartCurveRolling>();

        /// <summary>
        /// Each curve's name is written into PhisValueName of its entry before the entry is added,
        /// so every row shows which curve it belongs to.
        /// </summary>
        private void SetListViewItems()
        {
            ClbResults.Clear();
            foreach (CurveClb clb1 in Calibration.ClbCollection.Collection)
            {
                var crect = clb1.CalibrationInfo[CurrentStep - 1];
                crect.PhisValueName = clb1.Name;
                ClbResults.Add(crect);
            }
        }

        private void UpdateGraph(bool first)
        {
            Counter = 0;

            // The Y maximum is read before auto-scaling is switched on, so a rebuild for a query
            // (first is false) keeps the current vertical range.
            double yscalaemax = Chart.YScale.Max;

            Data.Clear();

            Chart.YScale.Auto = true;
            if (!first)
            {
                Chart.YScale.Max = yscalaemax;
            }

            Chart.XScale.Auto = false;
            Chart.XScale.Min = 0;
            // The width of the x axis is Time divided by period; a zero or negative result becomes
            // 200.
            int xmax = (int)((float)Time / period);
            if (xmax <= 0) xmax = 200;

            Chart.XScale.Max = xmax;
            SetListViewItems();

            Chart.ClearCurves();
            Curves.Clear();
            int i = 0;
            // Curve order sets the color index, and Tag links each rolling curve back to its
            // CurveClb for Setdata.
            foreach (CurveClb clb1 in Calibration.ClbCollection.Collection)
            {
                var ncurve = new ChartCurveRolling(clb1.Name, ColorCollection.GetColor(i), 2)
                {
                    Tag = clb1
                };

                Curves.Add(ncurve);
                Chart.AddCurve(ncurve);
                Data.Add(clb1.Name, new List<double>());
                i++;

            }

            if (Calibration.ClbCollection.Collection.Count > 0)
            {
                var c = Calibration.ClbCollection.Collection[0].CalibrationInfo[CurrentStep - 1];
            }

            Chart.Build();
        }

        private int _CurrentStep = 1;

        public int CurrentStep
        {
            get
            {
                return _CurrentStep;
            }
            set
            {
                // Setting the step rebuilds everything, so switching steps during a query drops
                // the samples gathered so far.
                _CurrentStep = value;
                OnPropertyChanged();
                UpdateGraph(true);
            }
        }

        public CalibrationWindow(Calibration clb, PriborConfig cfg, Planshet plt)
        {
            InitializeComponent();

            Calibration = clb;
            PriborConfig = cfg;
            Planshet = plt;

            DataContext = this;

            // The 1-second timer only drives TimerText; the query timer gets its interval when a
            // query starts.
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += timer_Tick;
            Query_timer.Tick += Query_timer_Tick;

            UpdateGraph(true);
        }

        public Calibration Calibration { get; }
        public PriborConfig PriborConfig { get; }
        public Planshet Planshet { get; }

        /// <summary>
        /// For each curve, the value comes from the source its DataSourceType names; any other
        /// source type leaves the value NaN.
        /// </summary>
        public void Setdata(OneStepRecord r)
        {
            Counter++;

            StringBuilder sb = new StringBuilder("");

            foreach (var u in Curves)
            {
                var clb = u.Tag as CurveClb;

                if (null == clb)
                {
                    continue;
                }


                double value = double.NaN;

                switch (clb.DataSourceType)
                {
                    case ClbDataSourceType.Curve:
                        if (r.CurvesData.ContainsKey(clb.Name))
                        {
                            value = r.CurvesData[clb.Name];
                        }
                        break;

                    case ClbDataSourceType.AdditionalExpression:
                        {
                            // These values are stored under "var_<curve name>_<parameter>" in
                            // lower case.
                            string name = "var_" + clb.Name.ToLower() + "_" + clb.DataChannel.ToLower();
                            if (r.CurvesData.ContainsKey(name))
                            {
                                value = r.CurvesData[name];
                            }
                        }
                        break;

                    case ClbDataSourceType.DataChannel:
                        // Channel keys are matched in lower case.
                        if (r.Chanels.ContainsKey(clb.DataChannel.ToLower()))
                        {
                            value = r.Chanels[clb.DataChannel.ToLower()];
                        }
                        break;
                }


                // A missing value is replaced by the last one seen for that curve, and that
                // repeated value is plotted and, during a query, also counted in the average.
                if (double.IsNaN(value) && PrevValues.ContainsKey(clb.Name))
                {
                    value = PrevValues[clb.Name];
                }

                // A curve that has never had a value is skipped entirely: no point, no text line
                // and no sample.
                if (!double.IsNaN(value))
                {
                    PrevValues[clb.Name] = value;
                    sb.AppendLine(clb.Name + " = " + value.ToString("0.000"));
                    u.AddPoint(Counter, value);

                    if (Quering)
                    {
                        if (Data.ContainsKey(clb.Name))
                        {
                            Data[clb.Name].Add(value);
                        }
                    }

                }
            }

            // Scrolls by a full window once Counter passes the right edge: with Min 0 and Max 200,
            // record 201 moves the axis to 200..400.
            var xx = Chart.XScale;
            if (Counter > xx.Max)
            {
                var d = xx.Max - xx.Min;
                xx.Max += d;
                xx.Min += d;
                Chart.Build();
            }

            Chart.Build();
            ValuesText = sb.ToString();
        }



        public string ValuesText
        {
            get
            {
                return _ValuesText;
            }
            set
            {
                _ValuesText = value;
                OnPropertyChanged();
            }
        }

        private string _TimerText = "--";

        public string TimerText
        {
            get { return _TimerText; }
            set
            {
                _TimerText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Builds a single-record step from one raw packet; channels are calculated before curves
        /// from the same record.
        /// </summary>
        public void OnRawData(object sender, RawDataReceivedEventArgs e)
        {
            OneStepRecord r = new OneStepRecord(0);
            r.RawData.Add(e.RegistredData);
            r.CalculateChanels(PriborConfig, Planshet);
            r.CalculateCurves(Planshet);
            Setdata(r);
        }

        private bool _Quering = false;


        #region Query

        public bool Quering
        {
            get { return _Quering; }
            set
            {
                _Quering = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// The step whose entries a running query fills; it is taken from CurrentStep when the
        /// query starts.
        /// </summary>
        private int QueringStep;

        private int _RepeatNum = 1;
        /// <summary>
        /// RepeatNum counts the runs done so far, and SelectedRepeatNum is the number of runs
        /// wanted, chosen from RepeatCounts.
        /// </summary>
        public int SelectedRepeatNum { get; set; } = 1;

        public int RepeatNum
        {
            get { return _RepeatNum; }
            set 
            { 
                _RepeatNum = value;
                OnPropertyChanged();
            }
        }

        List<int> _RepeatCount = new List<int>(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 });

        public List<int> RepeatCounts { get { return _RepeatCount; } }

        public WindowCommand StartCmd { get { return new WindowCommand(() => Start()); } }
        public WindowCommand StopCmd { get { return new WindowCommand(() => Stop()); } }

        /// <summary>
        /// The saved per-run averages and spreads of the current step are cleared before the first
        /// run, so repeated runs append to empty lists.
        /// </summary>
        private void Start()
        {
            QueringStep = CurrentStep;
            foreach (CurveClb clb1 in Calibration.ClbCollection.Collection)
            {
                var c = clb1.CalibrationInfo[QueringStep - 1];
                c.AverageDeviations.Clear();
                c.SourseValues.Clear();
            }

            StartQuering();
        }

        private void Stop()
        {
            StopQuering();

        }
        #endregion
        /////////////////////////////////////////////////////////////
        //терминология:
        //curve - данные из частей регистрограммы, напимер, амплитуда
        //chanel - данные, полученые непосредственно из измерительного канала

        int QueryTime = 0;
        DispatcherTimer timer = new DispatcherTimer();
        DispatcherTimer Query_timer = new DispatcherTimer();

        /// <summary>
        /// Fires after Time seconds of sampling. With SelectedRepeatNum 3, the first tick restarts
        /// and sets RepeatNum to 2, the second restarts and sets it to 3, and the third stops for
        /// good, giving three runs.
        /// </summary>
        private void Query_timer_Tick(object sender, EventArgs e)
        {
            if (RepeatNum < SelectedRepeatNum)
            {
                // The count is saved first because StartQuering resets RepeatNum to 1.
                int n = RepeatNum;
                StopQuering();
                StartQuering();
                this.RepeatNum = n + 1;
                return;
            }

            this.RepeatNum = 1;
            StopQuering();

            Query_timer.Stop();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            QueryTime++;
            TimerText = QueryTime.ToString() + " c";
        }

        /// <summary>
        /// UpdateGraph(false) rebuilds the chart and gives Data fresh empty lists while keeping the
        /// Y maximum; Quering is already true by then, so records that arrive afterwards are
        /// collected.
        /// </summary>
        private void StartQuering()
        {

            QueryTime = 0;
            Quering = true;
            Query_timer.Interval = TimeSpan.FromSeconds((double)Time);
            Query_timer.Start();
            UpdateGraph(false);
            QueringStep = CurrentStep;
            timer.Start();
            TimerText = "0 c";
            RepeatNum = 1;
        }

        /// <summary>
        /// Ends one run: for each curve with samples, the mean becomes SourseValue and max minus
        /// min becomes AverageDeviation, both rounded to 5 decimals. For example, samples 1.0, 1.2
        /// and 1.1 give 1.1 and 0.2.
        /// </summary>
        private void StopQuering()
        {
            Quering = false;
            foreach (CurveClb clb1 in Calibration.ClbCollection.Collection)
            {
                var c = clb1.CalibrationInfo[QueringStep - 1];
                // Date is stamped on every curve, including one without samples.
                clb1.Date = DateTime.Now;

                if (Data.ContainsKey(clb1.Name))
                {
                    if (c != null && Data[clb1.Name].Count > 0)
                    {
                        //обработать
                        double[] arr = Data[clb1.Name].ToArray();
                        double avg = arr.Average();
                        double avgdev = arr.Max() - arr.Min();

                        //out statistical data

                        c.SourseValue = Math.Round(avg, 5);
                        c.AverageDeviation = Math.Round(avgdev, 5);

                        // RepeatCounts is filled with ten options, so each run's unrounded mean
                        // and spread are also appended.
                        if (this.RepeatCounts.Count > 1)
                        {
                            c.SourseValues.Add(avg);
                            c.AverageDeviations.Add(avgdev);
                        }
                    }
                }

            }

            TimerText = "--";
            SetListViewItems();
            Query_timer.Stop();
            timer.Stop();
            // Once Data is empty, later records are not stored until UpdateGraph recreates the
            // lists.
            Data.Clear();
        }

        public WindowCommand EditPhisValCmd { get { return new WindowCommand(() => CorrPhisValue()); } }

        /// <summary>
        /// The dialog is prefilled with the first curve's physical value, so at least one curve is
        /// needed. A parsed value is written to every curve at the current step, and an unparsable
        /// one changes nothing.
        /// </summary>
        private void CorrPhisValue()
        {
            GetStringWindow win = new GetStringWindow(Calibration.ClbCollection.Collection[0].CalibrationInfo[CurrentStep - 1].PhisValue.ToString())
            {
                Owner = this,
                Title = "Enter the physical value".Loc("Введите физическое значение")
            };


            if (win.ShowDialog() == true)
            {
                string s1 = win.SelectedString.NormDecimal();
                double d = 0;
                if (double.TryParse(s1, out d))
                {
                    foreach (CurveClb clb1 in Calibration.ClbCollection.Collection)
                    {
                        clb1.CalibrationInfo[CurrentStep - 1].PhisValue = d;
                    }
                }
            }
            SetListViewItems();
        }

        private bool _RealClose = false;

        /// <summary>
        /// Only a close not started by OK asks for confirmation; any answer other than yes cancels
        /// the close.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!_RealClose)
            {
                bool? b = MessageBoxWindow.Question(("Cancel calibration?" + "\r\n" + "The results will not be saved.").Loc("Отменить калибровку?" + "\r\n" + "Результаты не будут сохранены."),
                Title); if (b != true)
                {
                    e.Cancel = true;
                }
            }
        }

        public WindowCommand ViewGraphsCmd { get { return new WindowCommand(() => ViewGraphs()); } }

        private void ViewGraphs()
        {
            ViewClbGrapthsWindow w = new ViewClbGrapthsWindow(Calibration.ClbCollection, Calibration.SaveResultMode);
            w.ShowDialogGetOwner();
        }
    }
}
