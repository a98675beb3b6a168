/*
 * Decodes one telemetry packet into named channel values. Depth comes from the first three bytes.
 * A block of RasNum 16-bit counts becomes periods through CalcPeriod, and some of those periods
 * are copied under extra names. Averaged counts, a temperature and a frame byte are read from past
 * the block. The finished dictionary goes through the base PrepareData, which applies calibration
 * and adds DEPTH. RasNum is virtual, so a subclass that changes it shifts every offset after the
 * block.
 */
using System;
using System.Collections.Generic;

namespace Brideno.MIR
{
    public class AGAT_K9: DeviceInMir
    {
        public AGAT_K9(int serial) : base(serial)
        {
        }
        public static double[] ExtractChanels(MIRPacket p)
        {

            return null;
        }
        public override string PriborName
        {
            get { return "Каротаж ВП-2"; }
        }
        /// <summary>
        /// Divides a constant by the raw count. The constant is 576459 when the flaghnk constant is
        /// zero and 642184 otherwise, so a count of 1000 with flaghnk zero gives 576.459. A zero
        /// count returns the 999.9 marker instead of dividing.
        /// </summary>
        private double CalcPeriod(ushort count)
        {
            double period;
            ulong scale;
            scale = (uint)(Consts["flaghnk"] == 0 ? 576459 : 642184);

            period = (double)count;
            if (count == 0)
                return 999.9;
            return (double)(scale / period);
        }
        /// <summary>
        /// Number of two-byte channel words starting at byte 4. Everything after the block starts
        /// at 4 + 2*RasNum, so with 56 channels the NKWC words sit at bytes 116 and 124.
        /// </summary>
        protected virtual int RasNum
        {
            get { return 56; }
        }
        protected virtual int VLNum
        {
            get { return 3; }
        }
        public override Dictionary<string, double> GetData(MIRPacket p)
        {

            var answr = new Dictionary<string, double>();

            // The masked third byte is the fraction, in 1/256 steps.
            depth = (p.Data[1] + (p.Data[0] << 8) + (p.Data[2] & 0xfe) / 256.0) / 10.0;
            // NKWC and GIS average pairs of little-endian words (low byte first). The sum and the
            // /2 are int arithmetic, so an odd sum loses its half before it becomes a double.
            answr["NKWC"] = ((p.Data[4 + RasNum * 2] + p.Data[5 + RasNum * 2] * 256) + (p.Data[12 + RasNum * 2] + p.Data[13 + RasNum * 2] * 256)) / 2;
            answr["GIS"] = (((p.Data[6 + RasNum * 2] + p.Data[7 + RasNum * 2] * 256) + (p.Data[10 + RasNum * 2] + p.Data[11 + RasNum * 2] * 256)) / 2);
            // Channel i is a big-endian word, with the high byte at 2i+4 and the low byte at 2i+5.
            // This is the opposite byte order of the words after the block. Each channel is stored
            // as F(i+1), so channel 0 becomes F1.
            for (int i = RasNum - 1; i >= 0; i--)
            {
                var nii = p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256;
                var temp_prom=CalcPeriod(Convert.ToUInt16(nii));
                answr[$"F{i + 1}"] = temp_prom;
                // The alias map depends on the block size. With 56 channels, PS1 to PS4 are
                // channels 0 to 3 and BK is channel 55. With any other size a shorter map is used,
                // and with 6 channels only PS1, BS, BR1 and BR2 are reached because i never
                // exceeds 5.
                if (RasNum == 56)
                {
                    if (i == 0)
                    {
                        answr["PS1"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 1)
                    {
                        answr["PS2"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 2)
                    {
                        answr["PS3"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 3)
                    {
                        answr["PS4"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 7)
                    {
                        answr["BS"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 8)
                    {
                        answr["BR1"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 9)
                    {
                        answr["BR2"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 10)
                    {
                        answr["BR3"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 19)
                    {
                        answr["DPD"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 49)
                    {
                        answr["IK20"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 51)
                    {
                        answr["IK150"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 53)
                    {
                        answr["IK5"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 55)
                    {
                        answr["BK"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        answr["PS1"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 2)
                    {
                        answr["BS"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 3)
                    {
                        answr["BR1"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 4)
                    {
                        answr["BR2"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 13)
                    {
                        answr["DPD"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 37)
                    {
                        answr["IK20"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 38)
                    {
                        answr["IK150"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 39)
                    {
                        answr["IK5"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }
                    if (i == 40)
                    {
                        answr["BK"] = CalcPeriod((ushort)(p.Data[2 * i + 5] + p.Data[2 * i + 4] * 256));
                    }

                }
            }
            // Temp is a big-endian word at bytes 2*RasNum+10 (high) and 2*RasNum+11 (low), scaled
            // linearly: a raw 1000 gives 245.014.
            answr["Temp"] = (0.3 * (p.Data[6 + RasNum * 2 + 4 + 1] + p.Data[6 + RasNum * 2 + 4] * 256) - 54.986);
            answr["Izm"] = (0.2449 * (p.Data[6 + RasNum * 2 + 3 + 1] + p.Data[6 + RasNum * 2 + 2] * 256));
            // KF is the single byte three places before the end given by the packet's Lenght.
            answr["KF"] = (p.Data[p.Lenght - 4 + 1]);

            return PrepareData(answr);
        }
    }
}
