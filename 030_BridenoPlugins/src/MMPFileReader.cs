/*
 * Reads a binary file of MMPFrame records, each carrying one wave of a named zond, and rebuilds
 * recorded intervals from it. The constructor runs ReadZonds, which scans frames until each
 * distinct zond name has been seen once. That scan fixes the frame size, wave size and zond count,
 * and takes the first zond name (Eject) as the marker for the start of each frame group.
 * RestoreInterval maps an interval's zone numbers to file offsets and lays the zonds out as
 * acoustic curves in a cloned Planshet. It then streams frames into a buffer that is flushed as
 * one depth record whenever an Eject frame appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.IO;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno.Registrators;
using Brideno.Dialogs.Registration;

namespace Brideno.Plugins
{
	public class MMPFileReader
	{
		/// <summary>
		/// Starts at 52 and is replaced by the WavesCount of each frame ReadZonds reads; ReadZonds
		/// stops once that many distinct zond names are collected.
		/// </summary>
		public int ZondCount;
		private int waveSize;
		public const int MaxZone = 2097148;
		private string fileName;
		private int fullFramesCount;
		/// <summary>
		/// Name of the first frame in the file; in RestoreInterval a frame with this name closes
		/// the previous group and starts a new one.
		/// </summary>
		private string eject;
		private int frameSizeBytes;
		/// <summary>
		/// Holds the first frame met for each distinct zond name; its key order sets the acoustic
		/// road order in PreparePlanshet.
		/// </summary>
		public Dictionary<string, MMPFrame> Zonds;
		/// <summary>
		/// Leading elements of the wave buffer before the first wave; PreparePlanshet's channel
		/// numbers and RestoreInterval's copy offsets both add it.
		/// </summary>
		private int wavesHeaderSize;

		/// <summary>
		/// Marker that FindSynq searches for to find the next frame after one fails to parse.
		/// </summary>
		public static byte[] synq = { 1, 112, 121, 116, 114 };

		public int WaveSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return waveSize;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				waveSize = value;
			}
		}

		public string FileName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return fileName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				fileName = value;
			}
		}

		public int FullFramesCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return fullFramesCount;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				fullFramesCount = value;
			}
		}

		private string Eject
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return eject;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				eject = value;
			}
		}

		public int FrameSizeBytes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return frameSizeBytes;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				frameSizeBytes = value;
			}
		}

		/// <summary>
		/// Integer half of the frame size, so 1040 bytes gives 520; RestoreInterval multiplies a
		/// zone number by it to get a byte offset.
		/// </summary>
		public int ZoneSizeWords
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return FrameSizeBytes / 2;
			}
		}

		/// <summary>
		/// FrameSizeBytes, ZondCount, WaveSize and Eject keep their defaults until ReadZonds runs,
		/// so it runs here before any other member is used.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MMPFileReader(string fileName)
		{
			ZondCount = 52;
			wavesHeaderSize = 32;
			FileName = fileName;
			ReadZonds();
		}

		/// <summary>
		/// Returns group num keyed by zond name, keeping the first of duplicate names; empty when
		/// the file is missing or num is negative.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Dictionary<string, MMPFrame> GetFrames(int num)
		{
			Dictionary<string, MMPFrame> dictionary = new Dictionary<string, MMPFrame>();
			if (System.IO.File.Exists(FileName) && num >= 0)
			{
				using (FileStream fileStream = System.IO.File.OpenRead(FileName))
				{
					// Offset assumes each stored record holds ZondCount frames of FrameSizeBytes;
					// the product is computed in long.
					fileStream.Position = (long)num * ZondCount * FrameSizeBytes;
					for (int i = 0; i < ZondCount; i++)
					{
						MMPFrame mMPFrame = new MMPFrame(fileStream);
						if (!dictionary.ContainsKey(mMPFrame.ZondName))
						{
							dictionary.Add(mMPFrame.ZondName, mMPFrame);
						}
					}
				}
			}
			return dictionary;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RestoreInterval()
		{
			OpenIntervalDlg openIntervalDlg = new OpenIntervalDlg();
			openIntervalDlg.MultiSelect = true;
			openIntervalDlg.HideRestore = true;
			if (openIntervalDlg.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			RestoreInterval((string[])openIntervalDlg.SelectedFiles);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RestoreInterval(string[] ints)
		{
			string[] array = ints;
			for (int i = 0; i < array.Length; i++)
			{
				string intervalFile = array[i];
				RestoreInterval(intervalFile);
			}
		}

		/// <summary>
		/// Record points of existing acoustics are kept by name, first occurrence winning. Each
		/// zond then gets its own road of width 4, followed by width-6 roads for line curves and
		/// three fixed curves.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void PreparePlanshet(Planshet p, IntervalInfo info)
		{
			Dictionary<string, decimal> dictionary = new Dictionary<string, decimal>();
			foreach (Acoustic current in p.Acoustics)
			{
				if (!dictionary.ContainsKey(current.Name))
				{
					dictionary.Add(current.Name, current.RecordPoint);
				}
			}
			p.Curves.Clear();
			p.Roads.Clear();
			int road = 0;
			foreach (string zond in Zonds.Keys)
			{
				// DeltaNS 4000 gives delta 4; with WaveSize 512, EndViewMks becomes 4 * 512 =
				// 2048.
				decimal delta = (decimal)Zonds[zond].DeltaNS / new decimal(1000);
				decimal recordPoint = default(decimal);
				if (dictionary.ContainsKey(zond))
				{
					recordPoint = dictionary[zond];
				}
				Acoustic acoustic = new Acoustic();
				acoustic.Name = zond;
				acoustic.Mnemonic = zond;
				acoustic.StartViewMks = 0;
				acoustic.Road = road + 1;
				acoustic.EndViewMks = (int)(delta * (decimal)WaveSize);
				acoustic.Delta = delta;
				// One-based channel of this zond's wave: with WaveSize 512 and road 2 it is 1 +
				// 1024 + 32 = 1057.
				acoustic.WaveStartChannel = 1 + road * WaveSize + wavesHeaderSize;
				acoustic.WaveLengthChannel = WaveSize;
				acoustic.RecordPoint = recordPoint;
				p.Roads.AddRoad(new decimal(4));
				p.Curves.Add(acoustic);
				road++;
			}
			p.Roads.AddRoad(new decimal(6));
			int count = 0;
			foreach (LineCurve lineCurve in info.Planshet.LineCurves)
			{
				lineCurve.Road = road + 1;
				p.Curves.Add(lineCurve);
				// Only the fifth line curve adds a road, so curves one to five share the first
				// width-6 road and all later ones share the next.
				if (++count == 5)
				{
					p.Roads.AddRoad(new decimal(6));
					road++;
				}
			}
			p.Roads.AddRoad(new decimal(6));
			road++;
			LineCurve intervalCurve = new LineCurve();
			intervalCurve.Name = "Интервал";
			intervalCurve.Expression = "[ГК.Интервал]";
			intervalCurve.Road = road + 1;
			p.Curves.Add(intervalCurve);
			LineCurve deltaCurve = new LineCurve();
			deltaCurve.Name = "Дельта";
			deltaCurve.Expression = "1000/[Скорость]";
			deltaCurve.Road = road + 1;
			p.Curves.Add(deltaCurve);
			LineCurve extraCurve = new LineCurve();
			extraCurve.Name = "";
			extraCurve.Expression = "";
			extraCurve.Road = road + 1;
			p.Curves.Add(extraCurve);
		}

		/// <summary>
		/// Arrays of different lengths are unequal; two empty arrays are equal.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool ArrEquals(byte[] buf1, byte[] buf2)
		{
			if (buf1.Length != buf2.Length)
			{
				return false;
			}
			for (int i = 0; i < buf1.Length; i++)
			{
				if (buf1[i] != buf2[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Steps one byte at a time, reading synq.Length bytes at each position. On a match it
		/// rewinds to the marker's start so the next MMPFrame read begins there. With no match it
		/// stops once the position is within synq.Length bytes of the end.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FindSynq(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			long position = stream.Position;
			while (stream.Position + synq.Length < stream.Length)
			{
				if (ArrEquals(reader.ReadBytes(synq.Length), synq))
				{
					stream.Position = position;
					return;
				}
				position++;
				stream.Position = position;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void RestoreInterval(string intervalFile)
		{
			RecordInterval interval = new RecordInterval(intervalFile, false, false);
			IntervalInfo info = interval.IntervalInfo;
			bool progressShown = Progress.Show("", false);
			// Zones keyed by zone number, each giving a depth and a time.
			Dictionary<int, DepthMT> zones = FlashDataRestorer.GetZonesFromInterval(interval, "", 2, true, "", 0, MaxZone, true, 1000);
			// With no zones, the interval and the progress window are closed before throwing,
			// since the try/finally below is not yet entered.
			if (zones.Count == 0)
			{
				interval.Close();
				if (progressShown)
				{
					Progress.Close();
				}
				throw new Exception("");
			}
			// Works on a clone so the interval's own Planshet stays as read.
			Planshet planshet = (Planshet)info.Planshet.GetClone();
			PreparePlanshet(planshet, info);
			DataProcessor processor = new DataProcessor();
			processor.SaveDataTuQueue = false;
			string tempFile = Path.GetTempFileName();
			try
			{
				PriborConfig config = PriborConfig.FromFile(RegPaths.CfgPath + planshet.PriborName + "");
				processor.SetContext(planshet, config);
				processor.Create(info.Step, tempFile);
				int firstZone = zones.Keys.Min();
				// With a 1040-byte frame, zone 100 starts at 100 * 520 = 52000.
				long startPosition = (long)firstZone * (long)ZoneSizeWords;
				long endPosition = (long)zones.Keys.Max() * (long)ZoneSizeWords;
				// One record's buffer: the header, then one WaveSize slot per zond.
				ushort[] data = new ushort[Zonds.Count * WaveSize + wavesHeaderSize];
				DateTime time = zones[firstZone].Time;
				int depth = zones[firstZone].Depth;
				int total = zones.Count;
				int processed = 0;
				using (FileStream fileStream = System.IO.File.OpenRead(FileName))
				{
					fileStream.Position = startPosition;
					double speed = 0d;
					double firstValue = 0d;
					double secondValue = 0d;
					// Stops when less than a full frame remains or the position passes the last
					// zone's offset.
					while (fileStream.Position <= fileStream.Length - FrameSizeBytes && fileStream.Position <= endPosition)
					{
						// Counts every frame attempt, failed ones included, for the progress bar
						// against the zone count.
						processed++;
						MMPFrame frame = null;
						try
						{
							frame = new MMPFrame(fileStream);
						}
						catch
						{
							// A frame that fails to parse is skipped by resynchronising on the
							// marker and reading again.
							FindSynq(fileStream);
							continue;
						}
						// An Eject frame flushes the waves gathered so far before its own wave is
						// copied, so it opens the next group; addresses missing from the zone map
						// keep the previous time and depth.
						if (frame.ZondName == Eject)
						{
							if (zones.ContainsKey(frame.Adress))
							{
								time = zones[frame.Adress].Time;
								depth = zones[frame.Adress].Depth;
							}
							RegData regData = new RegData(new ushort[16], data);
							regData.DepthCM = depth;
							regData.Time = time;
							regData.HasNewData = true;
							OneStepRecord record = (OneStepRecord)interval.Session.GetData(depth);
							// Without a session record at this depth, speed and the two channel
							// values carry over from the last record that had one.
							if (record != null)
							{
								Dictionary<string, double> channels = record.Chanels;
								speed = record.Speed;
								regData.Mark = record.MM;
								if (channels.ContainsKey(""))
								{
									firstValue = channels[""];
								}
								if (channels.ContainsKey(""))
								{
									secondValue = channels[""];
								}
							}
							regData.Speed = speed;
							RegistredData registredData = new RegistredData(regData, config, planshet);
							frame.SetChannels(registredData);
							Utils.Set(registredData.Chanels, "", firstValue);
							Utils.Set(registredData.Chanels, "", secondValue);
							processor.AddData(regData, registredData);
							// A fresh zero buffer so the flushed group's waves do not carry into
							// the next one.
							data = new ushort[data.Length];
							Progress.SetValue((decimal)processed, (decimal)total);
						}
						// WaveNum 3 with WaveSize 512 lands at 2 * 512 + 32 = 1056, the zero-based
						// form of channel 1057 from PreparePlanshet.
						int waveIndex = frame.WaveNum - 1;
						frame.Wave.CopyTo(data, waveIndex * WaveSize + wavesHeaderSize);
						frame.MinGKData.CopyTo(data, 9);
					}
				}
				RecSession session = processor.Session;
				info.Init(planshet, new DepthDiapason(session.MinIndex, session.MaxIndex), session);
				string outputFile = Path.GetDirectoryName(info.FileName) + "" + Path.GetFileName(info.FileName);
				RecordInterval.WriteInterval(session, info, outputFile, true, false);
			}
			finally
			{
				// Runs on success and failure alike, and closes progress only if this method
				// opened it.
				if (interval != null)
				{
					interval.Close();
				}
				processor.Close();
				if (System.IO.File.Exists(tempFile))
				{
					System.IO.File.Delete(tempFile);
				}
				if (progressShown)
				{
					Progress.Close();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadZonds()
		{
			bool progressShown = Progress.Show("Чтение файла " + Path.GetFileName(FileName), false);
			try
			{
				if (System.IO.File.Exists(FileName))
				{
					Zonds = new Dictionary<string, MMPFrame>();
					using (FileStream fileStream = System.IO.File.OpenRead(FileName))
					{
						// FrameSizeBytes is 0 on the first pass, so the first frame is read
						// whenever the file is non-empty; after that more than one frame must
						// remain.
						while (fileStream.Position < fileStream.Length - (long)FrameSizeBytes)
						{
							MMPFrame mMPFrame = new MMPFrame(fileStream);
							if (Eject == null)
							{
								Eject = mMPFrame.ZondName;
							}
							FrameSizeBytes = mMPFrame.FrameSize;
							ZondCount = mMPFrame.WavesCount;
							WaveSize = mMPFrame.WaveSize;
							if (!Zonds.ContainsKey(mMPFrame.ZondName))
							{
								Zonds.Add(mMPFrame.ZondName, mMPFrame);
							}
							// Returning here skips the FullFramesCount update for this frame,
							// leaving the previous frame's value.
							if (Zonds.Count == ZondCount)
							{
								return;
							}
							// A 1,040,000-byte file with 52 zonds of 1040 bytes gives 1,040,000 /
							// 54,080 = 19 whole groups.
							FullFramesCount = (int)(fileStream.Length / (ZondCount * FrameSizeBytes));
							Progress.SetValue((decimal)fileStream.Position, (decimal)fileStream.Length);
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
	}
}
