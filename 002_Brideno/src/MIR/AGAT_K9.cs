/*
 * Converts one AGAT-K9 packet into named physical values. Each raw channel from p.Data goes
 * through a linear calibration whose coefficients come from the serial's constants file, which
 * DeviceInMir loads. Pressure is corrected by the manometer temperature, so that temperature is
 * computed first. Subclasses choose the ground-flow and moisture channels through RasNum and
 * VLNum, and PrepareData appends the serial to every name.
 */
using System.Collections.Generic;

namespace Brideno.MIR
{
    public class AGAT_K9 : DeviceInMir
    {
        public override string PriborName
        {
            get { return "АГАТ-К9"; }
        }

        /// <summary>
        /// Copies the packet's raw bytes into a 20-slot array; any slots past RawData's length stay
        /// zero.
        /// </summary>
        public static double[] ExtractChanels(MIRPacket p)
        {
            double[] result = new double[20];
            for (int i = 0; i < p.RawData.Length; i++)
            {
                result[i] = p.RawData[i];
            }
            return result;
        }

        public AGAT_K9(int serial)
            : base(serial)
        {
        }

        /// <summary>
        /// Computes K1LM*(code - K0LM); with K0LM 100 and K1LM 0.5, a code of 300 gives 100.
        /// </summary>
        double GetLM(ushort lm)
        {
            return Consts["K1LM"] * (lm - Consts["K0LM"]);
        }

        /// <summary>
        /// These are channel indexes for ground-flow amplitude and moisture; AGAT_K9_OLD swaps them
        /// to 8 and 6.
        /// </summary>
        protected virtual int RasNum { get { return 6; } }
        protected virtual int VLNum { get { return 8; } }

        public override Dictionary<string, double> GetData(MIRPacket p)
        {
            Dictionary<string, double> dic = new Dictionary<string, double>();

            double StaticP = p.Data[0];
            double T = p.Data[1];
            double Tm = p.Data[5];
            double Rist = p.Data[9];
            double Ampl = p.Data[RasNum];
            double GK = p.Data[7];
            ushort LM0 = p.Data[2];
            ushort LM1 = p.Data[10];
            double Vl = p.Data[VLNum];

            double b0 = Consts["K0TM"];
            double ktm = Consts["K1TM"] * (Tm - b0);
            dic.Add("Т_МАН", ktm);

            double by = Consts["K0P"];
            double kks = Consts["K1P"];
            double ka1 = Consts["K2P"];
            double ka2 = Consts["K3P"];
            double ka3 = Consts["K4P"];
            double kss = Consts["K5P"];
            double asik1 = kks * (StaticP - by);
            // The scaled pressure a = K1P*(raw-K0P) is combined as K2P*a + K3P*a*T + K4P*T + K5P,
            // so both gain and offset follow the manometer temperature T.
            double PcValueT = (ka1 * asik1 + ka2 * asik1 * ktm + ka3 * ktm + kss);
            dic.Add("ДАВЛ", PcValueT);

            double b1 = Consts["K0T"];
            double m = Consts["K1T"];
            double kn = Consts["K2T"];
            double q = Consts["K3T"];
            double TValue = (kn * m * (T - b1) + q);
            dic.Add("ТЕМП", TValue);

            double lm = GetLM(LM0);
            double lmc = GetLM(LM1);
            dic.Add("ЛМ_МАКС", lmc);
            dic.Add("ЛМ_МИН", lm);

            double RAS0 = p.Data[3];
            // Mass flow passes two stages: offset and gain from K0RASSM/K1RASSM, then the
            // ARASSM/BRASSM line in CalcLinear.
            double Rassm = Consts["K1RASSM"] * (RAS0 - Consts["K0RASSM"]);
            Rassm = CalcLinear(Rassm, "RASSM");
            dic.Add("РАСХ_М", Rassm);

            double RAS1 = Consts["K0RASGR"];
            double RAS2 = Consts["K1RASGR"];
            // The gain is 65536 divided by K1RASGR; for example, K1RASGR 256 gives 256 per count
            // above K0RASGR.
            double Rasg = (65536.0 / RAS2) * (Ampl - RAS1);
            dic.Add("РАСХ_Г", Rasg);

            double b2 = Consts["K0GK"];
            double GKValue = Consts["K1GK"] * (GK - b2);
            dic.Add("ГК", GKValue);

            double VlValue = Consts["K1VM"] * (Vl - Consts["K0VM"]);
            dic.Add("ВЛАЖ", VlValue);

            double b4 = Consts["K0RIST"];
            double RistValue = Consts["K1RIST"] * (Rist - b4);
            dic.Add("РИСТ", RistValue);

            return PrepareData(dic);
        }


    }
}
