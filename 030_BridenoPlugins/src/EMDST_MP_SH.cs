/*
 * Captures one binary record per incoming data frame while recording is on, and writes them all to
 * a new .raw file when recording stops. StartRecord empties the shared buffer and enables capture,
 * RegDataReceived appends records, and StopRecord disables capture, writes a header plus every
 * buffered record, then empties the buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brideno;

namespace Brideno.Plugins
{
	public class EMDST_MP_SH : Brideno.BasePlugin
	{
		bool RecordEnabled = false;

		/// <summary>
		/// Each entry is 432 bytes: an int zero, the depth, then 71 and 35 converted values, all
		/// four bytes each.
		/// </summary>
		List<byte[]> ZondBuffer = new List<byte[]>();

		public EMDST_MP_SH()
		{
			
		}

		public override void StartRecord()
		{
			ZondBuffer.Clear();
			RecordEnabled = true;
		}
		public override void StopRecord()
		{
			Brideno.Progress.SetCaption("Сохранение данных",true);

			RecordEnabled = false;

			string path = Brideno.RegPaths.RecordedDataPath + Planshet.Name + $@"\{Name}";

			if (!System.IO.Directory.Exists(path))
				System.IO.Directory.CreateDirectory(path);

			path += @"\" + Brideno.StringExtentions.GetDateString(true) + "_" + Planshet.Name + @"_ZONDS_EMDST_SEJSM_RAW" + @".raw";

			using(FileStream fs = new FileStream(path, System.IO.FileMode.Create))
			{
				BinaryWriter bw = new BinaryWriter(fs);

				// The header goes out as raw bytes with no length prefix, and the records follow
				// with no separators.
				bw.Write(System.Text.Encoding.ASCII.GetBytes("Raw:ZONDS:EMDST:SEJSM"));
				foreach(var v in ZondBuffer)
				{
					fs.Write(v, 0, v.Length);
				}
			}

			ZondBuffer.Clear();
		}
		public override void RegDataReceived(Brideno.RegData raw)
		{
			if (RecordEnabled)
			{
				if (!raw.HasNewData) return;

				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				System.IO.BinaryWriter binary = new System.IO.BinaryWriter(ms);
				ushort[] B = raw.DataB;

				binary.Write(0);
				binary.Write((float)raw.Depth_M);
				for (int i = 4; i < 75; i++)
				{
					int index = i * 2;
					// Two 16-bit words form one value with the low word first; for i = 4, B[8] = 1
					// and B[9] = 2 give 131073.
					int value = B[index] | (B[index + 1] << 16);

					binary.Write((float)value);
				}

				// Covers words B[212] to B[281], so words B[150] to B[211] are skipped.
				for(int i = 106; i < 141; i++)
				{
					int index = i * 2;
					int value = B[index] | (B[index + 1] << 16);

					binary.Write((float)value);
				}
				ZondBuffer.Add(ms.ToArray());
			}
		}
	}
}
