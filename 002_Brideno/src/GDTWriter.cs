/*
 * Writes a depth-indexed data trace as two files: a binary data file whose name is the given name
 * plus ".gpd", and a text parameter file of key=value lines under the given name. A caller opens
 * the data file with Start_Record or Resume_Record, writes one frame per depth step through the
 * WriteData overloads, then calls WriteParamData and Stop_Record. Each WriteData call advances
 * Roof or Foot by Step through IncDepth, so the parameter file ends up recording the depth range
 * that was written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
namespace Brideno
{
	[Serializable]
	public class GDTWriter : GDT
	{
		public GDTParams Params;

		/// <summary>
		/// Values of Params.Format; S3FMT holds one float per depth step (GDTReader format 1).
		/// </summary>
		public static class FileFormat
		{
			public const int S3FMT = 1;
		}

		/// <summary>
		/// Chooses which depth bound IncDepth moves: true lowers Roof, false raises Foot.
		/// </summary>
		bool Direction_Up;
		public bool DirectionUp
		{
			get
			{
				return Direction_Up;
			}
			set
			{
				Direction_Up = value;
			}
		}

		FileStream param_stream;
		FileStream data_stream;
		StreamWriter param_sw;
		BinaryWriter data_bw;

		string param_file_name;
		string data_file_name;

		public string FileName
		{
			get
			{
				return param_file_name;
			}
		}

		Dictionary<string, string> _Addit;
		public Dictionary<string, string> Addit
		{
			get
			{
				return _Addit;
			}
			set
			{
				_Addit = value;
			}
		}

		DateTime _Time;
		public DateTime Time
		{
			get
			{
				return _Time;
			}
			set
			{
				_Time = value;
			}
		}

		string GetDateString()
		{
			DateTime dt = Time;
			return dt.ToShortDateString() + "-" + dt.ToShortTimeString();
		}

		/// <summary>
		/// Default header values: format 3 with samples 0..511 in steps of 1, depth step 0.1, and
		/// null value -9999.
		/// </summary>
		void InitParams()
		{
			Params.Caption = "";
			Params.SourceFile = "";
			Params.Step = 0.1;
			Params.Foot = 0;
			Params.Roof = 0;
			Params.Begin = 0;
			Params.Delta = 1m;
			Params.End = 511m;
			Params.Format = 3;
			Params.Measure = "";
			Params.Remark = "";
			Params.NullValueStr = "-9999";
			Params.CreateTime = GetDateString();
			Params.ModifyTime = GetDateString();
		}


		/// <summary>
		/// True until the first frame is written, so the first frame stays at the start depth
		/// instead of advancing it.
		/// </summary>
		public bool FirstFrame;
		/// <summary>
		/// Creates no files; nothing can be written until Start_Record or Resume_Record opens the
		/// data stream.
		/// </summary>
		public GDTWriter(string fileName, string waveName)
		{
			_Addit = new Dictionary<string, string>();
			_Time = DateTime.Now;
			FirstFrame = true;
			_AdditionalStrings = new List<string>();
			InitParams();
			Params.Caption = waveName;
			param_file_name = fileName;
			data_file_name = fileName + ".gpd";
		}

		public void Start_Record()
		{
			FirstFrame = true;
			// FileMode.Create truncates any existing data file, so recording starts from an empty
			// file.
			data_stream = new FileStream(data_file_name, FileMode.Create);
			data_bw = new BinaryWriter(data_stream);
			Params.CreateTime = GetDateString();
		}

		public void Resume_Record()
		{
			// Appends to the existing data file without resetting FirstFrame, so depth keeps
			// counting from the current Roof or Foot.
			data_stream = new FileStream(data_file_name, FileMode.OpenOrCreate);
			data_stream.Seek(0L, SeekOrigin.End);
			data_bw = new BinaryWriter(data_stream);
			Params.CreateTime = GetDateString();
		}

		public int DataSize {
			get
			{
				switch (Params.Format)
				{
					case 1:
						return 4;
					case 2:
						return 1;
					case 3:
						// Bytes per frame: one 2-byte value per sample from Begin to End. With the
						// defaults, (511 - 0) / 1 + 1 = 512 samples, so 1024 bytes.
						return (int)((Params.End - Params.Begin) / Params.Delta + 1m) * 2;
					case 4:
						return 4;
					case 5:
						return (int)((Params.End - Params.Begin) / Params.Delta + 1m) * 2;
					case 6:
						return 4;
					case 7:
						return 4;
					default:
						throw new GDTException("Неизвестный тип данных:" + Params.Format);
				}
			}
		}

		/// <summary>
		/// Rewrites the data file with its frames in reverse order, using DataSize as the frame
		/// length. Roof and Foot are left unchanged.
		/// </summary>
		public void InvertDepth()
		{
			FileStream fs;
			byte[] fileBytes;
			int All;
			int sz;
			int Sz;
			int i;
			fs = new FileStream(data_file_name, FileMode.Open);
			fileBytes = new byte[fs.Length];
			fs.Read(fileBytes, 0, (int)fs.Length);
			fs.Close();
			All = fileBytes.Length;
			sz = DataSize;
			// Integer division, so any trailing bytes that do not fill a whole frame are dropped.
			// For example, 2050 bytes at 1024 bytes per frame give 2 frames.
			Sz = All / sz;
			Start_Record();

			// Frame i is copied from offset (Sz - i) * sz, so the last frame in the old file is
			// written first.
			for (i = 1; i <= Sz; i++)
			{
				data_bw.Write(fileBytes, (Sz - i) * sz, sz);
			}
			Stop_Record();
		}

		/// <summary>
		/// Writes every record in the list in one pass, converting each one according to viewCode,
		/// then writes the parameter file and closes the data file. This does not touch FirstFrame
		/// handling or the depth values.
		/// </summary>
		public void WriteArrayList(List<LISRecord> list, byte viewCode)
		{
			Start_Record();
			foreach (LISRecord z in list)
			{
				switch (viewCode)
				{
					case (byte)'B':
						data_bw.Write(z.Data);
						break;
					case (byte)'D':
						{
							float[] ints = LIS.ConvertToFloat32Data(z.Data);
							for (int j = 0; j < ints.Length; j++)
							{
								if (Params.Format == 1)
									data_bw.Write(ints[j]);
								else
									data_bw.Write((ushort)ints[j]);
							}
							break;
						}
					case (byte)'I':
						{
							int[] ints = LIS.ConvertToINT32Data(z.Data);
							for (int j = 0; j < ints.Length; j++)
							{
								data_bw.Write((float)ints[j]);
							}
							break;
						}
					case (byte)'O':
						{
							UInt16[] ints = LIS.ConvertToUINT16Data(z.Data);
							for (int j = 0; j < ints.Length; j++)
							{
								// Formats 3 and 5 keep the values as 2-byte integers; every other
								// format stores them as 4-byte floats.
								if (Params.Format == 3 || Params.Format == 5)
									data_bw.Write(ints[j]);
								else
									data_bw.Write((float)ints[j]);
							}
							break;
						}
					default:
						throw new LISException("Неизвестный тип данных:" + viewCode.ToString() + " в LIS файле.");
				}
			}
			WriteParamData();
			Stop_Record();
		}

		public void WriteData(bool data)
		{
			if (data)
			{
				WriteData(1d);
			}
			else
			{
				WriteData(0d);
			}
		}

		public void WriteData(ushort data)
		{
			WriteData((double)data);
		}

		/// <summary>
		/// Each single-value frame is stored as a 4-byte float, whatever type the caller passes in.
		/// </summary>
		public void WriteData(double data)
		{
			data_bw.Write((float)data);
			IncDepth();
		}

		public void WriteData(byte[] data, int index, int count)
		{
			data_bw.Write(data, index, count);
			IncDepth();
		}

		/// <summary>
		/// Writes the whole ushort slice as one frame, so depth advances only once per call.
		/// </summary>
		public void WriteData(ushort[] data, int index, int count)
		{
			for (int i = 0; i < count; i++)
			{
				data_bw.Write(data[index + i]);
			}
			IncDepth();
		}

		public void WriteData(ushort[] data)
		{
			WriteData(data, 0, data.Length);
		}

		/// <summary>
		/// Example: after SetStartDepth(100) with Step 0.1 and Direction_Up false, three frames
		/// leave Foot at 100.2. The first frame does not move it; the next two add 0.1 each.
		/// </summary>
		public void IncDepth()
		{
			if (FirstFrame)
			{
				FirstFrame = false;
			}
			else
			{
				if (Direction_Up)
					Params.Roof -= Params.Step;
				else
					Params.Foot += Params.Step;
			}
		}

		List<string> _AdditionalStrings;
		public List<string> AdditionalStrings
		{
			get
			{
				return _AdditionalStrings;
			}
			set
			{
				_AdditionalStrings = value;
			}
		}

		/// <summary>
		/// Rounds the bounds to 3 places, which hides floating-point drift from the repeated Step
		/// additions, and then overwrites the parameter file.
		/// </summary>
		public void WriteParamData()
		{
			Params.Roof = Math.Round(Params.Roof, 3);
			Params.Foot = Math.Round(Params.Foot, 3);
			param_stream = new FileStream(param_file_name, FileMode.Create);
			// Text is written in code page 1251.
			param_sw = new StreamWriter(param_stream, Encoding.GetEncoding(1251));
			param_sw.Write("Caption=" + Params.Caption + "\r\n");
			param_sw.Write("Measure=" + Params.Measure + "\r\n");
			param_sw.Write("Format=" + Params.Format.ToString() + "\r\n");
			param_sw.Write("Roof=" + Params.Roof.ToString() + "\r\n");
			param_sw.Write("Foot=" + Params.Foot.ToString() + "\r\n");
			param_sw.Write("Step=" + Params.Step.ToString() + "\r\n");
			param_sw.Write("SampleStart=" + Params.Begin.ToString() + "\r\n");
			param_sw.Write("SampleEnd=" + Params.End.ToString() + "\r\n");
			param_sw.Write("SampleStep=" + Params.Delta.ToString() + "\r\n");
			param_sw.Write("CreateTime=" + Params.CreateTime + "\r\n");
			param_sw.Write("ModifyTime=" + Params.ModifyTime + "\r\n");
			param_sw.Write("SourceFile=" + Params.SourceFile + "\r\n");
			param_sw.Write("NullValue=" + Params.NullValueStr.ToString() + "\r\n");
			param_sw.Write("Remark=" + Params.Remark + "\r\n");
			foreach (string s in AdditionalStrings)
			{
				param_sw.Write(s + "\r\n");
			}
			// Addit entries use WriteLine, so their line ending is the writer's NewLine and not
			// the explicit "\r\n" used above.
			foreach (string s1 in Addit.Keys)
			{
				param_sw.WriteLine(s1 + "=" + Addit[s1]);
			}
			param_sw.Flush();
			param_sw.Close();
		}

		/// <summary>
		/// The null checks let this run before any recording has started.
		/// </summary>
		public void Stop_Record()
		{
			if (data_bw != null)
			{
				data_bw.Close();
			}
			if (data_stream != null)
			{
				data_stream.Close();
			}
		}

		/// <summary>
		/// Sets both bounds to the same depth; IncDepth then moves only one of them.
		/// </summary>
		public void SetStartDepth(double depth)
		{
			Params.Roof = depth;
			Params.Foot = depth;
		}
	}
}
