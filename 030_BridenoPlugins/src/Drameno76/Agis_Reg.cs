/*
 * Decodes calibration flash and live frames for the Редан-М-AGIS logger. It follows the ГКЛМ
 * module's scheme with reg-prefixed channel keys and no temperature block. WriteConsts must run
 * before SetChannels so that the accelerometer constants exist for the zenith calculation.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;

namespace Brideno.Plugins.Drameno76
{

	/// <summary>
	/// Редан-М-AGIS
	/// </summary>
	public class Agis_Reg : Drameno76Module
	{

		protected override void WriteConsts(ConstantsCollection col)
		{
			byte[] data = this.HardFlash.ClbrFlash;
			BinaryReader br = new BinaryReader(new MemoryStream(data));
			ushort addr = br.ReadUInt16();
			var date = ReadDate(br);
			gkPoints = new CmGkPoints();
			gkPoints.Read(br);

			cACCPoints = new CACCPoints();
			// The accelerometer block follows the GK points directly, so both Read calls must stay
			// in this order.
			cACCPoints.Read(br);

			SetCnt(col, "РЕГ - Зенит", new string[] {
				"gx_max", "gx_min", "gz_max", "gz_min", "gy_max", "gy_min"
			}, cACCPoints.Consts, date);
		}

		public override void SetChannels(RegData rd, Dictionary<string, double> ch)
		{
			if (HasFlash)
			{
				// Zenith is computed only when six constants were loaded and k_reg_x, k_reg_y and
				// k_reg_z are all present.
				if (cACCPoints?.Consts != null && cACCPoints.Consts.Length == 6 && ch.ContainsKey("k_reg_x") && ch.ContainsKey("k_reg_y") && ch.ContainsKey("k_reg_z"))
				{
					//Угол Зенита = ATAN(SQRT(Res_Ax^2 + Res_Ay^2) / Res_Az)

					double x = ch["k_reg_x"], y = ch["k_reg_y"], z = ch["k_reg_z"];
					double gx_max = cACCPoints.Consts[0];
					double gx_min = cACCPoints.Consts[1];
					double gz_max = cACCPoints.Consts[2];
					double gz_min = cACCPoints.Consts[3];
					double gy_max = cACCPoints.Consts[4];
					double gy_min = cACCPoints.Consts[5];

					// Raw max and min map to +9.81 and −9.81; Consts holds x, then z, then y
					// pairs, so the z pair sits at indices 2–3.
					double k1 = 19.62 / (gx_max - gx_min);
					double b1 = -k1 * gx_max + 9.81;
					double k2 = 19.62 / (gy_max - gy_min);
					double b2 = -k2 * gy_max + 9.81;
					double k3 = 19.62 / (gz_max - gz_min);
					double b3 = -k3 * gz_max + 9.81;
					double rez_x = b1 + k1 * x;
					double rez_y = b2 + k2 * y;
					double rez_z = b3 + k3 * z;
					double zenit = Math.Atan2(Math.Sqrt(Math.Pow(rez_x, 2) + Math.Pow(rez_y, 2)), rez_z);
					zenit = zenit * 180 / Math.PI;
					ch.Set("reg_calc_zenit", zenit);
				}
			}
			if (ch.ContainsKey("k_reg_gk") && ch.ContainsKey("k_reg_gktime"))
			{
				// The channel values are cast to int before GK.Calc, which drops any fractional
				// part.
				double gk = GK.Calc((int)ch["k_reg_gk"], (int)ch["k_reg_gktime"]);
				ch["reg_calc_gk"] = gk;
			}

			// Разбор отных данных от лимпов
			int offset = KbPlace + 11;
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			for (int n = 0; n < 6; n++)
			{
				int idx = offset + n;
				if (idx < rd.DataB.Length)
					bw.Write(rd.DataB[idx]);
			}
			// Exactly 12 bytes become four big-endian 24-bit values, k_reg_lm1 to k_reg_lm4.
			if (ms.Length == 12)
			{
				ms.Position = 0;
				var rdr = new BinaryReader(ms);
				for (int n = 0; n < 4; n++)
				{
					var tmp = rdr.ReadBytes(3);
					var val = tmp[0] << 16 | tmp[1] << 8 | tmp[2];
					ch[$"k_reg_lm{n + 1}"] = val;
				}
			}
		}
		/// <summary>
		/// Protected so that derived modules can reuse the loaded points and the GK calculator.
		/// </summary>
		protected CmGkPoints gkPoints;
		protected CACCPoints cACCPoints;
		protected DramenoGKCalc GK = new DramenoGKCalc();
	}
}
