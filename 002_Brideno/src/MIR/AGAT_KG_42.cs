/*
 * Decodes AGAT-KG-42 packets, where some words pack two values. The level-meter word holds a byte
 * for each reading, and the flow and capacitance words keep data in the low byte. ExtractChanels
 * unpacks the fields into a 20-slot channel array. GetData turns the same fields into calibrated
 * values with the serial's constants, mostly through CalcB0K1 and CalcLinear. Pressure is
 * corrected by the manometer temperature, so that temperature is computed first.
 */
using System.Collections.Generic;

namespace Brideno.MIR
{
    public class AGAT_KG_42 : DeviceInMir
    {
        public override string PriborName
        {
            get { return "АГАТ-КГ-42"; }
        }

        /// <summary>
        /// Slots 15, 16, 18 and 19 are zero-filled; the high byte of the level-meter word goes to
        /// slot 2 and its low byte to slot 3.
        /// </summary>
        public static double[] ExtractChanels(MIRPacket p)
        {
            double CuB = p.Data[6] & 0xff;
            double RAS0 = p.Data[8] << 8;
            double RAS1 = p.Data[8] & 0xff;
            double Rassm = p.Data[3];
            double Tm = p.Data[5];
            double StaticP = p.Data[0];
            double T = p.Data[1];
            ushort LM = p.Data[2];
            ushort LM0 = (ushort)(LM >> 8);
            ushort LM1 = (ushort)(LM & 0xff);
            double GK = p.Data[7];
            double Rist = p.Data[9];
            double Ttrvs = p.Data[13];
            double Ampl = p.Data[4];
            double CuL = p.Data[6];
            double Vl2 = p.Data[10];
            double Vl3 = p.Data[11];
            double Vl4 = p.Data[12];
            return new double[] { StaticP, T, LM0, LM1, 
                          Ampl, Tm, CuB, GK, RAS1, Rist, CuL, Vl2, Vl3, Vl4, RAS0,0,0, Ttrvs, 0, 0 };
        }

        public AGAT_KG_42(int serial)
            : base(serial)
        {
        }

        /// <summary>
        /// Bit 7 multiplies the magnitude by 8, bit 6 makes it negative and bits 0–5 hold the
        /// magnitude; 512 is added and the sum is scaled by 0.01. For 0xC5: magnitude 5, negated
        /// and times 8 gives -40, plus 512 is 472, so the result is 4.72. A code of 10 gives 5.22.
        /// </summary>
        double GetLM(ushort lm)
        {
            // This is true only for codes 128 to 255, and that range covers every byte GetData
            // passes in.
            bool HighByte = (lm >> 7) == 1;
            int Sign = (lm >> 6) & 1;
            int Mantis = lm & 63;
            if (Sign > 0) Mantis *= -1;
            if (HighByte) Mantis *= 8;
            Mantis += 512;
            double Null = 0;
            return 0.01 * (Mantis - Null);
        }

        public override Dictionary<string, double> GetData(MIRPacket p)
        {
            Dictionary<string, double> dic = new Dictionary<string, double>();
            double CuB = p.Data[6] & 0xff;
            double RAS0 = p.Data[8] & 0xff;
            double Rassm = p.Data[3];
            double Tm = p.Data[5];
            double StaticP = p.Data[0];
            double T = p.Data[1];
            ushort LM = p.Data[2];
            ushort LM0 = (ushort)(LM>>8);
            ushort LM1 = (ushort)(LM & 0xff);
            double GK = p.Data[7];
            double Rist = p.Data[9];
            double Ttrvs = p.Data[13];
            double Ampl = p.Data[4];
            double CuL = p.Data[6];
            double Vl2 = p.Data[10];
            double Vl3 = p.Data[11];
            double Vl4 = p.Data[12];

            // The low byte of word 8 is multiplied by 60 before the RASSM line; word 3 is
            // multiplied by 120 for ground flow.
            double RassmValue = CalcLinear(RAS0 * 60, "RASSM");
            dic.Add("РАСХ_М", RassmValue);

            double RasValue = CalcLinear(Rassm * 120, "RASGR");
            dic.Add("РАСХ_Г", RasValue);

            double TValue = CalcB0K1(Tm, "TM");

            double StaticPValue = CalcB0K1(StaticP, "P");
            // The offset-corrected pressure p becomes K1P*p + K2P*p*T + K3P*T + K4P, where T is
            // the manometer temperature.
            StaticPValue = Consts["K1P"] * StaticPValue + Consts["K2P"] * StaticPValue * TValue + Consts["K3P"] * (TValue) + Consts["K4P"];
            dic.Add("ДАВЛ", StaticPValue);

            double TrasdValue = CalcB0K1(T, "T");
            dic.Add("ТЕМП", TrasdValue);

            // The low byte of the level-meter word gives the maximum; the high byte gives the
            // minimum.
            double lm = GetLM(LM1);
            double lmc = CalcB0K1(lm, "LMMAX");
            dic.Add("ЛМ_МАКС", lmc);

            lm = GetLM(LM0);
            lmc = CalcB0K1(lm, "LMMIN");
            dic.Add("ЛМ_МИН", lmc);

            double GKValue = CalcB0K1(GK, "GK");
            dic.Add("ГК", GKValue);

            double RistValue = CalcB0K1(Rist, "RIST");
            dic.Add("РИСТ", RistValue);

            double TtrvsValue = CalcB0K1(Ttrvs, "TRVS");
            dic.Add("ТЕМП_РВС", TtrvsValue);

            double STIValue = CalcB0K1(Ampl, "STI");
            dic.Add("СТИ", STIValue);

            // Each moisture channel is raw/64 times K1 plus K2; a raw value of 128 gives 2*K1 +
            // K2.
            double Vl1Value = (CuL / 64.0) * Consts["K1VL1"] + Consts["K2VL1"];
            double Vl2Value = (Vl2 / 64.0) * Consts["K1VL2"] + Consts["K2VL2"];
            double Vl3Value = (Vl3 / 64.0) * Consts["K1VL3"] + Consts["K2VL3"];
            double Vl4Value = (Vl4 / 64.0) * Consts["K1VL4"] + Consts["K2VL4"];

            dic.Add("ВЛАЖ1", Vl1Value);
            dic.Add("ВЛАЖ2", Vl2Value);
            dic.Add("ВЛАЖ3", Vl3Value);
            dic.Add("ВЛАЖ4", Vl4Value);

            return PrepareData(dic);
        }


    }
}
