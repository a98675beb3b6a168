/*
 * Decodes packets of one tool into named readings. Depth comes from the first three bytes,
 * followed by fixed little-endian fields starting at byte 45. Two resistivity counts pass through
 * CalcRo. ExtractChanels works separately and locates its values by searching for a byte marker
 * rather than by fixed offsets. Results go through the base PrepareData, which among other steps
 * calibrates GK.
 */
using System;
using System.Collections.Generic;

namespace Brideno.MIR
{
    public class AGAT_KG_42 : DeviceInMir
    {
        public AGAT_KG_42(int serial) : base(serial)
        {
        }
        /// <summary>
        /// Searches for a marker with 0xFE at i-1 and i and 0xFF at i-3 and i+2. The first hit only
        /// sets state. At the second hit, the two values are little-endian words at i-6 and i-48,
        /// each divided by 100, so a word of 1234 gives 12.34. Without a second marker both values
        /// stay -9999.
        /// </summary>
        public static double[] ExtractChanels(MIRPacket p)
        {
            double[] output = { -9999, -9999 };
            int state = 0;
            for (int i = 1; i < p.Data.Length; i++)
            {
                if (p.Data[i] == 0xfe && p.Data[i - 1] == 0xfe &&
                    p.Data[i + 2] == 0xff && p.Data[i - 3] == 0xff)
                {
                    if (state == 1)
                    {
                        output[0] = ((p.Data[i - 5] << 8) | p.Data[i - 6]) / 100.0;
                        output[1] =((p.Data[i - 11-32-4] << 8) | p.Data[i - 12-32-4]) / 100.0;
                        return output;
                    }
                    state = 1;
                }
            }
            return output;

        }
        public override string PriborName
        {
            get { return "Каротаж КГ-42"; }
        }
        /// <summary>
        /// Maps the count linearly with k0cnt and b1cnt. A result outside aperlow..aperhigh returns
        /// 999.9. Otherwise the flagper constant decides whether 2.7237 is divided by or multiplied
        /// by the mapped value.
        /// </summary>
        private double CalcRo(ushort count)
        {
            double output = Consts["k0cnt"] + Consts["b1cnt"] * count;
            if (output < Consts["aperlow"] || output > Consts["aperhigh"])
                return 999.9;
            if (Consts["flagper"] == 0)
                return 2.7237 / output;
            return 2.7237 * output;
        }
        public override Dictionary<string, double> GetData(MIRPacket p)
        {
            Dictionary<string, double> data = new Dictionary<string, double>();
            // The third byte is the fraction, in 1/256 steps.
            depth = (p.Data[1] + (p.Data[0] << 8) + (p.Data[2]) / 256.0) / 100.0;
            // Depth here is divided by 100, not 10. The layout is: four words at 45-52, RoGP, RoK
            // and L at 53-58, bytes 59-66 skipped, Temp1 at 67, U125 at 69. ST1 tests byte 73, and
            // the single-byte fields follow from byte 74.
            int index = 13+32;
            data["GG"] = (p.Data[index] + (p.Data[index + 1] << 8));
            data["GK"] = (p.Data[index + 2] + (p.Data[index + 3] << 8));
            data["NG1"] = (p.Data[index + 4] + (p.Data[index + 5] << 8));
            data["NG2"] = (p.Data[index + 6] + (p.Data[index + 7] << 8));
            index += 8;
            data["RoGP"] = CalcRo((ushort)(p.Data[index] + (p.Data[index + 1] << 8)));
            data["RoK"] = CalcRo((ushort)(p.Data[index + 2] + (p.Data[index + 3] << 8)));
            data["L"] = p.Data[index + 4] + (p.Data[index + 5] << 8);
            index += 6;
            index += 4;
            index += 4;
            data["Temp1"] = 0.3 * (p.Data[index] + (p.Data[index + 1] << 8)) - 55;
            index += 2;
            data["U125"] = p.Data[index] + p.Data[index + 1] * 256;
            index += 2;
            data["ST1"] = p.Data[index + 2] == 0 ? 1 : 0;
            index += 3;
            data["MG1"] = Math.Round(p.Data[index] * 0.2, 2);
            index++;
            data["SP50"] = p.Data[index]/2.0;
            index++;
            data["VersPR"] = p.Data[index];
            index+=3;
            data["ExpProc"] = p.Data[index];
            data["KF"] = p.Data[p.Data.Length - 1];
            return PrepareData(data);
        }
    }
}
