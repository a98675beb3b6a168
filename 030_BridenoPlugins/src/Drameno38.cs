/*
 * Four readers share one pattern over a raw block. ISMetr accepts a buffer only when the low four
 * bits of the byte before StartOffset equal 3, CheckCRC passes and fixed four-character tags
 * match; it then stores the buffer in DataMetr and sets MetrLoaded. SetConsts then reads single or
 * double coefficients at fixed offsets from DataMetr and hands them to SetCnt in named groups, so
 * it relies on ISMetr having accepted a buffer first. Name and NumCh return fixed text for each
 * reader. The tag checks overlap, so one buffer can be accepted by more than one of these readers.
 */
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class Drameno38_GKT2 : Drameno38Reader
    {
        public override string Name
        {
            get
            {
                {
                    return "Кедр.38-01,\nАРМ Кедра. (Воплощение границы между окном для показаний\nи нулем для параметров)";
                }

            }
        }


        public override bool ISMetr(byte[] buf)
        {
            // Masking with 15 keeps only the low nibble, so 0x23 and 0x13 pass while 0x24 fails. A
            // StartOffset of 0 would index -1 and throw.
            if ((buf[StartOffset - 1] & 15) != 3) return false;
            if (!CheckCRC(buf)) return false;
            // The tag fields sit 14 bytes apart (10, 24, 38, 52). A buffer that passes these four
            // checks also passes the looser checks of Drameno38_TP and Drameno38_MR04.
            if (ReadString(buf, 10, 4) != "6023") return false;
            if (ReadString(buf, 24, 4) != "6020") return false;
            if (ReadString(buf, 38, 4) != "6010") return false;
            if (ReadString(buf, 52, 4) != "8090") return false;
            // The buffer is kept only after every check passes. Any earlier false return leaves
            // DataMetr and MetrLoaded untouched by this method.
            DataMetr = buf;
            MetrLoaded = true;
            return true;

        }
        public override void SetConsts(ConstantsCollection col)
        {
            float ef2, ef3, ef1, ef4;

            // Four singles at 4-byte steps start at 76, 80, 84 and 88, so the last one ends where
            // the doubles begin at 92.
            ef1 = ReadSingleKoef(DataMetr, 76);
            ef2 = ReadSingleKoef(DataMetr, 80);
            ef3 = ReadSingleKoef(DataMetr, 84);
            ef4 = ReadSingleKoef(DataMetr, 88);

            SetCnt(col, "BASE COEFFICIENT", new string[] { "EFFICIENCY" }, ef1);
            SetCnt(col, "CUSTOM COEFFICIENTS", new string[] { "EFFICIENCY1", "EFFICIENCY2", "EFFICIENCY3" }, ef2, ef3, ef4);


            // Nine doubles follow at 8-byte steps from this base, so Qc is the last read and
            // starts at 92 + 64 = 156.
            int pos = 92;

            double kfi, a, b, c, d, v, Pt, Debit, Qc;

            kfi = ReadDoubleKoef(DataMetr, pos);
            a = ReadDoubleKoef(DataMetr, pos + 8);

            b = ReadDoubleKoef(DataMetr, pos + 16);

            c = ReadDoubleKoef(DataMetr, pos + 24);

            d = ReadDoubleKoef(DataMetr, pos + 32);

            v = ReadDoubleKoef(DataMetr, pos + 40);

            Pt = ReadDoubleKoef(DataMetr, pos + 48);

            Debit = ReadDoubleKoef(DataMetr, pos + 56);


            Qc = ReadDoubleKoef(DataMetr, pos + 64);


            // The names in the array are listed in the same order as the values that follow them.
            SetCnt(col, "HEATED WARER CALCULATION", new string[] { "Kfi", "a", "b", "c", "d", "v", "Pt", "Debit", "Qc" }, kfi, a, b, c, d, v, Pt, Debit, Qc);

        }
        public override string NumCh
        {
            get
            {
                return "КЕДР38,ГВС по КОРНЕЙ КВ.1,Nч-1,150250,15000,0.13,0.0099,1.1361,2.1882,0.0";
            }
        }



    }



    public class Drameno38_MR : Drameno38Reader
    {
        public override string Name
        {
            get
            {
                return "Кедр.38-01,\nКакой же гигантский жидкий нефтяной танк";
            }
        }


        public override bool ISMetr(byte[] buf)
        {
            if ((buf[StartOffset - 1] & 15) != 3) return false;
            if (!CheckCRC(buf)) return false;
            // No tag at offset 10 is checked here. Offset 38 must hold "8090", where
            // Drameno38_GKT2 requires "6010", so a buffer that reader accepts fails this one.
            if (ReadString(buf, 24, 4) != "6020") return false;
            if (ReadString(buf, 38, 4) != "8090") return false;

            DataMetr = buf;
            MetrLoaded = true;
            return true;

        }
        public override void SetConsts(ConstantsCollection col)
        {
            float ef1, ef2, ef3, ef4, a, b, c;

            ef1 = ReadSingleKoef(DataMetr, 48);
            ef2 = ReadSingleKoef(DataMetr, 52);
            ef3 = ReadSingleKoef(DataMetr, 56);
            ef4 = ReadSingleKoef(DataMetr, 60);


            // a, b and c follow the four efficiencies at 64, 68 and 72, but they are registered in
            // the first group below, ahead of the efficiencies.
            a = ReadSingleKoef(DataMetr, 64);



            b = ReadSingleKoef(DataMetr, 68);


            c = ReadSingleKoef(DataMetr, 72);

            SetCnt(col, "MECHANIC Coefficients", new string[] { "aEFF", "bresis", "cresis" }, a, b, c);

            SetCnt(col, "MECHANIC EFFICIENCY", new string[] { "EFFICIENCY1", "EFFICIENCY2", "EFFICIENCY3", "EFFICIENCY4" }, ef1, ef2, ef3, ef4);


        }
        public override string NumCh
        {
            get
            {
                return "КЕДР38,М-Р №1,100 метров,15000,0.16,0.0645,1.0,1.0,1.0,1.0,120.113,1.8,0.00437,-0.00243,-19.81,0.0";
            }
        }



    }
    public class Drameno38_MR04 : Drameno38Reader
    {
        public override void SetConsts(ConstantsCollection col)
        {
            float ef1, ef2, ef3, ef4;

            // These are the same offsets that Drameno38_TP reads as gs, p0, t0 and cir. This
            // reader accepts every buffer that Drameno38_TP accepts, so the same bytes can reach
            // both.
            ef1 = ReadSingleKoef(DataMetr, 34);
            ef2 = ReadSingleKoef(DataMetr, 38);
            ef3 = ReadSingleKoef(DataMetr, 42);
            ef4 = ReadSingleKoef(DataMetr, 46);

            SetCnt(col, "MECHANIC EFFICIENCY", new string[] { "EFFICIENCY1", "EFFICIENCY2", "EFFICIENCY3", "EFFICIENCY4" }, ef1, ef2, ef3, ef4);

        }
        public override string NumCh
        {
            get
            {
                return "КЕДР38,М-Р №2,150250,0.16,0.1011,1.0,1.0,1.0,1.0,99.0,1.8,0.003508,-0.003751,-15.57,3654.9";
            }
        }
        public override string Name
        {
            get
            {
                return "Кедр.38-04 ХВОСТ";
            }
        }


        public override bool ISMetr(byte[] buf)
        {
            if ((buf[StartOffset - 1] & 15) != 3) return false;
            if (!CheckCRC(buf)) return false;
            // Only the tag at offset 10 is checked, so any block with "6023" there and a valid CRC
            // is accepted, including those that Drameno38_TP and Drameno38_GKT2 accept.
            if (ReadString(buf, 10, 4) != "6023") return false;
            DataMetr = buf;
            MetrLoaded = true;
            return true;

        }
    }
    public class Drameno38_TP : Drameno38Reader
    {
        public override bool ISMetr(byte[] buf)
        {
            if ((buf[StartOffset - 1] & 15) != 3) return false;
            if (!CheckCRC(buf)) return false;
            if (ReadString(buf, 10, 4) != "6023") return false;
            // The tags at 10 and 24 are both required here, a stricter check than Drameno38_MR04
            // makes.
            if (ReadString(buf, 24, 4) != "6020") return false;

            DataMetr = buf;
            MetrLoaded = true;
            return true;

        }
        public override string Name
        {
            get
            {
                return "Кедр.38-01,\nпод напором корабль в веке заранее дремлет";
            }
        }
        public override void SetConsts(ConstantsCollection col)
        {
            float gs, p0, t0, cir, opv1, opv2, h1, opv3, h2, v, oezh3;

            // Eleven singles at 4-byte steps run from offset 34 to 74, with oezh3 the last read,
            // starting at 74.
            gs = ReadSingleKoef(DataMetr, 34);
            p0 = ReadSingleKoef(DataMetr, 38);
            t0 = ReadSingleKoef(DataMetr, 42);
            cir = ReadSingleKoef(DataMetr, 46);


            opv1 = ReadSingleKoef(DataMetr, 50);

            opv2 = ReadSingleKoef(DataMetr, 54);
            h1 = ReadSingleKoef(DataMetr, 58);

            opv3 = ReadSingleKoef(DataMetr, 62);
            h2 = ReadSingleKoef(DataMetr, 66);

            v = ReadSingleKoef(DataMetr, 70);

            oezh3 = ReadSingleKoef(DataMetr, 74);


            // The eleven values go into five groups of two or three. h1, h2, v and oezh3 are
            // registered under the keys POV2, POV3, PVG and TVG, so the keys, not the local names,
            // decide where each value lands.
            SetCnt(col, "INITIAL CONDITIONS", new string[] { "GS", "PO" }, gs, p0);
            SetCnt(col, "HEAT SOURCE EFFICENCY", new string[] { "T0", "CIR", "OPV1" }, t0, cir, opv1);
            SetCnt(col, "EFFICIENCY COEFFICIENTS", new string[] { "OPV2", "POV2" }, opv2, h1);
            SetCnt(col, "EMPTY PIPELINE", new string[] { "OPV3", "POV3" }, opv3, h2);
            SetCnt(col, "HEATED WATER", new string[] { "PVG", "TVG" }, v, oezh3);

        }

        public override string NumCh
        {
            get
            {
                {
                    return "КедрTP=Nч-2,метров,150250, 0.16, 4109.8, 1.8, 4230.3, 0.048, 4230.3, 0.048, 985.661, 0.03937, 7.288, 0.13437, 7.288, 0.2 94, 7.288, 0.8, 7.288, 147.54, 1.8, 41.793, 1.8, 1.0, 1.0, 1.0, 1000.2, 37.14, . , .";
                }

            }
        }




    }
}
