/*
 * Keeps a track of binary frames while recording is on and hands the finished file to the interval
 * writer. StartRecord clears the buffer and turns capture on. RegDataReceived then adds a frame
 * for each packet whose Counter is lower than the one before it. StopRecordPressed writes a header
 * and the buffered frames to a file and stores its path in RangenTrack. WritingInterval then adds
 * that path to the interval's extra files if the file exists. All of this state is per instance,
 * so results depend on the order start, data, stop, write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
	public class VP48 : BasePlugin
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
		{
			if (this.RangenTrack != null && File.Exists(this.RangenTrack))
			{
				info.OtherFormatFiles.Add(this.RangenTrack);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StopRecordPressed()
		{
			this.EndDepth = this.CurrentRangen;
			this.IsRangen = false;
			this.EndtTime = DateTime.Now;
			// The file name joins fixed text, the date string and the Planshet name. If no frames
			// were captured, DealingRangenFile returns null, so WritingInterval attaches nothing
			// for this session.
			this.RangenTrack = this.DealingRangenFile(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(8082) + StringExtentions.GetDateString(true) + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(20868) + this.Planshet.Name, this.RangenCurve);
			this.RangenCurve.Clear();
		}

		/// <summary>
		/// The header holds text lines for well fields, the device number, the current date and
		/// time, the operator and the description. It is encoded with code page 1251.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual byte[] GetHeader()
		{
			WellInfo currentWellInfo = WellInfo.CurrentWellInfo;
			MemoryStream memoryStream = new MemoryStream();
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55682) + currentWellInfo.Mest);
			stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55714) + currentWellInfo.Fld);
			stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55734) + currentWellInfo.Kust);
			stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55748) + currentWellInfo.Well);
			stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(155458));
			stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55802) + this.Planshet.PriborNumber.Default);
			stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55832) + DateTime.Now.ToShortDateString());
			stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55862) + DateTime.Now.ToLongTimeString());
			stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55894) + currentWellInfo.Operator);
			stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55916) + currentWellInfo.Description);
			binaryWriter.Write(Encoding.GetEncoding(1251).GetBytes(stringBuilder.ToString()));
			// Two zero bytes end the text block, so a reader can find where the frame data starts.
			binaryWriter.Write((ushort)0);
			return memoryStream.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegDataReceived(RegData raw)
		{
			// Stored on every packet, whether or not capture is on, so StartRecord and
			// StopRecordPressed can take the latest depth.
			this.CurrentRangen = (long)raw.DepthCM;
			// Capture happens only when Counter drops, for example 200 then 3, not 3 then 4.
			// PreviousRangen starts at 0, so a first packet with a non-negative Counter is never
			// taken.
			if (raw.Counter < this.PreviousRangen && this.IsRangen)
			{
				this.RangenCurve.Add(this.GetFrame(raw));
			}
			this.PreviousRangen = raw.Counter;
		}

		/// <summary>
		/// A frame is DepthCM, then a zero int of 4 bytes, then the first 1030 DataB values, each
		/// written as a 4-byte int. DataB needs at least 1030 entries or the indexing throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] GetFrame(RegData rd)
		{
			MemoryStream memoryStream = new MemoryStream();
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			binaryWriter.Write(rd.DepthCM);
			binaryWriter.Write(0);
			for (int i = 0; i < 1030; i++)
			{
				binaryWriter.Write((int)rd.DataB[i]);
			}
			return memoryStream.ToArray();
		}

		/// <summary>
		/// Returns null for an empty list without touching the disk. Otherwise it creates the
		/// folder if needed and overwrites any same-named file, because FileMode.Create is used. It
		/// writes the header and then the frames in capture order, and returns the full path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string DealingRangenFile(string fileName, List<byte[]> frames)
		{
			bool noFrames = frames.Count == 0;
			string result;
			if (noFrames)
			{
				result = null;
			}
			else
			{
				string folder = RegPaths.RecordedDataPath + this.Planshet.Name + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6144);
				if (!Directory.Exists(folder))
				{
					Directory.CreateDirectory(folder);
				}
				string filePath = folder + fileName + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(37714);
				using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
				{
					byte[] header = this.GetHeader();
					fileStream.Write(header, 0, header.Length);
					foreach (byte[] array in frames)
					{
						fileStream.Write(array, 0, array.Length);
					}
				}
				result = filePath;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StartRecord()
		{
			// Clearing RangenTrack here keeps the previous session's file from being attached to
			// the next interval.
			this.IsRangen = true;
			this.RangenCurve.Clear();
			this.StartTime = DateTime.Now;
			this.StartDepth = this.CurrentRangen;
			this.RangenTrack = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public VP48()
		{
			jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
			this.RangenCurve = new List<byte[]>();
			this.Step = 10L;
			this.StartTime = DateTime.Now;
			this.EndtTime = DateTime.Now;
		}

		private bool IsRangen;

		private int PreviousRangen;

		private List<byte[]> RangenCurve;

		protected long StartDepth;

		protected long EndDepth;

		protected long Step;

		protected DateTime StartTime;

		protected DateTime EndtTime;

		protected float Speed;

		private long CurrentRangen;

		private string RangenTrack;
	}
}
