/*
 * Keeps one recorded interval as an IntervalInfo description plus a RecSession of per-step records
 * backed by a temporary file, and moves that pair to and from disk. WriteInterval writes a binary
 * file holding a 32-bit info length, a zero 32-bit word, the serialized info, and then
 * OneStepRecords walked from Diapason.Down back to Diapason.Up. Load reads that layout into a
 * fresh session, and LoadDataStSession appends such records to a caller's session. The export
 * methods pass the session and info to RecSession's LAS, LIS, WPI and GDT writers.
 * SaveTo1mmStepLas first resamples the records onto a one-millimetre depth grid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brideno.Registration
{
	public class RecordInterval
	{
		private bool progressBarEnabled;

		private IntervalInfo intervalInfo;

		private RecSession recSession;

		/// <summary>
		/// Leaves IntervalInfo and Session null, so the caller must set both before any Save method
		/// runs.
		/// </summary>
		public RecordInterval()
		{
			ProgressBarEnabled = true;
		}

		/// <summary>
		/// Rebuilds the records on a one-millimetre grid in a temporary session, using each
		/// record's depth channel, and writes the flagged line curves to LAS from that session.
		/// </summary>
		public void SaveTo1mmStepLas(string lasFile)
		{
			bool progressShown = Progress.Show(Localization.GetString(29584), false);
			try
			{
				RecSession session = Session;
				RecSession tempSession = new RecSession(1);
				tempSession.Start(Path.GetTempFileName(), false);
				// Maps depth in whole millimetres to the first session index where it appears, so
				// later indices with the same millimetre are ignored; for example, 1.2345 becomes
				// 1234.
				Dictionary<long, long> dictionary = new Dictionary<long, long>();
				for (long index = session.MinIndex; index < session.MaxIndex; index += session.Step)
				{
					OneStepRecord data = session.GetData(index);
					string depthKey = Localization.GetString(10188);
					if (data != null && data.Chanels.ContainsKey(depthKey))
					{
						double value = data.Chanels[depthKey];
						if (!double.IsNaN(value))
						{
							long depth = (long)(value * 1000.0);
							if (!dictionary.ContainsKey(depth))
							{
								dictionary.Add(depth, index);
							}
						}
					}
				}
				// If no record has a usable depth the map is empty and Min throws
				// InvalidOperationException; the finally block still closes the progress window.
				long minDepth = Enumerable.Min(dictionary.Keys);
				long maxDepth = Enumerable.Max(dictionary.Keys);
				long prevIndex = dictionary[minDepth];
				List<OneStepRecord> list = new List<OneStepRecord>();
				long prevDepth = minDepth;
				// Only millimetres present in the map close a segment, so a segment can span
				// several millimetres when depths were skipped.
				for (long depth = minDepth + 1; depth < maxDepth; depth++)
				{
					if (!dictionary.ContainsKey(depth))
					{
						continue;
					}
					long nextIndex = dictionary[depth];
					// Min and Max let the session indices run in either direction. The range
					// excludes nextIndex, so that record starts the next segment.
					for (long index = Math.Min(prevIndex, nextIndex); index < Math.Max(prevIndex, nextIndex); index += session.Step)
					{
						OneStepRecord data = session.GetData(index);
						if (data != null)
						{
							list.Add(data);
						}
					}
					for (int i = 0; i < list.Count; i++)
					{
						// Spreads the segment's records evenly from prevDepth toward depth using
						// Math.Round on decimal values; with a gap of 2 mm and 3 records from
						// 1000, the indices are 1000, 1001 (from 1000.67) and 1001 (from 1001.33).
						long destIndex = (long)Math.Round(prevDepth + (depth - prevDepth) / (decimal)list.Count * i);
						list[i].DestIndex = destIndex;
						tempSession.AddRecord(list[i]);
					}
					list.Clear();
					prevDepth = depth;
					prevIndex = nextIndex;
				}
				List<LineCurve> lasCurves = new List<LineCurve>();
				foreach (LineCurve item in IntervalInfo.Planshet.LineCurves)
				{
					if (item.SaveCurveToLas)
					{
						lasCurves.Add(item);
					}
				}
				// Overwrites the Diapason of the shared IntervalInfo, and the new value remains
				// after this call returns.
				IntervalInfo.Diapason = new DepthDiapason(minDepth, maxDepth);
				tempSession.SaveCurvesToLAS(IntervalInfo.Diapason, lasCurves.ToArray(), lasFile, false, IntervalInfo, new LasWritingParams(), true);
				tempSession.Close();
			}
			finally
			{
				if (progressShown)
				{
					Progress.Close();
				}
			}
		}

		/// <summary>
		/// Shows progress when ProgressBarEnabled is set and never fills in missing steps.
		/// </summary>
		public virtual void Save(string fileName)
		{
			WriteInterval(Session, IntervalInfo, fileName, ProgressBarEnabled, false);
		}

		public virtual void SaveToLis(string fileName, bool repeatValues)
		{
			Session.SaveCurvesToLIS(IntervalInfo.Diapason, IntervalInfo.Planshet.Curves.ToArray(), fileName, IntervalInfo, repeatValues);
		}

		public virtual void SaveToWPI(string fileName)
		{
			Session.SaveAcousticToWPI(fileName, IntervalInfo);
		}

		public virtual void SaveAcoustics(string path, bool repeatValues)
		{
			Session.SaveCurvesToGdt(IntervalInfo.Diapason, IntervalInfo.Planshet.Acoustics.ToArray(), path, repeatValues, IntervalInfo);
		}

		/// <summary>
		/// Curves without SaveCurveToLas are left out, and nothing is written when Session is null.
		/// </summary>
		public virtual void SaveToLas(string fileName, bool ShowParams, LasWritingParams prms)
		{
			if (Session != null)
			{
				List<LineCurve> list = new List<LineCurve>();
				foreach (LineCurve lineCurve in IntervalInfo.Planshet.LineCurves)
				{
					if (lineCurve.SaveCurveToLas)
					{
						list.Add(lineCurve);
					}
				}
				Session.SaveCurvesToLAS(IntervalInfo.Diapason, list.ToArray(), fileName, ShowParams, IntervalInfo, prms);
			}
		}

		/// <summary>
		/// The session is disposed but the reference is kept, so Session still returns the disposed
		/// object.
		/// </summary>
		public void Close()
		{
			if (Session != null)
			{
				Session.Dispose();
			}
		}

		public bool ProgressBarEnabled
		{
			get
			{
				return progressBarEnabled;
			}
			set
			{
				progressBarEnabled = value;
			}
		}

		public IntervalInfo IntervalInfo
		{
			get
			{
				return intervalInfo;
			}
			set
			{
				intervalInfo = value;
			}
		}

		public RecSession Session
		{
			get
			{
				return recSession;
			}
			set
			{
				recSession = value;
			}
		}

		/// <summary>
		/// Builds its own temporary session from the records of s in [Up, Down), stepping by
		/// info.Step and skipping empty steps.
		/// </summary>
		public RecordInterval(IntervalInfo info, RecSession s)
		{
			ProgressBarEnabled = true;
			IntervalInfo = info;
			Session = new RecSession(IntervalInfo.Step);
			Session.Start(Path.GetTempFileName(), false);
			for (long index = info.Diapason.Up; index < info.Diapason.Down; index += info.Step)
			{
				OneStepRecord data = s.GetData(index);
				if (data != null)
				{
					Session.AddRecord(data);
				}
			}
		}

		public void LoadDataStSession(string fileName, RecSession s, bool canCancel = false)
		{
			bool progressShown = false;
			if (ProgressBarEnabled)
			{
				string msg = Localization.GetString(29616);
				progressShown = Progress.Show(StringExtentions.Loc(msg, Localization.GetString(29652), Localization.GetString(29688)), false);
			}
			try
			{
				using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
				{
					// In the layout WriteInterval produces, the two leading 32-bit values read as
					// one little-endian Int64 equal the info length, because the second value is
					// zero; the seek then skips the info.
					long headerLength = new BinaryReader(fileStream).ReadInt64();
					fileStream.Seek(headerLength, SeekOrigin.Current);
					while (fileStream.Position < fileStream.Length)
					{
						// Multiplying before dividing keeps the integer percentage from collapsing
						// to zero.
						Progress.SetValue((int)(100 * fileStream.Position / fileStream.Length));
						OneStepRecord oneStepRecord = OneStepRecord.Deserialize(fileStream);
						s.AddRecord(oneStepRecord);
						// After the loop, PrevSkDepth holds the DestIndex of the last record in
						// the file.
						s.PrevSkDepth = oneStepRecord.DestIndex;
						// Cancellation is checked after each record is added, so records read so
						// far stay in s.
						if (canCancel && Progress.Canceling)
						{
							throw new CancelException();
						}
					}
				}
			}
			finally
			{
				if (progressShown)
				{
					Progress.Close();
				}
			}
		}

		public void Load(string fileName, bool onlyInfo, bool canCancel = true)
		{
			bool progressShown = false;
			try
			{
				string caption = StringExtentions.Loc(Localization.GetString(29616), Localization.GetString(29652), Localization.GetString(29688));
				if (!onlyInfo && ProgressBarEnabled)
				{
					progressShown = Progress.Show(caption, false);
				}
				using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
				{
					BinaryReader binaryReader = new BinaryReader(fileStream);
					// count is the length of the serialized info; the following word is read and
					// discarded.
					int count = binaryReader.ReadInt32();
					binaryReader.ReadInt32();
					byte[] buffer = binaryReader.ReadBytes(count);
					if (progressShown)
					{
						Progress.SetCaption(Localization.GetString(29730));
					}
					IntervalInfo = Brideno.Registration.IntervalInfo.Load(new System.IO.MemoryStream(buffer));
					IntervalInfo.FileName = fileName;
					IntervalInfo.Planshet.Roads.OrderRoads();
					// With onlyInfo set, only the header is read and Session keeps its previous
					// value.
					if (!onlyInfo)
					{
						// A file that holds the info but no records is rejected for a full load.
						if (fileStream.Position == fileStream.Length)
						{
							throw new Exception(Localization.GetString(29766));
						}
						Progress.SetCaption(caption);
						Session = new RecSession(IntervalInfo.Step);
						Session.RegistredByTime = IntervalInfo.RegistredByTime;
						Session.Start(Path.GetTempFileName(), false);
						while (fileStream.Position < fileStream.Length)
						{
							Progress.SetValue(fileStream.Position, fileStream.Length);
							if (canCancel && Progress.Canceling)
							{
								throw new CancelException();
							}
							OneStepRecord record = OneStepRecord.Deserialize(fileStream);
							Session.AddRecord(record);
						}
					}
				}
			}
			catch (CancelException)
			{
				// Cancellation is rethrown unchanged so the general handler below does not wrap
				// it.
				throw;
			}
			catch (Exception ex)
			{
				if (progressShown)
				{
					Progress.Close();
				}
				// Other failures are rethrown with a localized prefix added to the message and the
				// original exception kept as the inner exception.
				throw new Exception(Localization.GetString(29816) + ex.Message, ex);
			}
			finally
			{
				if (progressShown)
				{
					Progress.Close();
				}
			}
		}

		/// <summary>
		/// The file loads immediately, so a failed load throws out of the constructor.
		/// </summary>
		public RecordInterval(string fileName, bool onlyInfo)
		{
			ProgressBarEnabled = true;
			Load(fileName, onlyInfo);
		}

		public RecordInterval(string fileName, bool onlyInfo, bool progressEnabled)
		{
			ProgressBarEnabled = true;
			ProgressBarEnabled = progressEnabled;
			Load(fileName, onlyInfo);
		}

		/// <summary>
		/// Shows progress and does not fill in missing steps.
		/// </summary>
		public static void WriteInterval(RecSession s, IntervalInfo info, string fileName)
		{
			WriteInterval(s, info, fileName, true, false);
		}

		// Writes on the caller's thread, like Progress.ShowAsync, so the progress window stays on the UI thread.
		public static System.Threading.Tasks.Task WriteIntervalAsync(RecSession s, IntervalInfo info, string fileName)
		{
			// Any exception comes from this call itself and is not stored in the returned task,
			// which is already complete.
			WriteInterval(s, info, fileName);
			return System.Threading.Tasks.Task.CompletedTask;
		}

		public static System.Threading.Tasks.Task WriteIntervalAsync(RecSession s, IntervalInfo info, string fileName, bool showProgress, bool recoverMisses)
		{
			WriteInterval(s, info, fileName, showProgress, recoverMisses);
			return System.Threading.Tasks.Task.CompletedTask;
		}

		public static void WriteInterval(RecSession s, IntervalInfo info, string fileName, bool showProgress, bool recoverMisses)
		{
			// FileName is assigned before writing, so it changes even when the write fails.
			info.FileName = fileName;
			string msg = StringExtentions.Loc(Localization.GetString(29882), Localization.GetString(29918), Localization.GetString(29954));
			bool progressShown = false;
			if (showProgress)
			{
				progressShown = Progress.Show(msg, false);
			}
			try
			{
				using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
				{
					BinaryWriter binaryWriter = new BinaryWriter(fileStream);
					MemoryStream memoryStream = new MemoryStream();
					info.Save(memoryStream);
					int value = 0;
					// Position after Save equals the byte count of the serialized info, and this
					// count is what Load reads as the info length.
					binaryWriter.Write((int)memoryStream.Position);
					binaryWriter.Write(value);
					memoryStream.WriteTo(fileStream);
					Dictionary<long, long> dictionary = new Dictionary<long, long>();
					OneStepRecord lastRecord = null;
					Dictionary<string, double> lastValues = new Dictionary<string, double>();
					// Walks downward with Up included; equal Up and Down yield one step.
					for (long depth = info.Diapason.Down; depth >= info.Diapason.Up; depth -= s.Step)
					{
						// Skips the progress update when Up equals Down, which avoids dividing by
						// zero.
						if (info.Diapason.Down != info.Diapason.Up)
						{
							Progress.SetValue((int)(100 * (info.Diapason.Down - depth) / (info.Diapason.Down - info.Diapason.Up)));
						}
						OneStepRecord record = s.GetData(depth);
						// Recovery starts only after one real record has been written, so leading
						// gaps stay empty.
						if (recoverMisses && record == null && lastRecord != null)
						{
							// Takes the nearest record within Curve.DepthBreakThreshold past the
							// missing step and relabels the clone with the missing depth.
							for (long aheadDepth = depth; aheadDepth <= depth + Curve.DepthBreakThreshold; aheadDepth += s.Step)
							{
								record = s.GetData(aheadDepth);
								if (record != null)
								{
									record = record.GetClone();
									record.DestIndex = depth;
									break;
								}
							}
							if (record != null)
							{
								// lastValues is updated only in this recovery branch, from the
								// borrowed record's non-NaN values.
								foreach (KeyValuePair<string, double> item in record.CurvesData)
								{
									if (!double.IsNaN(item.Value))
									{
										lastValues[item.Key] = item.Value;
									}
								}
								// Enumerates a clone's data so that assigning into
								// record.CurvesData does not change the dictionary being
								// enumerated, which would throw InvalidOperationException.
								foreach (KeyValuePair<string, double> curveValue in record.GetClone().CurvesData)
								{
									if (double.IsNaN(curveValue.Value) && lastValues.ContainsKey(curveValue.Key))
									{
										record.CurvesData[curveValue.Key] = lastValues[curveValue.Key];
									}
								}
							}
						}
						if (record != null)
						{
							lastRecord = record;
							if (!dictionary.ContainsKey(record.DestIndex))
							{
								dictionary.Add(record.DestIndex, fileStream.Position);
							}
							else
							{
								dictionary[record.DestIndex] = fileStream.Position;
							}
							// Records are appended one after another with no per-record header,
							// and Load reads them back until end of stream.
							record.Serialize(fileStream);
						}
					}
				}
			}
			catch (Exception innerException)
			{
				if (progressShown)
				{
					Progress.Close();
				}
				// Any failure, including a bad path, is rethrown under a localized message with
				// the original exception inside.
				throw new Exception(Localization.GetString(29998), innerException);
			}
			finally
			{
				if (progressShown)
				{
					Progress.Close();
				}
			}
		}
	}
}
