/*
 * Assembles SAP90A records into frames of 22100 values. The value at index 2 picks the frame
 * buffer, and the value at index 1 numbers the part from 1 to 11, each part going to its own
 * 2000-value slot. When the header parameter is 2, frame values 20 and 30 name the power
 * conditions. A frame is ready once part 11 arrives.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brideno.HorizProcessors
{
	public class SAP90A : HorizDataProcessor
	{
		private Dictionary<int, string> conditions;
		private ushort[] buffer;
		private Dictionary<int, ushort[]> buffers;

		public SAP90A()
		{
			this.conditions = new Dictionary<int, string>();
			this.buffer = new ushort[22100];
			this.buffers = new Dictionary<int, ushort[]>();
			this.conditions.Add(20, "600W");
			this.conditions.Add(30, "1200W");
		}

		public override string[] GetConditions(HrzFileInfo hrz)
		{
			if (hrz.Header.PribParam != 2)
			{
				return new string[] { "" };
			}
			return this.conditions.Values.ToArray<string>();
		}

		public override bool ConditionTrue(RegData rd, string condition)
		{
			if (condition.Length == 0)
			{
				return true;
			}
			// A record whose frame value is neither 20 nor 30 matches no named condition.
			int frame = ValueAt(rd.DataB, 2);
			if (!this.conditions.ContainsKey(frame))
			{
				return false;
			}
			return this.conditions[frame] == condition;
		}

		public override void ProcessData(RegData rd, HorizDeviceSettings s)
		{
			int frame = ValueAt(rd.DataB, 2);
			ushort[] array;
			if (!this.buffers.ContainsKey(frame))
			{
				// Per-frame buffers are created here, and data is assembled into the buffer of its
				// own frame.
				this.buffers.Add(frame, new ushort[22100]);
			}
			array = this.buffers[frame];
			int number = this.GetNumber(rd);
			// Only parts 1–11 of at least 4096 values are stored: the slot is cleared, then 1334
			// values from index 3 are copied. For example, part 2 fills indices 2099–3432, and
			// cell 2099 is then overwritten by the frame value.
			if (number > 0 && number <= 11 && rd.DataB.Length >= 4096)
			{
				for (int ch = 0; ch < 2000; ++ch)
				{
					array[ch + 100 + (number - 1) * 2000 - 1] = 0;
				}
				for (int fv = 0; fv < 1334; ++fv)
				{
					array[fv + 100 + (number - 1) * 2000 - 1] = rd.DataB[fv + 3];
				}
				array[100 + (number - 1) * 2000 - 1] = (ushort)frame;
			}
			// Indices 0–8 are refreshed from every record, even one not stored as a part. They
			// take the three leading values plus six taken at fixed offsets from 1337.
			for (int fIter = 0; fIter < 3; ++fIter)
			{
				array[fIter] = ValueAt(rd.DataB, fIter);
			}
			int posit = 1337;
			array[3] = ValueAt(rd.DataB, posit);
			array[4] = ValueAt(rd.DataB, posit + 2);
			array[5] = ValueAt(rd.DataB, posit + 3);
			array[6] = ValueAt(rd.DataB, posit + 4);
			array[7] = ValueAt(rd.DataB, posit + 5);
			array[8] = ValueAt(rd.DataB, posit + 8);
			// A copy is returned, so the frame buffer keeps building across records.
			rd.DataB = new ushort[22100];
			array.CopyTo(rd.DataB, 0);
		}
		public override bool FrameReady(RegData rd)
		{
			return this.GetNumber(rd) == 11;
		}
		private int GetNumber(RegData rd)
		{
			return ValueAt(rd.DataB, 1);
		}
		/// <summary>
		/// Out-of-range indices read as 0, so short records give frame 0 and part 0 rather than
		/// throwing.
		/// </summary>
		private static ushort ValueAt(ushort[] data, int index)
		{
			return index >= 0 && index < data.Length ? data[index] : (ushort)0;
		}
	}
}
