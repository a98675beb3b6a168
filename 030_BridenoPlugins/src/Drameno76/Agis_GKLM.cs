/*
 * Decodes calibration flash and live frames for the ГКЛМ module. WriteConsts reads the flash blob
 * in a fixed sequential order: header, date, GK points, accelerometer points, then temperature
 * points. It publishes the accelerometer and temperature constants and keeps the accelerometer
 * points for later. SetChannels uses those stored points to add a zenith angle, adds a computed GK
 * channel, and unpacks four 24-bit values from the raw frame. WriteConsts must run first,
 * otherwise the zenith step is skipped.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;

namespace Brideno.Plugins.Drameno76
{

	/// <summary>
	/// Модуль ГКЛМ
	/// </summary>
	public class Agis_GKLM : Drameno76Module
	{

		/// <summary>
		/// Every read advances the same reader, so the order of the Read calls is the flash layout,
		/// and reordering them shifts all later fields.
		/// </summary>
		protected override void WriteConsts(ConstantsCollection col)
		{
			byte[] data = this.HardFlash.ClbrFlash;
			BinaryReader br = new BinaryReader(new MemoryStream(data));
			ushort addr = br.ReadUInt16();
			// This header date is what gets attached to the zenith constants, not cACCPoints.Date.
			var date = ReadDate(br);
			gkPoints = new CmGkPoints();
			gkPoints.Read(br);

			cACCPoints = new CACCPoints();
			cACCPoints.Read(br);

			SetCnt(col, "ГКЛМ - Зенит", new string[] {
				"gx_max", "gx_min", "gz_max", "gz_min", "gy_max", "gy_min"
			}, cACCPoints.Consts, date);

			TempPoints.Read(br);
			SetCnt(col, "ГКЛМ - Внеш темп", new string[] {
				"B", "A"
			}, TempPoints.Consts, TempPoints.Date);
		}

		public override void SetChannels(RegData rd, Dictionary<string, double> ch)
		{
			if (HasFlash)
			{
				// The block runs only after WriteConsts has filled exactly six constants and all
				// three raw axis channels are present, so a missing channel leaves gklm_calc_zenit
				// unset.
				if (cACCPoints?.Consts != null && cACCPoints.Consts.Length == 6 && ch.ContainsKey("k_gklm_x") && ch.ContainsKey("k_gklm_y") && ch.ContainsKey("k_gklm_z"))
				{
					//Угол Зенита = ATAN(SQRT(Res_Ax^2 + Res_Ay^2) / Res_Az)

					double x = ch["k_gklm_x"], y = ch["k_gklm_y"], z = ch["k_gklm_z"];
					// Consts order is x max/min, then z max/min, then y max/min, so indices 2–3
					// belong to z and 4–5 to y.
					double gx_max = cACCPoints.Consts[0];
					double gx_min = cACCPoints.Consts[1];
					double gz_max = cACCPoints.Consts[2];
					double gz_min = cACCPoints.Consts[3];
					double gy_max = cACCPoints.Consts[4];
					double gy_min = cACCPoints.Consts[5];

					// Each axis is mapped linearly so that raw max gives +9.81 and raw min gives
					// −9.81; for example, max 1000 and min −1000 give k=0.00981 and b=0, so raw
					// 500 becomes 4.905.
					double k1 = 19.62 / (gx_max - gx_min);
					double b1 = -k1 * gx_max + 9.81;
					double k2 = 19.62 / (gy_max - gy_min);
					double b2 = -k2 * gy_max + 9.81;
					double k3 = 19.62 / (gz_max - gz_min);
					double b3 = -k3 * gz_max + 9.81;
					double rez_x = b1 + k1 * x;
					double rez_y = b2 + k2 * y;
					double rez_z = b3 + k3 * z;
					// Atan2 keeps the angle in 0..180° even when rez_z is zero or negative;
					// gravity only on z gives 0°.
					double zenit = Math.Atan2(Math.Sqrt(Math.Pow(rez_x, 2) + Math.Pow(rez_y, 2)), rez_z);
					zenit = zenit * 180 / Math.PI;
					ch.Set("gklm_calc_zenit", zenit);
				}
			}
			if (ch.ContainsKey("k_gklm_gk") && ch.ContainsKey("k_gklm_gktime"))
			{
				// The double channel values are truncated to int before GK.Calc.
				double gk = GK.Calc((int)ch["k_gklm_gk"], (int)ch["k_gklm_gktime"]);
				ch["gklm_calc_gk"] = gk;
			}

			// Разбор отных данных от лимпов
			int offset = KbPlace + 11;
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			// The four values take six consecutive DataB entries starting at KbPlace+11; indices
			// beyond the array are skipped.
			for (int n = 0; n < 6; n++)
			{
				int idx = offset + n;
				if (idx < rd.DataB.Length)
					bw.Write(rd.DataB[idx]);
			}
			// The values are decoded only when the stream holds exactly 12 bytes, read as four
			// 3-byte big-endian values; bytes 01 02 03 give 66051 for k_gklm_lm1.
			if (ms.Length == 12)
			{
				ms.Position = 0;
				var rdr = new BinaryReader(ms);
				for (int n = 0; n < 4; n++)
				{
					var tmp = rdr.ReadBytes(3);
					var val = tmp[0] << 16 | tmp[1] << 8 | tmp[2];
					ch[$"k_gklm_lm{n + 1}"] = val;
				}
			}
		}
		CmGkPoints gkPoints;
		CACCPoints cACCPoints;
		private CTempPoints TempPoints = new CTempPoints();
		DramenoGKCalc GK = new DramenoGKCalc();
	}


	public class CACCPoints
	{
		public void Read(BinaryReader br)
		{
			Date = ReadDate(br);
			Consts = new double[6];
			for (int n = 0; n < Consts.Length; n++)
				Consts[n] = br.ReadSingle();

		}

		public double[] Consts { get; set; }
		public DateTime Date { get; set; }

		/// <summary>
		/// The date is stored as day byte, month byte, then a 16-bit year; an impossible date
		/// returns default(DateTime) instead of throwing.
		/// </summary>
		protected DateTime ReadDate(BinaryReader br)
		{
			byte d = br.ReadByte();
			byte m = br.ReadByte();
			ushort y = br.ReadUInt16();
			try
			{
				return new DateTime(y, m, d);
			}
			catch
			{ }
			return new DateTime();
		}
	}

	public class CTempPoints
	{
		public double[] Consts { get; set; }
		public DateTime Date { get; set; }

		protected DateTime ReadDate(BinaryReader br)
		{
			byte d = br.ReadByte();
			byte m = br.ReadByte();
			ushort y = br.ReadUInt16();
			try
			{
				return new DateTime(y, m, d);
			}
			catch
			{ }
			return new DateTime();
		}
		/// <summary>
		/// Reads a date followed by two single-precision values, in the order they are later shown
		/// as B and A.
		/// </summary>
		public void Read(BinaryReader br)
		{
			Date = ReadDate(br);
			Consts = new double[2];
			for (int n = 0; n < Consts.Length; n++)
				Consts[n] = br.ReadSingle();

		}
	}
}
