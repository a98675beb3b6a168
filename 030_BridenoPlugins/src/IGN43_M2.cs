/*
 * Extends IGN43_M1 by unpacking duam0, duam1 and work_cmd from words 38–41 of a frame. GetFonData
 * decodes them per frame at offset 0 or 43 and GetDataForRec appends them to the record text,
 * while ChannelsCalculated decodes the first frame only into named channels.
 */
using System.Text;
using Brideno;
using HZlmAJu0eW9aK2eoGZ5;

namespace Brideno.Plugins
{
	public class IGN43_M2 : IGN43_M1
	{
		protected override string GetDataForRec(fonData fon, z30z60 sp, int rawCounter, int frameCounter, int depth, System.DateTime time)
		{
			// Base record text comes first, then one labelled line per value.
			StringBuilder stringBuilder = new StringBuilder(base.GetDataForRec(fon, sp, rawCounter, frameCounter, depth, time));
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(((string)((object)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(60184)) + (fon.duam0.ToString())));
			stringBuilder.AppendLine(((string)((object)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(60200)) + (fon.duam1.ToString())));
			stringBuilder.AppendLine(((string)((object)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(60216)) + (fon.work_cmd.ToString())));
			return stringBuilder.ToString();
		}

		protected override fonData GetFonData(RegData raw, int offset)
		{
			unchecked
			{
				fonData fonData = base.GetFonData(raw, offset);
				ushort[] array = raw.DataB;
				// Top 6 bits of word 38 sit above the low 12 bits of word 40, so 0xFC00 and 0x5ABC
				// give 0x3FABC.
				int duam0 = array[38 + offset] >> 10 << 12 | (array[40 + offset] & 0xFFF);
				int duam1 = array[39 + offset] >> 10 << 12 | (array[41 + offset] & 0xFFF);
				// Top nibbles of words 40 and 41 form an 8-bit command, word 40 high, so 0x5ABC
				// and 0x3123 give 0x53.
				int work_cmd = array[40 + offset] >> 12 << 4 | array[41 + offset] >> 12;
				fonData.duam0 = duam0;
				fonData.duam1 = duam1;
				fonData.work_cmd = work_cmd;
				return fonData;
			}
		}

		public override int[] Offsets => new int[2] { 0, 43 };

		public override int FrameSize => 43;

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			unchecked
			{
				base.ChannelsCalculated(data, raw);
				ushort[] array = raw.DataB;
				// Same decoding as GetFonData with offset fixed at 0.
				int duam0 = array[38] >> 10 << 12 | (array[40] & 0xFFF);
				int duam1 = array[39] >> 10 << 12 | (array[41] & 0xFFF);
				int work_cmd = array[40] >> 12 << 4 | array[41] >> 12;
				Utils.Set(data.Chanels, (string)((object)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(60238)), (double)duam0);
				Utils.Set(data.Chanels, (string)((object)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(60256)), (double)duam1);
				Utils.Set(data.Chanels, (string)((object)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(60274)), (double)work_cmd);
			}
		}
	}
}
