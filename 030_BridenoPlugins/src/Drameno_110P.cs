/*
 * Handles frames from one device type: each new frame is checked with two CRCs, failures are
 * counted into word 29, and the frame is then passed on to DramenoFlashBase. The low byte of word
 * 37 tells the frame kind: 1 for data, 3 for a frame carrying the device number and 4 for
 * calibration. ReadClbData stores static axis offsets and scales, which ChannelsCalculated later
 * uses for rotation and inclination angles. ChannelsCalculated also derives sector-based values
 * from eight max/min channel pairs and pulse rates from two DramenoGKCalc instances. SetNumToDataB
 * writes the parsed number back into words 0 and 1.
 */
using System;
using System.IO;
using System.Linq;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class Drameno_110P : DramenoFlashBase
    {
        public override int ErrChNum => 30;

        DramenoGKCalc GK1 = new DramenoGKCalc();

        DramenoGKCalc GK2 = new DramenoGKCalc();

        ushort ErrCnt = 0;

        public override void RegDataReceived(RegData raw)
        {
            ushort[] dataB = raw.DataB;
            if (raw.HasNewData)
            {
                // Word 36 holds a byte count, which is halved into words. The header check covers
                // the five words 36 to 40, and the data check covers the rest of the block from
                // word 41. For a count of 40 that is 20 words, so the data check covers words 41
                // to 55.
                int len = dataB[36] / 2;
                bool header_tink = DramenoCRC.CheckCrc(dataB, 36, 5);
                int hs = 5;
                int pos = 36 + hs;
                int len1 = len - hs;
                bool data_tink = DramenoCRC.CheckCrc(dataB, pos, len1);
                // A failed check clears HasNewData so the frame no longer counts as new. The
                // ushort counter wraps to 0 after 65535.
                if (!header_tink || !data_tink)
                {
                    raw.HasNewData = false;
                    ErrCnt++;
                }
            }
            // Written on every call, new data or not, so the current error count travels with each
            // frame into base processing.
            dataB[29] = ErrCnt;
            base.RegDataReceived(raw);
            if (IsHardFlash(raw))
            {
                ReadNum(raw.DataB);
            }

        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
            var D = data.Chanels;
            var max = 0.0;
            double[] gm_maxs = new double[8];
            double[] gm_mins = new double[8];
            // Pairs missing from the channels leave 0 in both arrays, and those zeros still take
            // part in the overall Max and Min written to k_lm_max and k_lm_min. max collects the
            // largest absolute value among the pairs that are present.
            for (int i = 1; i <= 8; i++)
            {
                if (D.ContainsKey(String.Format("k_lm_max{0}", i)) && D.ContainsKey(String.Format("k_lm_min{0}", i)))
                {
                    var mx = D[String.Format("k_lm_max{0}", i)];
                    var mn = D[String.Format("k_lm_min{0}", i)];
                    gm_maxs[i - 1] = mx;
                    gm_mins[i - 1] = mn;
                    if (Math.Abs(mx) > max) max = Math.Abs(mx);
                    if (Math.Abs(mn) > max) max = Math.Abs(mn);
                }
            }
            var max_all = D["k_lm_max"] = gm_maxs.Max();
            var min_all = D["k_lm_min"] = gm_mins.Min();


            if (D.ContainsKey("k_ax") && D.ContainsKey("k_ay") && D.ContainsKey("k_az"))
            {
                double dx = 0;
                int dy = 0;                
                var ax = D["k_ax"];
                var ay = D["k_ay"];
                var Xc = ax * m_XA + m_X0;
                var Yc = ay * m_YA + m_Y0;
                // Atan2 gives -180 to 180 degrees, so adding 180 maps the angle into 0 to 360, and
                // an exact 360 wraps to 0.
                var RotArc = Math.Atan2(Yc, Xc) * 180 / Math.PI + 180;
                RotArc = RotArc + dx;
                if (RotArc < 0)
                    RotArc = RotArc + 360;
                else if (RotArc >= 360)
                    RotArc = RotArc - 360;
                if (dy != 0)
                {
                    RotArc = 360 - RotArc;
                }
                // Each 45-degree sector picks one pair; for example, 100 degrees gives sector 3.
                // Until calibration is read the static coefficients are 0, so Xc and Yc are 0,
                // Atan2 returns 0 and the angle is 180, which is sector 5.
                int sect = (int)(RotArc / 45) + 1;
                if (sect < 1 || sect > 8)
                    sect = 1;
                var v0 = Math.Max(Math.Abs(gm_mins[sect - 1]), Math.Abs(gm_maxs[sect - 1]));
                // The next sector wraps from 8 back to 1, and k_lm_sel takes the larger absolute
                // extreme of the two neighbouring pairs. k_lm, k_lm_sel and k_lm_peak are set only
                // when all three axis channels exist.
                if ((sect = sect + 1) > 8)
                    sect = 1;
                var v1 = Math.Max(Math.Abs(gm_mins[sect - 1]), Math.Abs(gm_maxs[sect - 1]));
                var sum = Math.Max((v0), (v1));
                D["k_lm_sel"] = sum;
                var skach = (max_all - min_all);
                D["k_lm_peak"] = skach;
                D["k_lm"] = max;
            }

            if(D.ContainsKey("k_gk_imp_count1") && D.ContainsKey("k_gk_imp_count2") && D.ContainsKey("k_gk_time"))
            {
                // Both rates share the same time channel, but each DramenoGKCalc keeps its own
                // previous readings, so the two counters are tracked independently.
                double den1 = GK1.Calc((int)D["k_gk_imp_count1"], (int)D["k_gk_time"]);
                double den2 = GK2.Calc((int)D["k_gk_imp_count2"], (int)D["k_gk_time"]);
                D["calc_gk1"] = den1;
                D["calc_gk2"] = den2;
            }

            if (D.ContainsKey("k_ax") && D.ContainsKey("k_ay") && D.ContainsKey("k_az"))
            {
                var ax = D["k_ax"];
                var ay = D["k_ay"];
                var az = D["k_az"];
                var Xc = ax * m_XA + m_X0;
                var Yc = ay * m_YA + m_Y0;
                var Zc = az * m_ZA + m_Z0;
                // Scaling all three axes by the same positive factor leaves the Atan2 angles
                // unchanged. calc_al is 0 when the vector points along +Z and 90 when it lies in
                // the X-Y plane.
                Xc = Xc / 9.81;
                Yc = Yc / 9.81;
                Zc = Zc / 9.81;
                var RotArc = DEG(Math.Atan2(Yc,Xc)) + 180;
                var alfa = DEG(Math.Atan2(Math.Sqrt(Xc * Xc + Yc * Yc), Zc));
                data.Chanels.Set("calc_rot", RotArc);
                data.Chanels.Set("calc_al", alfa);
            }
        }

        private double DEG(double val)
        {
            return (val / Math.PI) * 180;
        }

        /// <summary>
        /// Static fields, so calibration read by one instance applies to all Drameno_110P instances.
        /// </summary>
        static float m_X0 = 0;
        static float m_Y0 = 0;
        static float m_Z0 = 0;
        static float m_XA = 0;
        static float m_YA = 0;
        static float m_ZA = 0;

        /// <summary>
        /// Copies up to 128 words from word 41 into bytes, low byte first, skips the first word and
        /// parses the next 8 bytes as ASCII digits; for example, "00012345" gives 12345. Num keeps
        /// its old value when parsing fails.
        /// </summary>
        void ReadNum(ushort[] d)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            for (int i = 0; i < 128; i++)
            {
                if (d.Length > i + 41)
                {
                    bw.Write(d[i + 41]);
                }
            }
            ms.Position = 0;

            BinaryReader br = new BinaryReader(ms);
            br.ReadUInt16();
            byte[] bb = br.ReadBytes(8);
            string s = System.Text.Encoding.ASCII.GetString(bb);
            int parsedNum = 0;
            if (int.TryParse(s, out parsedNum))
                Num = parsedNum;
        }

        public override string DevName => "КЕДР-110П";

        /// <summary>
        /// Writes the same 128-word range from word 41 into the inherited ClbData array in place,
        /// because a MemoryStream over an existing array writes into that array.
        /// </summary>
        protected override void FillClb(ushort[] d)
        {
            BinaryWriter bw = new BinaryWriter(new MemoryStream(ClbData));
            for (int i = 0; i < 128; i++)
            {
                if (d.Length > i + 41)
                {
                    bw.Write(d[i + 41]);
                }
            }
        }

        /// <summary>
        /// The frame kind is the low byte of word 37; IsClb, ISData and IsHardFlash test it for 4,
        /// 1 and 3.
        /// </summary>
        byte GetStat(ushort[] d)
        {
            return (byte)(d[37] & 0xFF);
        }

        ushort GetLen(ushort[] d)
        {
            return d[36];
        }

        protected override bool IsClb(RegData rd)
        {
            var stat = GetStat(rd.DataB);
            return stat == 4;
        }

        protected override bool ISData(RegData rd)
        {
            var stat = GetStat(rd.DataB);
            return stat == 1;
        }

        bool IsHardFlash(RegData rd)
        {
            var stat = GetStat(rd.DataB);
            return stat == 3;
        }

        /// <summary>
        /// Reads the calibration block in a fixed order: one skipped word, then four groups, each
        /// led by a 4-byte date and holding 3, 2, 9 and 6 floats, for 98 bytes in all. The dates
        /// are read only to advance the stream. The pressure floats are stored in read order as a0
        /// to c2.
        /// </summary>
        protected override void ReadClbData(BinaryReader br, ConstantsCollection col)
        {
            br.ReadUInt16();
            DramenoDate term_date = new DramenoDate(br);
            float t_sv = br.ReadSingle();
            float t_in = br.ReadSingle();
            float t_out = br.ReadSingle();
            SetCnt(col, "Температура", new string[] { "T0", "T1", "T2" }, new double[] { t_sv, t_in, t_out });

            DramenoDate gk_date = new DramenoDate(br);
            float gk_1 = br.ReadSingle();
            float gk_2 = br.ReadSingle();
            SetCnt(col, "ГК1", new string[] { "gk_a" }, new double[] { gk_1 });
            SetCnt(col, "ГК2", new string[] { "gk_a" }, new double[] { gk_2 });

            DramenoDate byggometr = new DramenoDate(br);
            float b_k01 = br.ReadSingle();
            float b_k11 = br.ReadSingle();
            float b_k21 = br.ReadSingle();
            float b_k02 = br.ReadSingle();
            float b_k12 = br.ReadSingle();
            float b_k22 = br.ReadSingle();
            float b_k03 = br.ReadSingle();
            float b_k13 = br.ReadSingle();
            float b_k23 = br.ReadSingle();
            SetCnt(col, "Давление", new string[] { "a0", "a1", "a2", "b0", "b1", "b2", "c0", "c1", "c2" }, 
                new double[] { b_k01, b_k11, b_k21, b_k02, b_k12, b_k22, b_k03, b_k13, b_k23 });

            DramenoDate magm = new DramenoDate(br);
            m_X0 = br.ReadSingle();
            m_Y0 = br.ReadSingle();
            m_Z0 = br.ReadSingle();
            m_XA = br.ReadSingle();
            m_YA = br.ReadSingle();
            m_ZA = br.ReadSingle();
        }

        /// <summary>
        /// Reads a 4-byte date: a day byte, a month byte, then a little-endian 16-bit year.
        /// </summary>
        private class DramenoDate
        {
            public DramenoDate(BinaryReader br)
            {
                Day = br.ReadByte();
                Month = br.ReadByte();
                Year = br.ReadUInt16();
            }

            public int Day { get; set; }
            public int Month { get; set; }
            public int Year { get; set; }

        }

        /// <summary>
        /// Splits Num into its high and low 16 bits; 123456 (0x0001E240) gives word 0 = 1 and word
        /// 1 = 0xE240.
        /// </summary>
        protected override void SetNumToDataB(RegData raw)
        {
            raw.DataB[0] = (ushort)((Num & 0xFFFF_0000) >> 16);
            raw.DataB[1] = (ushort)((Num & 0xFFFF));
        }

    }
}
