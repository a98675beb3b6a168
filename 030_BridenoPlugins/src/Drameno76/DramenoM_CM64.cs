/*
 * Reads the ЦМ-64 calibration flash layout into the same AccConsts and DeviationConst that the
 * inherited SetChannels uses.
 */
using System;
using System.IO;
using Brideno.Registration;

namespace Brideno.Plugins.Drameno76
{
    /// <summary>
    /// КЕДР-М ЦМ-64
    /// </summary>
    public class DramenoM_CM64 : DramenoM_CM110
    {
        /// <summary>
        /// Записывает в таблицу параметров константы
        /// </summary>
        protected override void WriteConsts(ConstantsCollection col)
        {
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

            CmGkPoints bgData = new CmGkPoints();
            bgData.Read(br);

            CmCmPoints chars = new CmCmPoints();
            chars.Read(br);

            // Unlike ЦМ-110 there is no seek: the date and acceleration constants follow the
            // preceding record directly.
            dt = this.ReadDate(br);
            for (int i = 0; i < this.AccConsts.Length; i++)
            {
                this.AccConsts[i] = br.ReadSingle();
            }

            CmTempPoints tData = new CmTempPoints();
            tData.Read(br);
            // A second record of the same layout is read only to reach the deviation constant.
            CmTempPoints vData = new CmTempPoints();
            vData.Read(br);

            // Here the deviation constant is a 4-byte float, not the 16-bit value ЦМ-110 reads.
            this.DeviationConst = br.ReadSingle();

            this.SetCnt(col, "pr_in_0", new string[] { "ax_n", "ax_p", "ay_n", "ay_p", "az_n", "az_p" }, this.AccConsts, dt);
        }
    }
}
