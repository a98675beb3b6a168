/*
 * Decodes the ЦМ-110 calibration flash image into acceleration constants and a deviation constant,
 * then uses them to turn raw ax, ay, az channels into an inclination angle and a north-referenced
 * angle. SetChannels reads the AccConsts and DeviationConst that WriteConsts fills; until then
 * they hold zeros.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;

namespace Brideno.Plugins.Drameno76
{
    /// <summary>
    /// КЕДР-М ЦМ-110
    /// </summary>
    public class DramenoM_CM110 : Drameno76Module
    {
        /// <summary>
        /// Константы ускорения
        /// </summary>
        protected double[] AccConsts = new double[6];
        /// <summary>
        /// Angle in degrees subtracted from the computed angle in SetChannels; this class reads it
        /// from flash as an unsigned 16-bit value.
        /// </summary>
        protected double DeviationConst;
        /// <summary>
        /// Записывает в таблицу параметров константы
        /// </summary>
        protected override void WriteConsts(ConstantsCollection col)
        {
            // The block is parsed in sequence, so every read below, even a discarded one, advances
            // the position and must keep its size.
            BinaryReader br = new BinaryReader(new MemoryStream((byte[])HardFlash.ClbrFlash));
            br.ReadUInt16();
            DateTime dt = this.ReadDate(br);
            ushort[] tmp_adc_u = new ushort[5];
            for (int i = 0; i < tmp_adc_u.Length; i++)
            {
                tmp_adc_u[i] = br.ReadUInt16();
            }
            br.ReadUInt16();
            br.ReadUInt16();
            br.ReadUInt16();
            br.ReadUInt16();
            br.ReadUInt16();
            br.ReadUInt16();

            // These two records are read only to move past them; their contents are not used here.
            CmGkPoints bgData = new CmGkPoints();
            bgData.Read(br);

            CmCmPoints chars = new CmCmPoints();
            chars.Read(br);

            // переходим к дате и константам ускорения
            br.BaseStream.Position = 628;
            // This date, not the one at the block start, is stored with the acceleration
            // constants.
            dt = this.ReadDate(br);

            for (int i = 0; i < AccConsts.Length; i++)
            {
                AccConsts[i] = br.ReadSingle();
            }

            CmTempPoints tData = new CmTempPoints();
            tData.Read(br);
            DeviationConst = br.ReadUInt16();

            this.SetCnt(col, "pr_in_0", new string[] { "ax_n", "ax_p", "ay_n", "ay_p", "az_n", "az_p" }, this.AccConsts, dt);
        }
        /// <summary>
        /// Вычисление показаний с учетом констант
        /// </summary>
        /// <param name="ch"></param>
        public override void SetChannels(Dictionary<string, double> ch)
        {
            // Without flash, six constants or all three raw axes, the channels are left unchanged.
            if (this.HasFlash && AccConsts != null && AccConsts.Length == 6 &&
                ch.ContainsKey("ax") && ch.ContainsKey("ay") && ch.ContainsKey("az"))
            {
                double ax = ch["ax"];
                double ay = ch["ay"];
                double az = ch["az"];
                double x_max = AccConsts[0];
                double x_min = AccConsts[1];
                double y_max = AccConsts[2];
                double y_min = AccConsts[3];
                double z_max = AccConsts[4];
                double z_min = AccConsts[5];
                Brideno.Utils.Set(ch, "ax_n", x_max);
                Brideno.Utils.Set(ch, "ax_p", x_min);
                Brideno.Utils.Set(ch, "ay_n", y_max);
                Brideno.Utils.Set(ch, "ay_p", y_min);
                Brideno.Utils.Set(ch, "az_n", z_max);
                Brideno.Utils.Set(ch, "az_p", z_min);

                // Each axis is mapped linearly so its first constant gives +9.81 and its second
                // gives -9.81; e.g. 1000 and 200 give K = 0.024525, and raw 600 gives 0.
                double Kl = 19.62 / (x_max - x_min);
                double Kx = -Kl * x_max + 9.81;
                double Km = 19.62 / (y_max - y_min);
                double Ky = -Km * y_max + 9.81;
                double Kn = 19.62 / (z_max - z_min);
                double Kz = -Kn * z_max + 9.81;

                double X = Kx + Kl * ax;
                double Y = Ky + Km * ay;
                double Z = Kz + Kn * az;

                // Adding 180 moves atan2's range to (0, 360]; one wrap by 360 keeps the difference
                // non-negative for deviation values up to 360.
                double ndef = Math.Atan2(Y, X) * 180 / Math.PI + 180;
                double ndef1 = DeviationConst;
                double ndef2 = ndef - ndef1;
                if (ndef2 < 0)
                {
                    ndef2 = ndef2 + 360;
                }
                

                // Angle between the Z axis and the calibrated vector, 0 to 180 degrees; 0 when X
                // and Y are zero and Z is positive.
                double slice = Math.Atan2(Math.Sqrt(Math.Pow(X, 2) + Math.Pow(Y, 2)), Z);
                slice = (slice) * 180 / Math.PI;

                Brideno.Utils.Set(ch, "slice", slice);
                Brideno.Utils.Set(ch, "north_def", ndef2);


            }
        }
    }
}
