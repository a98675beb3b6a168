/*
 * Collects noise-channel samples while the tool stands at one depth, averages them into a decibel
 * level per channel, and writes the finished stations as a LAS file. AddData sums samples into a
 * current NoiseStayItem. Move closes that item (average, dB conversion, timing) and appends it to
 * the registered list. WriteLAS closes the last station, writes gap records and station records
 * into a temporary RecSession, and exports that session to LAS. The current item and the
 * registered list are shared across these calls, so Move must be called between depths, otherwise
 * samples from a new depth are merged into the previous station.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DramenoM
{
    /// <summary>
    /// Потокозависимая запись данных ASP при стоянке
    /// </summary>
    public class NoiseStayLasWriter
    {
        /// <summary>
        /// Null between stations; it is created by the first AddData after Move, so its Depth and
        /// StartTime come from that first call only.
        /// </summary>
        NoiseStayItem CurrentNoiseStayItem = null;
        List<NoiseStayItem> RegistredNoiseStayItems = new List<NoiseStayItem>();
        /// <summary>
        /// Добавить значения после опроса
        /// </summary>
        /// <param name="s1">SHCH-V3CH1</param>
        /// <param name="s2">SHCH-V3CH2</param>
        /// <param name="depth">Текущая глубина(в см)</param>
        /// <param name="time">Текущее время</param>
        public void AddData(float[] s1,float[] s2,int depth,DateTime time)
        {
            // The depth passed on later calls is ignored until Move closes the item.
            if (CurrentNoiseStayItem == null) CurrentNoiseStayItem = new NoiseStayItem() {Depth = depth,StartTime = time};
            CurrentNoiseStayItem.Time = time;
            CurrentNoiseStayItem.Add(s1, s2);
        }
        /// <summary>
        /// Удалить все записи
        /// </summary>
        public void Clear()
        {
            RegistredNoiseStayItems.Clear();
        }
        /// <summary>
        /// Количество записей
        /// </summary>
        public int Count { get { return RegistredNoiseStayItems.Count; } }
        /// <summary>
        /// Зарегистрировать среднее значение за текущую глубину
        /// </summary>
        public void Move()
        {
            // An item with no counted samples is dropped, which also keeps Avg from dividing by a
            // zero Count.
            if (CurrentNoiseStayItem != null && CurrentNoiseStayItem.Count > 0)
            {
                CurrentNoiseStayItem.Avg();
                RegistredNoiseStayItems.Add(CurrentNoiseStayItem);
                // Computed after the Add, so the first registered item gets 0 and later ones get
                // seconds since that first item's last sample time.
                CurrentNoiseStayItem.TimeSec = (CurrentNoiseStayItem.Time - RegistredNoiseStayItems[0].Time).TotalSeconds;
                CurrentNoiseStayItem = null;

            }
        }
        /// <summary>
        /// Записать las файл
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteLAS(string fileName,IntervalInfo info)
        {
            Move(); //Добавить последнюю глубину            
            // With zero or one registered station nothing is written and the list is kept.
            if (RegistredNoiseStayItems.Count > 1)
            {                
                // Curve counts come from the first registered item in registration order, not from
                // the shallowest one.
                int s1CurveCount = RegistredNoiseStayItems[0].S1.Length;//Кол-во кривых 
                int s2CurveCount = RegistredNoiseStayItems[0].S2.Length;//Кол-во кривых
                NoiseStayItem[] arr = RegistredNoiseStayItems.OrderBy(i => i.Depth).ToArray();

                string fileTemp = Path.GetTempFileName();
                RecSession session = new RecSession(10);
                session.Start(fileTemp, false);
                session.RepeatDepthLimitCM = 10000;
                //записать последовательно 
                int s = (int)session.RoundToStep(arr.Min(i => i.Depth));
                int end = (int)session.RoundToStep(arr.Max(i => i.Depth));
                DateTime gs = arr.First().Time;
                // Fills every step from the shallowest rounded depth up to, but not including, the
                // deepest one with a STATION 0 record, so depths between stations are present in
                // the session.
                for (int i = s; i < end; i += session.Step)
                {
                    OneStepRecord r = new OneStepRecord(i);                    

                    //если есть время для текущего диапазона, то взять его
                    foreach (NoiseStayItem item in arr)
                    {
                        // gs carries forward: each step takes the time of the last station whose
                        // rounded depth equals it, otherwise it keeps the previous step's time,
                        // starting from the shallowest station's time.
                        if (session.RoundToStep(item.Depth) == i)
                        {
                            gs = item.Time;                            
                        }
                    }
                    r.Time = gs;
                    r.CurvesData.Set("STATION", 0d);
                    session.AddRecord(r); //добавить запись в файл
                }

                DepthDiapason dd = new DepthDiapason(s,end); //диапазон las файла

                LasWritingParams lp = new LasWritingParams();
                lp.AddMarkCurve = AddCurveParam.None; //без кривой марок
                lp.AddSpeedCurve = AddCurveParam.None;//без кривой скорости
                lp.RepeataValues = true; //заполнять разрывы
                List<LineCurve> curves = new List<LineCurve>();
                curves.Add(new LineCurve() { Name = "TIME",Unit = "SEC" });
                curves.Add(new LineCurve() { Name = "STATION", Unit = "" });
                decimal value = 0;
                for (int i = 0; i < s1CurveCount; i++)
                {
                    // These names must match the keys set in NoiseStayItem.GetRecord so that the
                    // values land in these curves.
                    curves.Add(new LineCurve() { Name = "S1_" + (i + 1).ToString(),Unit = "DB",RecordPoint = value });
                }
                for (int i = 0; i < s2CurveCount; i++)
                {
                    curves.Add(new LineCurve() { Name = "S2_" + (i + 1).ToString(), Unit = "DB", RecordPoint = value });
                }
                // Every element of the depth-sorted array is written as a data record.
                for (int i = 0; i < arr.Length; i++)
                {
                    OneStepRecord r = arr[i].GetRecord();
                    // Station records are rounded to the session step so they share indices with
                    // the fill records written above.
                    r.DestIndex = session.RoundToStep(r.DestIndex);
                    session.AddRecord(r); //добавить запись в файл
                }
                session.SaveCurvesToLAS(dd, curves.ToArray(), fileName, false, info, lp);
                RegistredNoiseStayItems.Clear();
                // The session is disposed before its temporary file is deleted.
                session.Dispose(); //закрыть файл
                if (File.Exists(fileTemp)) File.Delete(fileTemp);//удалить файл
                Clear();
            }
        }

        /// <summary>
        /// Единичная запись за глубину
        /// </summary>
        class NoiseStayItem
        {
            public OneStepRecord GetRecord()
            {
                OneStepRecord record = new OneStepRecord(this.Depth);
                record.Time = this.Time;
                // Channel keys are 1-based, so index 0 is written as S1_1.
                for(int i = 0; i < this.S1.Length;i++)  record.CurvesData.Set("S1_" + (i + 1).ToString(), this.S1[i]);
                for (int i = 0; i < this.S2.Length; i++) record.CurvesData.Set("S2_" + (i + 1).ToString(), this.S2[i]);
                record.CurvesData.Set("TIME",this.TimeSec);
                // STATION holds the dwell time in seconds at this depth, which sets station rows
                // apart from the fill rows written with 0.
                record.CurvesData.Set("STATION", this.Station);
                return record;
            }

            public void Add(float[] s1,float[] s2)
            {
                // The arrays are sized by the first call; a later call whose array lengths differ
                // is skipped and not counted.
                if (S1 == null) S1 = new double[s1.Length];
                if (S2 == null) S2 = new double[s2.Length];

                if (s1.Length == S1.Length && s2.Length == S2.Length)
                {
                    for (int i = 0; i < s1.Length; i++) S1[i] += s1[i];
                    for (int i = 0; i < s2.Length; i++) S2[i] += s2[i];
                    Count++;
                }
            }

            /// <summary>
            /// Turns the running sums into means and then into dB; it must run once per item and
            /// only when Count &gt; 0.
            /// </summary>
            public void Avg()
            {
                //среднее значение
                for (int i = 0; i < S1.Length; i++) S1[i] /= Count;
                for (int i = 0; i < S2.Length; i++) S2[i] /= Count;
                //Рассчет dB
                this.CalcDB(S1);
                this.CalcDB(S2);
                
            }

            private void CalcDB(double[] s)
            {
                for(int i = 0; i < s.Length;i++)
                {
                    // This equals 20·log10(|x|/32768): a mean of 32768 gives 0 dB and 3276.8 gives
                    // -20 dB, while a mean of 0 gives negative infinity.
                    s[i] = 10 * Math.Log10(s[i] * s[i]) - 20 * Math.Log10(32768);
                    
                }
            }
            public DateTime StartTime { get; set; }
            public int Depth { get; set; } //глубина
            public double[] S1 { get; set; } //SHC1
            public double[] S2 { get; set; } // SHC2
            public int Count { get; set; } //CЧетчик вхождений            
            /// <summary>
            /// Set by Move relative to the first registered station.
            /// </summary>
            public double TimeSec { get; set; } //Время в секундах
            /// <summary>
            /// Seconds between the first and the latest sample taken at this depth.
            /// </summary>
            public double Station { get { return (Time - StartTime).TotalSeconds; } } 
            public DateTime Time { get; set; } //Время
        }
    }
}
