/*
 * Collects live curve values during a timed calibration run and turns them into averaged result
 * rows. ChannelsCalculated is fed each data step: it computes curve values and pushes them to the
 * rolling chart curves, and while IsRecording is set it also buffers them per curve in RecordData.
 * Once MeasureTimeSec has elapsed, the buffer is averaged into a new row in ClbResults. The run
 * then either moves to the next repeat or stops after MeasureCount repeats. Start begins
 * recording, and SaveTXT writes all rows to a text file.
 */
using Brideno;
using static Brideno.GlobalUI;
using Brideno.Chart;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace BrineNor
{
    public class MetrolTableLorronoPoint : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _PhisValueName;

        /// <summary>
        /// Название физ.величины
        /// </summary>
        public string PhisValueName
        {
            get { return _PhisValueName; }
            set { _PhisValueName = value; OnPropertyChanged("PhisValueName"); }
        }

        /// <summary>
        /// Значения измерений
        /// Для каждой кривой указаны средние значения
        /// </summary>
        public Dictionary<string, string> CurveValues { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Builds a space-separated line of the curve values followed by the quantity name. Replace
        /// runs on the whole builder each time, so every comma appended so far, such as a decimal
        /// comma from the current culture, becomes a dot. The quantity name is appended after the
        /// last Replace and keeps its commas.
        /// </summary>
        public string ToStringLine()
        {
            var sb = new StringBuilder();
            foreach(var value in CurveValues.Values)
            {
                sb.Append(value).Replace(',','.');
                sb.Append(" ");                
            }
            sb.Append(PhisValueName);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Значения кривых в конкретной точке
    /// </summary>
    public class CurvePointValue
    {
        public string Name { get; set; }
        
        /// <summary>
        /// Значения как есть (не технологическая преобразованная величина)
        /// </summary>
        public double Value { get; set; }
    }

    public class NewValueEventArgs : EventArgs
    {        
        public CurvePointValue Value { get; set; }
    }

    public class MetrolTableLorronoModel : INotifyPropertyChanged
    {
        private int _XRange = 30;
        /// <summary>
        /// Диапазон отображения значений по оси времени (в секундах)
        /// </summary>
        public int XRange
        {
            get { return _XRange; }
            set
            {
                _XRange = value;
                // Raising NewMeasure lets the window restart its time axis with the new range; no
                // PropertyChanged is raised for this property.
                NewMeasure?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only suppresses the NewPoint event; values are still recorded and still added to the
        /// rolling curves while paused.
        /// </summary>
        public bool Pause { get; set; }
        /// <summary>
        /// Кривые, отображаемые на графике
        /// </summary>
        public List<ChartCurveRolling> RollingCurves { get; set; } = new List<ChartCurveRolling>();

        /// <summary>
        /// Измерения
        /// </summary>
        public List<string> Curves { get; set; } = new List<string>();

        /// <summary>
        /// Результаты выполненных измерений ЦЛБ
        /// Для каждого измерения есть значения кривых и физ.значение
        /// </summary>
        public ObservableCollection<MetrolTableLorronoPoint> ClbResults { get; set; } = new ObservableCollection<MetrolTableLorronoPoint>();

        public int DecimalPlaces { get; set; } = 3;
        public Planshet Planshet { get; set; }
        public PriborConfig PriborConfig { get; set; }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event EventHandler<NewValueEventArgs> NewValue;
        public event EventHandler<EventArgs> NewPoint;
        public event EventHandler<EventArgs> NewMeasure;

        public async Task SaveTXT()
        {
            string fileName = await UI.SaveFileAsync("Укажите имя файла");
            if (fileName != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var r in ClbResults)
                {
                    sb.AppendLine(r.ToStringLine());
                }
                // Rows are written one per line in code page 1251; a null file name writes
                // nothing.
                System.IO.File.WriteAllText(fileName, sb.ToString(), Encoding.GetEncoding(1251));
            }
        }

        /// <summary>
        /// Записанные значения
        /// </summary>
        private Dictionary<string, List<double>> RecordData = new Dictionary<string, List<double>>();

        private void AddClbResults()
        {
            var res = new MetrolTableLorronoPoint();
            res.PhisValueName = PhisValueName;
            foreach (var curveName in Curves)
            {
                double val = double.NaN;
                if (RecordData.ContainsKey(curveName))
                    val = RecordData[curveName].Average();
                // The format keeps exactly DecimalPlaces digits: with 3 it is "0.000", so an
                // average of 1.23456 becomes "1.235". A curve with no buffered samples is
                // formatted from NaN.
                res.CurveValues[curveName] = val.ToString("0." + new string('0', DecimalPlaces));
            }
            ClbResults.Add(res);
        }

        /// <summary>
        /// Необработанные данные, прошедшие через ChannelsCalculated
        /// </summary>
        public void ChannelsCalculated(Brideno.RegistredData data, Brideno.RegData raw)
        {
            // Steps without new raw data are skipped entirely, so they produce no point, no event
            // and no recorded value.
            if (!raw.HasNewData) return;
            var res = new OneStepRecord(0);
            res.AddData(data);
            res.CalculateChanels(PriborConfig, Planshet);
            res.CalculateCurves(Planshet);
            // Only names listed in Curves are processed; a name missing from the calculated step
            // is skipped for that step.
            foreach (var name in Curves)
            {
                if (!res.CurvesData.ContainsKey(name))
                    continue;
                var value = res.CurvesData[name];
                // производим запись
                if (IsRecording)
                {
                    // Truncated to whole seconds: with MeasureTimeSec 30 and a sample taken 12.7 s
                    // after RecordStartTime, the remainder is (int)17.3 = 17.
                    TimeLeftSec = (int)(RecordStartTime.AddSeconds((double)MeasureTimeSec) - DateTime.Now).TotalSeconds;
                    if (!RecordData.ContainsKey(name))
                        RecordData.Add(name, new List<double>());
                    RecordData[name].Add(value);
                    // Запись очередного значения завершилась
                    if (DateTime.Now >= RecordStartTime.AddSeconds((double)MeasureTimeSec))
                    {
                        // The check runs inside the per-curve loop, so the first curve to reach it
                        // ends the measurement. Curves later in the same loop go into the freshly
                        // cleared buffer of the next measurement, or are not recorded at all if
                        // Stop was called.
                        AddClbResults();
                        // With MeasureCount 3, measures 1, 2 and 3 each add a row and the third
                        // one calls Stop; a count of 1 or less stops after the first row.
                        if (CurrentMeasure < MeasureCount)
                        {
                            CurrentMeasure++;
                            RecordStartTime = DateTime.Now;
                            RecordData.Clear();
                            NewMeasure?.Invoke(this, EventArgs.Empty);
                        }
                        else Stop();
                    }
                }                
                var rollCurve = RollingCurves.FirstOrDefault(r => r.CurveName == name);
                // A name with no matching rolling curve gets no chart point, but NewValue is still
                // raised for it.
                rollCurve?.AddPoint(DateTime.Now.ToOADate(), value);
                NewValue?.Invoke(this, new NewValueEventArgs() { Value = new CurvePointValue() { Name = name, Value = value } });
            }
            if (!Pause)
                NewPoint?.Invoke(this, EventArgs.Empty);
        }

        private bool _IsRecording;
        /// <summary>
        /// Идет запись значений
        /// </summary>
        public bool IsRecording
        {
            get { return _IsRecording; }
            set { _IsRecording = value; OnPropertyChanged("IsRecording"); }
        }

        private int _CurrentMeasure = 1;
        /// <summary>
        /// Номер текущего выполняемого измерения. 1, 2, 3....
        /// </summary>
        public int CurrentMeasure
        {
            get { return _CurrentMeasure; }
            set { _CurrentMeasure = value; OnPropertyChanged("CurrentMeasure"); }
        }

        DateTime RecordStartTime = DateTime.Now;

        public void Start()
        {
            // State is reset and NewMeasure raised before IsRecording is set, so the first
            // recorded sample already lands in a clean buffer with a fresh start time.
            CurrentMeasure = 1;
            RecordStartTime = DateTime.Now;
            RecordData.Clear();
            NewMeasure?.Invoke(this, EventArgs.Empty);
            IsRecording = true;
        }

        public void Stop()
        {
            // Only clears the flag; an unfinished buffer is not turned into a row and stays until
            // the next Start clears it.
            IsRecording = false;
        }

        private decimal _MeasureTimeSec = 30;

        /// <summary>
        /// Время измерения. В секундах
        /// </summary>
        public decimal MeasureTimeSec
        {
            get { return _MeasureTimeSec; }
            set { _MeasureTimeSec = value; OnPropertyChanged("MeasureTimeSec"); }
        }


        private int _MeasureCount = 3;

        /// <summary>
        /// Сколько раз повторить измерение
        /// </summary>
        public int MeasureCount
        {
            get { return _MeasureCount; }
            set { _MeasureCount = value; OnPropertyChanged("MeasureCount"); }
        }

        private string _PhisValueName;

        /// <summary>
        /// Название физ.величины
        /// </summary>
        public string PhisValueName
        {
            get { return _PhisValueName; }
            set { _PhisValueName = value; OnPropertyChanged("PhisValueName"); }
        }


        private int _TimeLeftSec;
        /// <summary>
        /// Оставшееся время в секундах
        /// </summary>
        public int TimeLeftSec 
        { 
            get => _TimeLeftSec; 
            set { _TimeLeftSec = value; OnPropertyChanged("TimeLeftSec"); } 
        }
    }
}
