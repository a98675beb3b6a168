/*
 * Converts an HRZ recording into an RD file. The user picks the HRZ file and a text table of times
 * and depths. The two BCD timestamps in the header set the time step between records. Each
 * 2048-byte block is unpacked into 10-bit samples, which are written as RegData records with a
 * time, a 10 cm depth step and a depth looked up from the table.
 */
using System;
using System.Collections.Generic;

namespace Brideno
{
	public class SAP90Reader
    {
		/// <summary>
		/// Reads the byte's hex digits as a decimal number, so 0x23 gives 23. A byte with a digit
		/// above 9, such as 0x1A, makes int.Parse throw.
		/// </summary>
		static int FromBDS(int b)
		{
			return int.Parse(Convert.ToString(b, 16));
		}

		public static void HrzToRd_SAP90()
		{
			string hrzFile = GlobalUI.UI.OpenFile("Выбор файла", "*.*");
			if (hrzFile != null)
				HrzToRd_SAP90(hrzFile, RegPaths.RawDataPath + System.IO.Path.GetFileNameWithoutExtension(hrzFile) + ".rd");
		}


		public static void HrzToRd_SAP90(string hrzFile, string rdFile)
		{
			// The second file chosen is the depth table. Only lines with three fields are used:
			// the second field is the time key and the third is the depth. A repeated time makes
			// Add throw.
			string lnm = GlobalUI.UI.OpenFile("Выбор файла", "*.*");
			if (lnm == null)
				return;

			Dictionary<decimal, decimal> dcm = new Dictionary<decimal, decimal>();
			using (System.IO.StreamReader sr = new System.IO.StreamReader(lnm))
			{
				string str;
				while ((str = sr.ReadLine()) != null)
				{
					string[] s = str.NormDecimal().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					decimal t, st;
					if (s.Length == 3)
					{
						if (decimal.TryParse(s[1], out t))
							if (decimal.TryParse(s[2], out st))
								dcm.Add(t, st);
					}
				}
			}

			bool prs = Progress.Show("Преобразование в RD");
			try
			{
				using (System.IO.FileStream fs = new System.IO.FileStream(rdFile, System.IO.FileMode.Create))
				{
					using (System.IO.FileStream fsh = new System.IO.FileStream(hrzFile, System.IO.FileMode.Open))
					{
						System.IO.BinaryReader rd = new System.IO.BinaryReader(fsh);
						// Two seven-byte BCD timestamps, start and end, are read from offset 202
						// with two bytes between them. The fourth byte of each is used as the day,
						// and years count from 2000.
						fsh.Seek(202, System.IO.SeekOrigin.Begin);
						int year = 2000 + FromBDS(rd.ReadByte());
						int month = FromBDS(rd.ReadByte());
						int day1 = FromBDS(rd.ReadByte());
						int day = FromBDS(rd.ReadByte());
						int hour = FromBDS(rd.ReadByte());
						int min = FromBDS(rd.ReadByte());
						int sec = FromBDS(rd.ReadByte());
						DateTime bd = new DateTime(year, month, day, hour, min, sec);
						rd.ReadBytes(2);
						year = 2000 + FromBDS(rd.ReadByte());
						month = FromBDS(rd.ReadByte());
						day1 = FromBDS(rd.ReadByte());
						day = FromBDS(rd.ReadByte());
						hour = FromBDS(rd.ReadByte());
						min = FromBDS(rd.ReadByte());
						sec = FromBDS(rd.ReadByte());
						DateTime cm = new DateTime(year, month, day, hour, min, sec);
						fsh.Seek(1024, System.IO.SeekOrigin.Begin);

						//развертка
						double rtime = (cm - bd).TotalSeconds;
						// The time step is the run length divided by the data bytes over 22528.
						// For example, 7200 seconds and 225280 data bytes give 10 steps of 720
						// seconds.
						double count = (fsh.Length - 1024) / 22528.0;
						double iv = rtime / count;

						List<ushort> mas = new List<ushort>();
						int depth = 0;
						long td = 0;
						while (fsh.Position < fsh.Length)
						{
							Progress.SetValue(fsh.Position, fsh.Length);
							byte[] blk = rd.ReadBytes(2048);
							// A short final block ends the conversion; the using blocks and
							// finally still close both files and the progress window.
							if (blk.Length != 2048)
								return;
							int id = blk[17] & 0x0F;
							List<ushort> tmp = new List<ushort>();
							// Each of 673 three-byte groups from offset 17 yields two 10-bit
							// words; bytes 0x7F, 0x7F, 0x7F give 1023 and 1023.
							for (int j = 0; j <= 672; j++)
							{
								int w1 = ((blk[17 + 3 * j] & 0x7F) << 3) & (1016);
								w1 = w1 | ((blk[17 + 3 * j + 1] >> 4) & 7);
								int w2 = ((blk[17 + 3 * j + 1] & 0x7F) << 7) & 896;
								w2 = w2 | ((blk[17 + 3 * j + 2]) & 0x7F);
								tmp.Add((ushort)w1);
								tmp.Add((ushort)w2);
							}
							mas.AddRange(tmp);

							// A block whose byte 17 has low nibble 11 closes a record holding
							// every word gathered since the previous record.
							if (id == 11)
							{
								RegData d = new RegData(new ushort[16], mas.ToArray());
								d.Time = bd;
								d.DepthCM = depth;
								depth += 10;
								d.HasNewData = true;

								// The record time as hhmmss with milliseconds selects the table
								// depth. Entries are visited in enumeration order, and each one's
								// depth times 100 is kept. The loop stops after the first entry
								// whose time is greater. With an empty table, the last value,
								// initially 0, is reused.
								decimal tm = decimal.Parse((bd.Hour.ToString("00") + bd.Minute.ToString("00") + bd.Second.ToString("00") + "." + bd.Millisecond.ToString()).NormDecimal());
								foreach (decimal ddcm in dcm.Keys)
								{
									td = (long)(dcm[ddcm] * 100);
									if (ddcm > tm)
										break;
								}
								d.TrueDepth = (int)td;
								d.Serrialize(fs);
								mas.Clear();

								// The step is converted to 100-nanosecond ticks, 1e7 per second,
								// before the record time is advanced.
								long lv = (long)(iv * 1e7);
								bd += new TimeSpan(lv);
							}
						}
					}
				}
			}
			finally
			{
				if (prs) Progress.Close();
			}

		}

    }

}
