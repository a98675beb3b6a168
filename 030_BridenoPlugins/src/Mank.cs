/*
 * Plugin that shows two channel values in a label, rearranges each incoming data block into
 * separate streams, and keeps one binary frame per new block while recording. RegDataReceived
 * replaces the block's words for later handlers and adds frames only between StartRecord and
 * StopRecord. StopRecord writes a text header and all frames to a dated file, then empties the
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class Mank : BasePlugin
	{
		private Label label;

		protected Encoding enc;

		private bool recording;

		/// <summary>
		/// One 579-byte frame per new data block while recording.
		/// </summary>
		private List<byte[]> records;

		public override object GetControl(object param)
		{
			label = new Label { AutoSize = true };
			label.Text = "Разделение с 2 шлейфами";
			return label;
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			// The label exists only after GetControl and may already be disposed.
			if (data.Chanels.ContainsKey("GAML") && data.Chanels.ContainsKey("GAMA") && label != null && !label.IsDisposed)
			{
				int gama = (int)data.Chanels["GAMA"];
				int gaml = (int)data.Chanels["GAML"];
				label.Text = "Шлейф 1 = " + gama + "; Шлейф 2 = " + gaml;
			}
		}

		public override void StartRecord()
		{
			records.Clear();
			recording = true;
		}

		public override void StopRecord()
		{
			recording = false;
			if (!Directory.Exists(RegPaths.RecordedDataPath + "\\УДВ Multi-Arm"))
			{
				Directory.CreateDirectory(RegPaths.RecordedDataPath + "\\УДВ Multi-Arm");
			}
			using (FileStream output = new FileStream(RegPaths.RecordedDataPath + "\\УДВ Multi-Arm\\" + StringExtentions.GetDateString(true) + "_" + base.Planshet.Name + "_" + "nabeg.udvrec", FileMode.Create))
			{
				// Header and frames are written back to back as raw bytes, with no length
				// prefixes.
				BinaryWriter binaryWriter = new BinaryWriter(output);
				string text = "";
				text = text + "Площадь: " + WellInfo.CurrentWellInfo.Fld + ";";
				text = text + "Скважина: " + WellInfo.CurrentWellInfo.Well + ";";
				text = text + "Дата: " + DateTime.Now.ToShortDateString() + ";";
				text = text + "Оператор: " + WellInfo.CurrentWellInfo.Operator + ";";
				text += "\r\n[Данные]\r\n";
				binaryWriter.Write(enc.GetBytes(text));
				foreach (byte[] item in records)
				{
					binaryWriter.Write(item);
				}
			}
			records.Clear();
		}

		public override void RegDataReceived(RegData raw)
		{
			ushort[] array = new ushort[2048];
			ushort[] dataB = raw.DataB;
			List<ushort> list = new List<ushort>();
			List<ushort> list2 = new List<ushort>();
			List<ushort> list3 = new List<ushort>();
			List<ushort> list4 = new List<ushort>();
			// Words 1 to 72 hold four interleaved streams, and each of the 18 passes takes one
			// word of each; for example, i=4 reads words 5 to 8.
			for (int i = 0; i < 72; i += 4)
			{
				int wordIndex = i + 1;
				list.Add(dataB[wordIndex]);
				list2.Add(dataB[wordIndex + 1]);
				list3.Add(dataB[wordIndex + 2]);
				list4.Add(dataB[wordIndex + 3]);
			}
			// Words 73 to 276 continue only streams three and four, so those end with 120 words
			// each.
			for (int j = 0; j < 204; j += 2)
			{
				int wordIndex = j + 73;
				list3.Add(dataB[wordIndex]);
				list4.Add(dataB[wordIndex + 1]);
			}
			for (int k = 0; k < 286; k++)
			{
				if (k < array.Length && k < dataB.Length)
				{
					array[k] = dataB[k];
				}
			}
			// Streams go to fixed offsets 1000, 1100, 1200 and 1400; stream three ends at 1319.
			for (int l = 0; l < list.Count; l++)
			{
				array[l + 1000] = list[l];
			}
			for (int m = 0; m < list2.Count; m++)
			{
				array[m + 1100] = list2[m];
			}
			for (int n = 0; n < list3.Count; n++)
			{
				array[n + 1200] = list3[n];
			}
			for (int o = 0; o < list4.Count; o++)
			{
				array[o + 1400] = list4[o];
			}
			// The frame below still reads the original words held in dataB.
			raw.DataB = array;
			if (!raw.HasNewData || !recording)
			{
				return;
			}
			// Frame layout is 286 words (572 bytes), then a 4-byte depth, a 1-byte mark flag and a
			// 2-byte tension.
			MemoryStream memoryStream = new MemoryStream();
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			for (int p = 0; p < 286; p++)
			{
				binaryWriter.Write(dataB[p]);
			}
			int depth = raw.DepthCM;
			if (Registrator.CurrentConnected && Registrator.Current.MMCorrectionEnabled)
			{
				depth -= raw.Nabeg;
			}
			binaryWriter.Write(depth);
			binaryWriter.Write(raw.Mark.MMPresent ? ((byte)1) : ((byte)0));
			binaryWriter.Write((ushort)Math.Abs(raw.Tense));
			records.Add(memoryStream.ToArray());
		}

		public Mank()
		{
			enc = Encoding.GetEncoding(866);
			records = new List<byte[]>();
		}
	}
}
