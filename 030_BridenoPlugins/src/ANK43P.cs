/*
 * Decodes device status telemetry that arrives as five groups of four data bytes, each tagged with
 * a group id, and derives figures from two count arrays. CalcAink43P_G600 reads the id and its
 * bytes at fixed positions of a larger packet and scales them into engineering values.
 * Aink43PGenPrarams takes a bare 5-byte group, keeps the values mostly raw and copies them into a
 * named channel dictionary. Both rebuild a 24-bit serial from bytes split across groups 0x0D and
 * 0x11, so the serial is complete only after both groups have arrived. CalcAink43P turns two count
 * arrays into weighted mean positions, scaled sums and their ratio, which SetChannels publishes
 * after Calc.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Brideno.Plugins
{
    public class CalcAink43P_G600
    {
        /// <summary>
        /// Parse_G600 fills these scaled values; each keeps its last value until its own group
        /// arrives again.
        /// </summary>
        public double SERI;
        public double HOUR;
        public double USUP;
        public double TEMP;
        public double HVSE;
        public double HVRE;
        public double ITSE;
        public double ITRE;
        public double IPSE;
        public double IPRE;
        public double READ;
        public double AUTO;
        public double FREQ;
        public double SYNG;
        public double GAIN;

        /// <summary>
        /// GRP1..GRP5 record which group the last packet carried: 0xFF for that group and 0 for the
        /// others, or 127 for all five when the id is unknown.
        /// </summary>
        private double GRP1;
        private double HVSE8;
        private double HVRE8;
        private double TEMP8;
        private double IPRE8;


        private double GRP2;
        private double USUP8;
        private double ITRE8;
        private double SYNG8;
        private double IPSE8;

        private double GRP3;
        private double READ8;
        private double ITSE8;
        private double HOUR16LSB;
        private double HOUR16MSB;

        private double GRP4;
        private double GAIN8;
        private double AUTO16LSB;
        private double AUTO16MSB;

        /// <summary>
        /// The three serial bytes persist between calls because group 0x0D supplies the low byte
        /// and group 0x11 the middle and high bytes.
        /// </summary>
        private double SERI24LSB;
        private double GRP5;
        private double SERI24CSB;
        private double SERI24MSB;
        private double FREQ16LSB;
        private double FREQ16MSB;

        /// <summary>
        /// Lists the scaled values one per line with their units; values from groups not yet
        /// received show as 0.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("SERI: {0}", this.SERI));
            sb.AppendLine(string.Format("HOUR: {0} h", this.HOUR));
            sb.AppendLine(string.Format("USUP: {0} V", this.USUP));
            sb.AppendLine(string.Format("TEMP: {0} C", this.TEMP));
            sb.AppendLine(string.Format("HVSE: {0} kV", this.HVSE));
            sb.AppendLine(string.Format("HVRE: {0} kV", this.HVRE));
            sb.AppendLine(string.Format("ITSE: {0} mkA", this.ITSE));
            sb.AppendLine(string.Format("ITRE: {0} mkA", this.ITRE));
            sb.AppendLine(string.Format("IPSE: {0} mkA", this.IPSE));
            sb.AppendLine(string.Format("IPRE: {0} mkA", this.IPRE));
            sb.AppendLine(string.Format("READ: {0}", this.READ));
            sb.AppendLine(string.Format("AUTO: {0}", this.AUTO));
            sb.AppendLine(string.Format("FREQ: {0} Hz", this.FREQ));
            sb.AppendLine(string.Format("SYNG: {0}", this.SYNG));
            sb.AppendLine(string.Format("GAIN: {0}", this.GAIN));

            return sb.ToString();
        }

        /// <summary>
        /// Reads the group id at index 139 and four data bytes at 140..143, so the array needs at
        /// least 144 bytes or indexing throws.
        /// </summary>
        public void Parse_G600(byte[] WELL148)
        {
            switch (WELL148[139])
            {
                case 0x01:
                    HVSE = HVSE8 = WELL148[140];
                    HVRE = HVRE8 = WELL148[141];
                    // The raw fields are double, so this arithmetic is floating point; a byte of
                    // 153 gives 153*200/51 - 273 = 327.
                    TEMP = (TEMP8 = WELL148[142]) * 200 / 51 - 273;
                    IPRE = IPRE8 = WELL148[143];
                    GRP1 = 0xFF;
                    GRP2 = 0x00;
                    GRP3 = 0x00;
                    GRP4 = 0x00;
                    GRP5 = 0x00;
                    break;
                case 0x05:
                    USUP = USUP8 = WELL148[140];
                    ITRE = ITRE8 = WELL148[141];
                    SYNG = (SYNG8 = WELL148[142]) * 100;
                    IPSE = IPSE8 = WELL148[143];
                    GRP1 = 0x00;
                    GRP2 = 0xFF;
                    GRP3 = 0x00;
                    GRP4 = 0x00;
                    GRP5 = 0x00;
                    break;
                case 0x09:
                    READ = (READ8 = WELL148[140]) * 10;
                    ITSE = ITSE8 = WELL148[141];
                    // Little-endian 16-bit value: bytes 0x10 and 0x02 give 16 + 2*256 = 528.
                    HOUR = (HOUR16LSB = WELL148[142]) + (HOUR16MSB = WELL148[143]) * 256;
                    GRP1 = 0x00;
                    GRP2 = 0x00;
                    GRP3 = 0xFF;
                    GRP4 = 0x00;
                    GRP5 = 0x00;
                    break;
                case 0x0D:
                    GAIN = GAIN8 = WELL148[140];
                    // Floating-point division: bytes 0x2C and 0x01 give (44 + 256)/100 = 3.
                    AUTO = ((AUTO16LSB = WELL148[141]) + (AUTO16MSB = WELL148[142]) * 256) / 100;
                    // Uses the middle and high bytes kept from the last 0x11 group, which are 0
                    // before any arrives, so SERI is right only once both groups have been seen;
                    // case 0x11 mirrors this with the kept low byte.
                    SERI = (SERI24LSB = WELL148[143]) + SERI24CSB * 256 + SERI24MSB * 256 * 256;
                    GRP1 = 0x00;
                    GRP2 = 0x00;
                    GRP3 = 0x00;
                    GRP4 = 0xFF;
                    GRP5 = 0x00;
                    break;
                case 0x11:
                    SERI = SERI24LSB + (SERI24CSB = WELL148[140]) * 256 + (SERI24MSB = (WELL148[141])) * 256 * 256;
                    FREQ = (FREQ16LSB = (WELL148[142])) + (FREQ16MSB = (WELL148[143])) * 256;
                    GRP1 = 0x00;
                    GRP2 = 0x00;
                    GRP3 = 0x00;
                    GRP4 = 0x00;
                    GRP5 = 0xFF;
                    break;
                // An unknown group id leaves every value untouched and sets all group flags to
                // 127.
                default:
                    GRP1 = 127;
                        GRP2 = 127;
                        GRP3 = 127;
                        GRP4 = 127;
                        GRP5 = 127;
                    break;
            }
        }
    }


    /// <summary>
    /// Keeps the latest values of each group from 5-byte messages; unlike Parse_G600 it applies no
    /// scaling, so T, Sync and Ready hold the raw bytes.
    /// </summary>
    public class Aink43PGenPrarams
    {
        byte SerialLow;
        byte SerialMid;
        byte SerialHi;

        /// <summary>
        /// Writes every value under a fixed key, adding or overwriting entries; values from groups
        /// not yet received are 0.
        /// </summary>
        public void SetChannels(Dictionary<string, double> ch)
        {
            ch["gen_param_hv_set"] = this.HV_set;
            ch["gen_param_hv_real"] = this.HV_real;

            ch["gen_param_t"] = this.T;
            ch["gen_param_ip_real"] = this.Ip_real;

            ch["gen_param_usup"] = this.Usup;
            ch["gen_param_it_real"] = this.It_real;

            ch["gen_param_sync"] = this.Sync;
            ch["gen_param_ip_set"] = this.Ip_set;

            ch["gen_param_ready"] = this.Ready;
            ch["gen_param_it_set"] = this.It_set;

            ch["gen_param_exp_time"] = this.ExpTime;

            ch["gen_param_gain"] = this.Gain;
            ch["gen_param_auto"] = this.Auto;

            ch["gen_param_serial"] = this.Serial;

            ch["gen_param_freq"] = this.Freq;
        }

        public double HV_set
        {
            get;
            private set;
        }

        public double HV_real
        {
            get;
            private set;
        }



        public double T
        {
            get;
            private set;
        }

        public double Ip_real
        {
            get;
            private set;
        }



        public double Usup
        {
            get;
            private set;
        }

        public double It_real
        {
            get;
            private set;
        }


        public double Sync
        {
            get;
            private set;
        }

        public double Ip_set
        {
            get;
            private set;
        }



        public double Ready
        {
            get;
            private set;
        }

        public double It_set
        {
            get;
            private set;
        }

        public double ExpTime
        {
            get;
            private set;
        }


        public double Gain
        {
            get;
            private set;
        }

        public double Auto
        {
            get;
            private set;
        }

        /// <summary>
        /// Combines the three stored bytes little-endian: low 0x34, middle 0x12 and high 0x01 give
        /// 0x011234 = 70196.
        /// </summary>
        public int Serial
        {
            get
            {
                return ((int)SerialLow) | ((int)SerialMid) << 8 | ((int)SerialHi) << 16;
            }
        }

        public double Freq
        {
            get;
            private set;
        }



        public void SetData(byte[] data)
        {
            // Messages of any other length, and ids outside the five groups, are ignored and
            // change no state.
            if (data.Length == 5)
            {
                switch (data[0])
                {
                    case 0x01:
                        this.HV_set = data[1];
                        this.HV_real = data[2];
                        this.T = data[3];
                        this.Ip_real = data[4];
                        break;
                    case 0x05:
                        this.Usup = data[1];
                        this.It_real = data[2];
                        this.Sync = data[3];
                        this.Ip_set = data[4];
                        break;
                    case 0x09:
                        this.Ready = data[1];
                        this.It_set = data[2];
                        // data[3] is the low byte and data[4] the high byte of a 16-bit value.
                        this.ExpTime = data[3] | (data[4] << 8);
                        break;
                    case 0x0D:
                        this.Gain = data[1];
                        this.Auto = data[2] | (data[3] << 8);
                        SerialLow = data[4];
                        break;
                    case 0x11:
                        SerialMid = data[1];
                        SerialHi = data[2];
                        this.Freq = data[3] | (data[4] << 8);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Properties stay 0 until Calc runs; SetChannels then copies them into the channel dictionary.
    /// </summary>
    public class CalcAink43P
    {
        public void SetChannels(Dictionary<string, double> ch)
        {
            ch["calc_tau1"] = this.TAU1;
            ch["calc_tau2"] = this.TAU2;

            ch["calc_s1"] = this.S1;
            ch["calc_s2"] = this.S2;

            ch["calc_r"] = this.R;
        }

        public double S1
        {
            get;
            private set;
        }

        public double S2
        {
            get;
            private set;
        }

        public double R
        {
            get;
            private set;
        }




        public double TAU1
        {
            get;
            private set;
        }


        public double TAU2
        {
            get;
            private set;
        }



        /// <summary>
        /// Channel bounds map to array indexes minus 2, so channels 12..58 read indexes 10..56 and
        /// each array needs at least 57 entries.
        /// </summary>
        public int Chan_Min_Tau = 12;
        public int Chan_Max_Tau = 58;
        double Поправка_Tau_на_пол_канала = 0.5;


        /// <summary>
        /// Returns 26 times the count-weighted mean of each index's offset from the first index,
        /// plus 0.5; counts only at index 10 give 26*0.5 = 13, and counts only at index 11 give
        /// 26*1.5 = 39. A total below 1 returns 0, and any exception, such as a short array,
        /// returns 793.
        /// </summary>
        private double Calc_Tau(int[] zond_57)
        {
            try
            {
                double summa1 = 0;
                double summa2 = 0;
                int izlu_min = Chan_Min_Tau - 2;
                int izlu_max = Chan_Max_Tau - 2;
                for (int i = izlu_min; i <= izlu_max; i++)
                {
                    summa1 += (zond_57[i] * ((i - izlu_min) + Поправка_Tau_на_пол_канала));
                    summa2 += zond_57[i];
                }
                if (summa2 >= 1.0) { return (26.0 * (summa1 / summa2)); };
                return 0;
            }
            catch
            {
                return 793;
            }
        }

        public int Chan_Min_S1S2R = 2;
        public int Chan_Max_S1S2R = 58;


        /// <summary>
        /// Sums indexes 0..56 and scales the sum by 600/FaultlessFlash: a sum of 1000 with
        /// FaultlessFlash 300 gives 2000. A value that rounds below 120 divides by 600 instead,
        /// which leaves the sum unchanged. Convert.ToUInt32 throws when the rounded value is
        /// outside the UInt32 range, and that path returns 700.
        /// </summary>
        private double Calc_S(int[] zond_57, double FaultlessFlash)
        {
            try
            {
                double res1 = 0;
                int izlu_min = Chan_Min_S1S2R - 2;
                int izlu_max = Chan_Max_S1S2R - 2;
                for (int i = izlu_min; i <= izlu_max; i++)
                {
                    res1 += zond_57[i];
                }
                return (res1 * 600.0) / ((System.Convert.ToUInt32(FaultlessFlash) >= 120) ? FaultlessFlash : 600.0);
            }
            catch
            {
                return 700;
            }
        }

        /// <summary>
        /// Adding 1 to both keeps the divisor non-zero when the second sum is 0; S1 = 9 and S2 = 4
        /// give 10/5 = 2.
        /// </summary>
        private double Calc_R(double S1, double S2)
        {
            try
            {
                return (S1 + 1) / (S2 + 1);
            }
            catch
            {
                return 7;
            }
        }


        /// <summary>
        /// R is computed last because it reads the S1 and S2 just stored.
        /// </summary>
        public void Calc(int[] zond1_57, int[] zond2_57, double FaultlessFlash)
        {
            TAU1 = Calc_Tau(zond1_57);
            TAU2 = Calc_Tau(zond2_57);

            S1 = Calc_S(zond1_57, FaultlessFlash);
            S2 = Calc_S(zond2_57, FaultlessFlash);

            R = Calc_R(S1, S2);
        }
    }
}
