/*
 * Averages repeated noise and voltage sample frames taken at one depth, converts the averages to
 * decibels, and writes one LAS row per depth, with filler rows between them. AddData sums frames
 * into the open NoiseStep. Move closes that step by averaging, converting to dB and stamping its
 * time offset, then stores it in steps. WriteLAS closes the last step, builds a depth grid in a
 * temporary RecSession, adds the stored steps and saves the curves. Each group of frames needs
 * AddData calls followed by Move, and WriteLAS empties the list so the writer can be reused.
 */
using System;
using System.Collections.Generic;
using Brideno;
using Brideno.Registration;
using System.Linq;
using System.IO;


namespace DramenoM
{
    public class NoiseStayLasWriter
    {
        /// <summary>
        /// One group of frames at a depth. Depth and StartTime come from its first frame and Time
        /// from its latest. Noise and Voltage hold running sums until Finish turns them into dB
        /// averages, and Count counts the frames summed.
        /// </summary>
        private class NoiseStep
        {
            private int depth;

            public int Depth
            {
                get
                {
                    return depth;
                }
                set
                {
                    depth = value;
                }
            }

            private DateTime startTime;

            public DateTime StartTime
            {
                get
                {
                    return startTime;
                }
                set
                {
                    startTime = value;
                }
            }

            private DateTime time;

            public DateTime Time
            {
                get
                {
                    return time;
                }
                set
                {
                    time = value;
                }
            }

            private double[] noise;

            public double[] Noise
            {
                get
                {
                    return noise;
                }
                set
                {
                    noise = value;
                }
            }

            private double[] voltage;

            public double[] Voltage
            {
                get
                {
                    return voltage;
                }
                set
                {
                    voltage = value;
                }
            }

            private int count;

            public int Count
            {
                get
                {
                    return count;
                }
                set
                {
                    count = value;
                }
            }

            /// <summary>
            /// Set by Move: seconds between this step's Time and the Time of the first step stored
            /// in the writer's list.
            /// </summary>
            private double timeOffset;

            public double TimeOffset
            {
                get
                {
                    return timeOffset;
                }
                set
                {
                    timeOffset = value;
                }
            }

            /// <summary>
            /// Seconds from the first frame to the latest one; a step whose last frame came 30
            /// seconds after its first gives 30.
            /// </summary>
            public double Duration
            {
                get
                {
                    System.TimeSpan span = default;
                    span = Time - StartTime;
                    return span.TotalSeconds;
                }
            }

            /// <summary>
            /// Keys are "Time", "WTime" and one-based "Noise1".."NoiseN" and
            /// "Voltage1".."VoltageN". They must match the curve names WriteLAS builds, or the
            /// values will not appear in the LAS output.
            /// </summary>
            public OneStepRecord ToRecord()
            {
                OneStepRecord record = default;
                int voltageIndex = default;
                int noiseIndex = default;
                record = new OneStepRecord((long)Depth);
                Utils.Set(record.CurvesData, "Time", TimeOffset);
                Utils.Set(record.CurvesData, "WTime", Duration);
                voltageIndex = 0;
                while ((voltageIndex < Voltage.Length))
                {
                    Utils.Set(record.CurvesData, ("Voltage" + (voltageIndex + 1).ToString()), Voltage[voltageIndex]);
                    voltageIndex = (voltageIndex + 1);
                }
                noiseIndex = 0;
                while ((noiseIndex < Noise.Length))
                {
                    Utils.Set(record.CurvesData, ("Noise" + (noiseIndex + 1).ToString()), Noise[noiseIndex]);
                    noiseIndex = (noiseIndex + 1);
                }
                record.Time = Time;
                return record;
            }

            /// <summary>
            /// Adds one frame to the running sums. The first call sizes both arrays from the
            /// incoming frame lengths.
            /// </summary>
            public void Add(float[] s1, float[] s2)
            {
                int index = default;
                if (Noise == null)
                {
                    Noise = new double[s1.Length];
                }
                if (Voltage == null)
                {
                    Voltage = new double[s2.Length];
                }
                // A frame whose length differs from the first frame's is dropped without being
                // counted, so it does not skew the average.
                if ((s1.Length != Noise.Length))
                {
                    return;
                }
                if ((s2.Length != Voltage.Length))
                {
                    return;
                }
                index = 0;
                while ((index < s1.Length))
                {
                    Noise[index] = (Noise[index] + s1[index]);
                    index = (index + 1);
                }
                index = 0;
                while ((index < s2.Length))
                {
                    Voltage[index] = (Voltage[index] + s2[index]);
                    index = (index + 1);
                }
                Count = (Count + 1);
            }

            /// <summary>
            /// Turns sums into averages and then into dB. It must run once, after at least one Add;
            /// Move checks Count &gt; 0 so the division is never by zero.
            /// </summary>
            public void Finish()
            {
                int index = default;
                index = 0;
                while ((index < Noise.Length))
                {
                    Noise[index] = (Noise[index] / Count);
                    index = (index + 1);
                }
                index = 0;
                while ((index < Voltage.Length))
                {
                    Voltage[index] = (Voltage[index] / Count);
                    index = (index + 1);
                }
                ToDecibels(Noise);
                ToDecibels(Voltage);
            }

            private void ToDecibels(double[] values)
            {
                int index = 0;
                while ((index < values.Length))
                {
                    // This equals 20·log10(|v|/32768); for example, v = 3276.8 gives 20·log10(0.1)
                    // = -20. A value of 0 gives negative infinity, because Math.Log10(0) returns
                    // that.
                    values[index] = ((10 * Math.Log10(values[index] * values[index])) - (20 * Math.Log10(32768)));
                    index = (index + 1);
                }
            }
        }

        /// <summary>
        /// The step currently collecting frames, or null between a Move and the next AddData.
        /// </summary>
        private NoiseStep current;

        /// <summary>
        /// The first call after a Move opens a new step with this depth. Later calls ignore their
        /// depth argument and only advance Time and add the frame.
        /// </summary>
        public void AddData(float[] s1, float[] s2, int depth, DateTime time)
        {
            if ((current == null))
            {
                NoiseStep step = new NoiseStep();
                step.Depth = depth;
                step.StartTime = time;
                current = step;
            }
            current.Time = time;
            current.Add(s1, s2);
        }

        private List<NoiseStep> steps;

        /// <summary>
        /// Empties the stored steps only; an open step in current is kept.
        /// </summary>
        public void Clear()
        {
            steps.Clear();
        }

        public int Count
        {
            get
            {
                return steps.Count;
            }
        }

        /// <summary>
        /// Does nothing when no step is open or it holds no frames, so repeated calls are harmless.
        /// </summary>
        public void Move()
        {
            System.TimeSpan offset = default;
            if ((current != null) && (current.Count > 0))
            {
                current.Finish();
                steps.Add(current);
                // The step is added before its offset is computed, so the first stored step always
                // gets an offset of 0.
                offset = (current.Time - steps[0].Time);
                current.TimeOffset = offset.TotalSeconds;
                current = null;
            }
        }

        /// <summary>
        /// When fewer than two steps exist, it returns without writing and leaves the steps stored,
        /// including the one that Move just closed.
        /// </summary>
        public void WriteLAS(string fileName, IntervalInfo info)
        {
            Move();
            if ((Count <= 1))
            {
                return;
            }
            // Curve counts come from the first stored step. Later steps have their own array
            // lengths, which Add fixed from their own first frames.
            int noiseCount = steps[0].Noise.Length;
            int voltageCount = steps[0].Voltage.Length;
            // Sorting by depth makes sorted[0] and the Min and Max calls refer to the shallowest
            // and deepest steps.
            NoiseStep[] sorted = steps.OrderBy(q => q.Depth).ToArray();
            string tempFile = Path.GetTempFileName();
            RecSession session = new RecSession(10);
            session.Start(tempFile, false);
            session.RepeatDepthLimitCM = 10000;
            int top = (int)session.RoundToStep(sorted.Min(q => q.Depth));
            int bottom = (int)session.RoundToStep(sorted.Max(q => q.Depth));
            DateTime time = sorted[0].Time;
            int depth = top;
            // Writes a filler record at each grid depth from top up to, but not including, bottom.
            // For example, with a Step of 10, top 100 and bottom 130, fillers go at 100, 110 and
            // 120. Each filler takes the Time of the last sorted step that rounds to its depth;
            // before any match it uses the shallowest step's Time.
            while ((depth < bottom))
            {
                OneStepRecord record = new OneStepRecord((long)depth);
                int index = 0;
                while ((index < sorted.Length))
                {
                    NoiseStep step = sorted[index];
                    if ((session.RoundToStep(step.Depth) == depth))
                    {
                        time = step.Time;
                    }
                    index = (index + 1);
                }
                record.Time = time;
                // Fillers carry WTime 0, so only real steps show a nonzero duration.
                Utils.Set(record.CurvesData, "WTime", 0d);
                session.AddRecord(record);
                depth = (depth + session.Step);
            }
            DepthDiapason diapason = new DepthDiapason((long)top, (long)bottom);
            LasWritingParams writingParams = new LasWritingParams();
            writingParams.AddMarkCurve = AddCurveParam.No;
            writingParams.AddSpeedCurve = AddCurveParam.No;
            writingParams.RepeataValues = true;
            // Curve order here sets the LAS column order: Time, WTime, all Noise curves, then all
            // Voltage curves.
            List<LineCurve> curves = new List<LineCurve>();
            curves.Add(new LineCurve() { Name = "Time", Unit = "с" });
            curves.Add(new LineCurve() { Name = "WTime", Unit = "" });
            decimal recordPoint = 0m;
            int noiseIndex = 0;
            while ((noiseIndex < noiseCount))
            {
                curves.Add(new LineCurve() { Name = ("Noise" + (noiseIndex + 1).ToString()), Unit = "", RecordPoint = recordPoint });
                noiseIndex = (noiseIndex + 1);
            }
            int voltageIndex = 0;
            while ((voltageIndex < voltageCount))
            {
                curves.Add(new LineCurve() { Name = ("Voltage" + (voltageIndex + 1).ToString()), Unit = "", RecordPoint = recordPoint });
                voltageIndex = (voltageIndex + 1);
            }
            // The real steps are added after the fillers, and their depth is rounded the same way,
            // so they land on grid points.
            int stepIndex = 0;
            while ((stepIndex < sorted.Length))
            {
                OneStepRecord stepRecord = sorted[stepIndex].ToRecord();
                stepRecord.DestIndex = session.RoundToStep(stepRecord.DestIndex);
                session.AddRecord(stepRecord);
                stepIndex = (stepIndex + 1);
            }
            session.SaveCurvesToLAS(diapason, curves.ToArray(), fileName, false, info, writingParams);
            // Cleanup runs only after a successful save. An exception thrown earlier leaves the
            // session open, the temporary file in place and the steps still stored.
            steps.Clear();
            session.Dispose();
            if (System.IO.File.Exists(tempFile))
            {
                System.IO.File.Delete(tempFile);
            }
            Clear();
        }

        public NoiseStayLasWriter()
        {
            steps = new List<NoiseStep>();
        }
    }
}
