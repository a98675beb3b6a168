/*
 * Splits each incoming data frame into fixed-size channel blocks, turns each block into a
 * calculated record, and stores the records in a temporary RecSession at indices spread over
 * depth. StartRecord reads the block layout and step from the arguments and opens the session.
 * ChannelsCalculated then feeds records through AddRecordAtDepth, which holds them until the depth
 * changes. WritingInterval flushes whatever is still held, saves the flagged curves to a LAS file
 * and closes the session. The recording flag, the held records and the last depth are shared
 * across these calls, so StartRecord must run before data arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

using Brideno.Registration;


namespace Brideno.Plugins
{
	public class LAS_1mm : BasePlugin
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LAS_1mm()
		{
			// Defaults give one block and a step of 1. channelsPerBlock stays 0, so blocks hold no
			// values until the argument sets it.
			blockCount = 1;
			isFirstRecord = true;
			step = 1;
			textBuffer = new System.Text.StringBuilder();
			pendingRecords = new System.Collections.Generic.List<OneStepRecord>();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
			// int.TryParse writes 0 into the field when a present value fails to parse, so a bad
			// argument replaces the default rather than keeping it.
			if (base.ArgParams.ContainsKey(global::HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(100436)))
			{
				int.TryParse(base.ArgParams[global::HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(100436)], out this.channelsPerBlock);
			}
			if (base.ArgParams.ContainsKey(global::HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(100458)))
			{
				int.TryParse(base.ArgParams[global::HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(100458)], out this.blockCount);
			}
			if (base.ArgParams.ContainsKey(global::HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(100484)))
			{
				int.TryParse(base.ArgParams[global::HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(100484)], out this.step);
			}
			this.StartRegistring();
			this.tempFileName = Path.GetTempFileName();
			this.recSession = new RecSession(this.step);
			this.recSession.Start(this.tempFileName, false);
			// Reset on every start so record numbering, the depth origin and held records don't
			// carry over from an earlier run.
			this.recordIndex = 0;
			this.isRecording = true;
			this.isFirstRecord = true;
			this.pendingRecords.Clear();
			this.textBuffer = new System.Text.StringBuilder();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddRecordAtDepth(OneStepRecord record, int depth)
        {
            if (this.isFirstRecord)
            {
                this.lastDepth = depth;
                this.isFirstRecord = false;
            }
            // Records that share one depth wait in pendingRecords. When a new depth arrives, they
            // are spaced evenly from lastDepth towards it. With lastDepth 1000, depth 1010 and 4
            // held records, the values are 1000, 1002.5, 1005 and 1007.5. Math.Round on decimal
            // rounds half to even, giving 1000, 1002, 1005 and 1008, and RoundToStep then snaps
            // each one to the session step.
            if (depth != this.lastDepth && this.pendingRecords.Count > 0)
            {
                for (int i = 0; i < this.pendingRecords.Count; i++)
                {
                    long destIndex = (long)global::System.Math.Round((decimal)this.lastDepth + (decimal)(depth - this.lastDepth) / (decimal)this.pendingRecords.Count * (decimal)i);
                    destIndex = this.recSession.RoundToStep(destIndex);
                    this.pendingRecords[i].DestIndex = destIndex;
                    this.recSession.AddRecord(this.pendingRecords[i]);
                }
                this.pendingRecords.Clear();
            }
            // The new record becomes the first of the next group, so the group that reaches the
            // final depth is only written by WritingInterval.
            this.pendingRecords.Add(record);
            this.lastDepth = depth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
            // Only stops accepting data; held records stay buffered until WritingInterval.
            this.isRecording = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WritingInterval(string fileName, Brideno.Registration.IntervalInfo info, Brideno.Registration.RecSession session)
        {
            this.isRecording = false;
            base.WritingInterval(fileName, info, session);
            string lasFileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + global::HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(10374) + this.step.ToString() + global::HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(100496));
            List<LineCurve> list = new List<LineCurve>();
            foreach (LineCurve lineCurve1 in base.Planshet.LineCurves)
            {
                if (lineCurve1.SaveCurveToLas)
                {
                    list.Add(lineCurve1);
                }
            }
            // Records left at the last depth have no following depth to spread towards, so all of
            // them get the same index, rounded to the step.
            foreach (OneStepRecord pending in this.pendingRecords)
            {
                pending.DestIndex = this.recSession.RoundToStep((long)this.lastDepth);
                this.recSession.AddRecord(pending);
            }
            this.pendingRecords.Clear();
            // The LAS output covers the whole index range the session actually received.
            DepthDiapason depthDiapason = new DepthDiapason(this.recSession.MinIndex, this.recSession.MaxIndex);
            this.recSession.SaveCurvesToLAS(depthDiapason, list.ToArray(), lasFileName, false, info, new LasWritingParams(), true);
            this.recSession.Close();
            if (File.Exists(this.tempFileName))
            {
                // A failed delete of the temporary file is ignored, so it cannot stop the interval
                // from finishing.
                try
                {
                    File.Delete(this.tempFileName);
                }
                catch { }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Frames are dropped unless there is new data, recording is on and a session exists,
            // which covers calls made before StartRecord or after a stop.
            if (!raw.HasNewData)
            {
                return;
            }
            if (!this.isRecording)
            {
                return;
            }
            if (this.recSession == null)
            {
                return;
            }
            ushort[] dataB = raw.DataB;
            for (int block = 0; block < this.blockCount; block++)
            {
                ushort[] array = new ushort[this.channelsPerBlock];
                for (int i = 0; i < this.channelsPerBlock; i++)
                {
                    // Block b takes the slice starting at channelsPerBlock * b. With 8 channels,
                    // block 2 reads dataB[16] to dataB[23]. DataB must hold at least
                    // channelsPerBlock * blockCount values.
                    array[i] = dataB[i + this.channelsPerBlock * block];
                }
                RegData regData = (RegData)raw.Clone();
                regData.DataB = array;
                // The clone gets the running count before the increment, while the OneStepRecord
                // below is built with the value after it.
                regData.DepthCM = this.recordIndex++;
                RegistredData registredData = new RegistredData(regData, base.PriborConfig, base.Planshet);
                if (PFT_90_60_Calc.Current != null)
                {
                    PFT_90_60_Calc.Current.ChannelsCalculated(registredData, regData);
                }
                OneStepRecord oneStepRecord = new OneStepRecord((long)this.recordIndex);
                oneStepRecord.AddData(registredData);
                oneStepRecord.CalculateChanels(base.PriborConfig, base.Planshet);
                // Channels found in the frame-wide result but not in this block's own result are
                // copied in after CalculateChanels and before CalculateCurves.
                foreach (string key in data.Chanels.Keys)
                {
                    if (!registredData.Chanels.ContainsKey(key))
                    {
                        Brideno.Utils.Set(registredData.Chanels, key, data.Chanels[key]);
                    }
                }
                oneStepRecord.CalculateCurves(base.Planshet);
                // Every block of a frame is passed the same depth (DepthCM times 10), so they
                // collect as one group and are spaced out once the next depth arrives.
                this.AddRecordAtDepth(oneStepRecord, raw.DepthCM * 10);
            }
        }

        private int channelsPerBlock;
        private int blockCount;
        /// <summary>
        /// Running count of blocks since StartRecord, used as the per-block DepthCM and record
        /// index.
        /// </summary>
        private int recordIndex;
        private bool isRecording;
        private bool isFirstRecord;
        private int step;
        private System.Text.StringBuilder textBuffer;
        private string tempFileName;
        private RecSession recSession;
        private int extraValue;
        /// <summary>
        /// Depth of the group currently held in pendingRecords; it is the start point for spacing
        /// that group.
        /// </summary>
        private int lastDepth;
        private List<OneStepRecord> pendingRecords;
    }
}
