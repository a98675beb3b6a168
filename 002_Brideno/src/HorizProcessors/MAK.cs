/*
 * Merges MAK records into per-relay buffers of 4100 values. The leading part of each record is
 * copied as is. A block chosen by a 2-bit gain code goes to one of two fixed positions, so
 * successive records with different gains fill one buffer. A copy of that buffer then replaces the
 * record data.
 */
using System.Collections.Generic;
namespace Brideno.HorizProcessors
{
	public class MAK : HorizDataProcessor
	{
		/// <summary>
		/// Init adds AcGainCodeMax+1 buffers; ProcessData picks one by relay number and keeps its
		/// contents between records.
		/// </summary>
		private List<ushort[]> buffers;
		private int channelPatternOffset;
		private int channel4Offset;
		public MAK()
		{
			buffers = new List<ushort[]>();
			channelPatternOffset = 1900;
		}
		public override int GetGainCode(byte[] data, HorizDeviceSettings s)
		{
			return data[s.AcGainByte] >> 2 & 3;
		}
		public override void Init(HorizDeviceSettings s)
		{
			if (s.ProcessingClassParams != null)
			{
				Dictionary<string, string> parameters = GetParams(s.ProcessingClassParams);
				if (parameters.ContainsKey("channelpatternoffset"))
				{
					int.TryParse(parameters["channelpatternoffset"], out channelPatternOffset);
				}
				if (parameters.ContainsKey("channel4offset"))
				{
					int.TryParse(parameters["channel4offset"], out channel4Offset);
				}
			}
			for (int i = 0; i <= s.AcGainCodeMax; i++)
			{
				buffers.Add(new ushort[4100]);
			}
		}
		public override void ProcessData(RegData rd, HorizDeviceSettings s)
		{
			// Gain is the low two bits of the value at channel4Offset, which is zeroed before the
			// block copy. Relays without a stored buffer get a fresh one, so nothing accumulates
			// for them.
			int gain = rd.DataB[channel4Offset] & 3;
			int rele = rd.Rele;
			ushort[] channels;
			if (rele >= 0 && rele < buffers.Count)
			{
				channels = buffers[rele];
			}
			else
			{
				channels = new ushort[4100];
			}
			for (int i = 0; i < channel4Offset; i++)
			{
				if (i < channels.Length && i < rd.DataB.Length)
				{
					channels[i] = rd.DataB[i];
				}
			}
			rd.DataB[channel4Offset] = 0;
			// Gain 1 writes from index 100 and gain 2 from index 2100, while gains 0 and 3 add
			// nothing. For example, with channel4Offset 300 and gain 2, source 300 (the zeroed
			// gain value) lands at 2100.
			if (gain > 0 && gain <= 2)
			{
				for (int j = 0; j < channelPatternOffset; j++)
				{
					int offset = j + 100 + (gain - 1) * 2000;
					int source = j + channel4Offset;
					if (offset < channels.Length && source < rd.DataB.Length)
					{
						channels[offset] = rd.DataB[source];
					}
				}
			}
			// A copy is handed out, so later records keep changing the stored buffer, not the
			// returned data.
			rd.DataB = new ushort[channels.Length];
			channels.CopyTo(rd.DataB, 0);
		}
	}
}
