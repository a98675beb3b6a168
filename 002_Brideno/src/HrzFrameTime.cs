/*
 * Decodes a registration block from the end of a raw frame: a timestamp and a 32-bit record
 * counter. Valid becomes true only after the CRC check, the year check and both reads succeed;
 * otherwise it stays false.
 */
using System;
using System.IO;

namespace Brideno
{
	public class HrzFrameTime
	{
		bool valid;
		DateTime time;
		uint counter;

		public HrzFrameTime(byte[] frame)
		{
			if (frame.Length < 64)
				return;

			MemoryStream ms = new MemoryStream(frame);

			// заголовок
			BinaryReader br = new BinaryReader(ms);

			// For a 100-byte frame, the CRC covers bytes 82–97 and is compared with byte 98. The
			// counter is then read from bytes 90–93.
			int time_pos = frame.Length - 18;
			byte sch_crc = frame[frame.Length - 2];

			if (HrzHeader.Calc_CRC8(frame, time_pos, 16) == sch_crc)
			{
				// Переходим к блоку регистрации
				ms.Position = time_pos;
				try
				{
					DateTime hrz_time = HrzHeader.ReadTime(br);
					if (hrz_time.Year > 2000 && hrz_time.Year < 2100)
					{
						Time = hrz_time;

						// Переходим к счетчику записей в регистраторе
						ms.Position = time_pos + 8;
						Counter = br.ReadUInt32();

						Valid = true;
					}
				}
				catch (Exception)
				{
					// проблема в любом случае с этим блоком
				}
			}
		}
		public bool Valid { get => valid; set => valid = value; }
		public DateTime Time { get => time; set => time = value; }
		public uint Counter { get => counter; set => counter = value; }
	}
}
