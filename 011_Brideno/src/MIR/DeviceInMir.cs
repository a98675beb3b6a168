/*
 * Base class for tool decoders. Each subclass's GetData turns a packet into a name-to-value
 * dictionary, sets depth, and hands the dictionary to PrepareData. PrepareData uses the Consts
 * table to rescale KF by a polling mode, convert NAZ*, GK* and other raw codes through linear or
 * per-point calibrations, derive averages and ratios, and append DEPTH. PotOpros and DataPoint
 * keep the polling mode between packets, so results depend on packet order. The LAS methods run in
 * sequence: PrepareLas, then AddPacketToLas per packet, then WriteLas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brideno.MIR
{
    public abstract class DeviceInMir
    {
        /// <summary>
        /// Set by each GetData before it calls PrepareData, which copies it into DEPTH.
        /// </summary>
        public double depth;
        public string Serial;
        /// <summary>
        /// Calibration values read by name; an absent key throws KeyNotFoundException in every
        /// lookup here.
        /// </summary>
        protected Dictionary<string, double> Consts;
        /// <summary>
        /// Polling mode carried from one packet to the next: 1 means KF is scaled as KF*4-2, 0
        /// means KF is doubled.
        /// </summary>
        private int PotOpros;
        private double DataPoint;
        #region LAS
        private LASReader LasFile;
        #endregion
        public abstract string PriborName { get; }
        public abstract Dictionary<string, double> GetData(MIRPacket p);
        public virtual string ConstPrefix { get { return null; } }
        public DeviceInMir(int serial)
        {
            // A zero serial leaves Serial null instead of producing "S0".
            if (serial == 0) return;
            Serial = $"S{serial}";
        }
        public string ConstPath
        {
            get;
        }
        public Dictionary<string, double> GetConsts()
        {
            return Consts;
        }
        /// <summary>
        /// Per-point calibration. pp_{mnem}N picks the point number, truncated to int, and that
        /// point's offset and slope are applied. For GK with pp_GKN = 2, the result is k0_GK_2 +
        /// b1_GK_2 * val.
        /// </summary>
        protected double CalcB0K1(double val, string mnem)
        {
            int dot = (int)Consts[$"pp_{mnem}N"];
            double K0 = Consts[$"k0_{mnem}_{dot}"];
            double B1 = Consts[$"b1_{mnem}_{dot}"];
            return (K0 + B1 * val);
        }
        /// <summary>
        /// The factor is 1/8192, so a raw 0 gives min, 8192 gives max and 4096 gives the midpoint.
        /// </summary>
        protected double CalcLinear(double val, string mnem)
        {
            double min = Consts[$"min{mnem}"];
            double max = Consts[$"max{mnem}"];
            return min + (max - min) * val * 0.0001220703125;
        }
        public Dictionary<string, double> PrepareData(Dictionary<string, double> dic)
        {
            double DataPoint1 = Consts["NAZPointsKF"];
            bool kfScaled = false;
            // Reconfigures when NAZPointsKF lies outside its open range or the previous packet was
            // in mode 1. The values written below sit exactly on the range bounds, so the strict
            // comparisons do not trigger again; only mode 1 re-enters.
            if (DataPoint1 < 0.0000001 || DataPoint1 > 0.999995 || PotOpros == 1)
            {
                // Uses the first key containing TRNF_PotOprosKF; First throws if there is none.
                // The integer part selects the mode: 2 enters mode 1, 1 leaves mode 1 only while
                // in it, and anything else resets to DataPoint 1.
                var val = Consts.First(m => m.Key.Contains("TRNF_PotOprosKF")).Value;
                if (Math.Truncate(val) == 1 && PotOpros == 1)
                {
                    DataPoint = val;
                    PotOpros = 0;
                }
                else if (Math.Truncate(val) == 2)
                {
                    DataPoint = val;
                    PotOpros = 1;
                }
                else
                {
                    PotOpros = 0;
                    DataPoint = 1;
                }
                Consts["NAZPointsKF"] = (DataPoint == 1 ? 0.0000001 : 0.999995);
                if (PotOpros == 0)
                {
                    // In mode 0, with DataPoint 1, KF is doubled and s_p1_KF becomes 1 and k_p1_KF
                    // becomes 2.
                    dic["KF"] *= 2;
                    Consts[$"{(DataPoint == 1 ? "s" : "k")}_p1_KF"] = 1;
                    Consts[$"{(DataPoint == 2 ? "s" : "k")}_p1_KF"] = 2;
                }
                else
                {
                    // This packet already gets KF*4-2 here, so the check after this block skips it
                    // for this packet.
                    dic["KF"] = dic["KF"] * 4 - 2;
                    kfScaled = true;
                    Consts[$"{(DataPoint == 1 ? "k" : "s")}_p1_KF"] = 1;
                    Consts[$"{(DataPoint == 1 ? "s" : "k")}_p1_KF"] = 2;
                }
            }
            // When either NAZCUB constant is non-zero, these constants replace the packet's NAZU1
            // and NAZU2. They are then calibrated like packet values in the block below.
            if ((Consts["NAZCUB1"] != 0) || (Consts["NAZCUB2"] != 0))
            {
                dic["NAZU1"] = Consts["NAZCUB1"];
                dic["NAZU2"] = Consts["NAZCUB2"];
            }
            if (PotOpros == 1 && !kfScaled)
            {
                dic["KF"] = dic["KF"] * 4 - 2;
            }
            if (dic.ContainsKey("KW"))
                dic["KW"] = Math.Truncate(dic["KW"]);
            // NAZU is the mean of the two calibrated channels. It is scaled by INA1/INA2 only
            // afterwards, so NAZU1 and NAZU2 stay unscaled. NAZIN and NAZIN12 read NAZU, so they
            // need it present.
            if (dic.ContainsKey("NAZU1"))
            {
                dic["NAZU1"] = CalcLinear(dic["NAZU1"], "NAZU1");
                dic["NAZU2"] = CalcLinear(dic["NAZU2"], "NAZU2");
                if (!dic.ContainsKey("NAZU"))
                {
                    dic.Add("NAZU", (dic["NAZU1"] + dic["NAZU2"]) / 2);
                }
                else
                {
                    dic["NAZU"] = (dic["NAZU1"] + dic["NAZU2"]) / 2;
                }
            }
            if (dic.ContainsKey("NAZDR1"))
            {
                dic["NAZDR1"] = CalcLinear(dic["NAZDR1"], "NAZDR1");
                dic["NAZDR2"] = CalcLinear(dic["NAZDR2"], "NAZDR2");
                if (!dic.ContainsKey("NAZDR"))
                {
                    dic.Add("NAZDR", (dic["NAZDR1"] + dic["NAZDR2"]) / 2);
                }
                else
                {
                    dic["NAZDR"] = (dic["NAZDR1"] + dic["NAZDR2"]) / 2;
                }
            }
            if (dic.ContainsKey("NAZU"))
            {
                dic["NAZU"] = dic["NAZU"] * Consts["INA1"] / Consts["INA2"];
            }
            if (dic.ContainsKey("NAZIN"))
            {
                dic["NAZIN"] = CalcLinear(dic["NAZIN"], "NAZIN");
                var U = dic["NAZU"];
                var I = dic["NAZIN"];
                if (!dic.ContainsKey("NAZRU"))
                    dic.Add("NAZRU", U / I);
                else
                    dic["NAZRU"] = U / I;
            }
            if (dic.ContainsKey("NAZIN12"))
            {
                dic["NAZIN12"] = CalcLinear(dic["NAZIN12"], "NAZIN12");
                var U = dic["NAZU"];
                // The current is NAZIN12/(r1+r2). The ratio is then multiplied by (r1+r2)/r2,
                // which gives NAZU*(r1+r2)²/(NAZIN12*r2).
                var I = dic["NAZIN12"] / (Consts["r1"] + Consts["r2"]);
                if (!dic.ContainsKey("NAZRU12"))
                    dic.Add("NAZRU12", (U / I) * ((Consts["r1"] + Consts["r2"]) / Consts["r2"]));
                else
                    dic["NAZRU12"] = (U / I) * ((Consts["r1"] + Consts["r2"]) / Consts["r2"]);
            }
            if (dic.ContainsKey("RMC"))
            {
                dic["RMC"] = CalcLinear(dic["RMC"], "RMC");
            }
            if (dic.ContainsKey("GK"))
            {
                dic["GK"] = CalcB0K1(dic["GK"], "GK");
            }
            if (dic.ContainsKey("GK1"))
            {
                dic["GK1"] = CalcB0K1(dic["GK1"], "GK1");
            }
            if (dic.ContainsKey("GK2"))
            {
                dic["GK2"] = CalcB0K1(dic["GK2"], "GK2");
            }
            if (dic.ContainsKey("GK3"))
            {
                dic["GK3"] = CalcB0K1(dic["GK3"], "GK3");
            }
            if (dic.ContainsKey("GK4"))
            {
                dic["GK4"] = CalcB0K1(dic["GK4"], "GK4");
            }
            if (dic.ContainsKey("NKP"))
            {
                dic["NKP"] = CalcLinear(dic["NKP"], "NKP");
            }
            if (dic.ContainsKey("GGKP"))
            {
                dic["GGKP"] = CalcLinear(dic["GGKP"], "GGKP");
            }
            if (dic.ContainsKey("GSRG"))
            {
                dic["GSRG"] = CalcLinear(dic["GSRG"], "GSRG");
            }
            if (dic.ContainsKey("GSGK"))
            {
                dic["GSGK"] = CalcLinear(dic["GSGK"], "GSGK");
            }
            if (dic.ContainsKey("MOFF"))
            {
                dic["MOFF"] = CalcLinear(dic["MOFF"], "MOFF");
            }
            if (dic.ContainsKey("AMP"))
            {
                dic["AMP"] = CalcLinear(dic["AMP"], "AMP");
            }
            if (dic.ContainsKey("GRAD1"))
            {
                dic["GRAD1"] = CalcLinear(dic["GRAD1"], "GRAD1");
            }
            if (dic.ContainsKey("GRAD2"))
            {
                dic["GRAD2"] = CalcLinear(dic["GRAD2"], "GRAD2");
            }
            if (dic.ContainsKey("RASU1"))
            {
                dic["RASU1"] = CalcLinear(dic["RASU1"], "RASU1");
            }
            if (dic.ContainsKey("RASU2"))
            {
                dic["RASU2"] = CalcLinear(dic["RASU2"], "RASU2");
            }
            if (dic.ContainsKey("VLU1"))
            {
                dic["VLU1"] = CalcLinear(dic["VLU1"], "VLU1");
            }
            if (dic.ContainsKey("VLU2"))
            {
                dic["VLU2"] = CalcLinear(dic["VLU2"], "VLU2");
            }
            // An existing DEPTH from the subclass is kept; otherwise the depth field is used.
            if (!dic.ContainsKey("DEPTH"))
                dic.Add("DEPTH", depth);
            return dic;
        }
        #region LAS support
        /// <summary>
        /// Must run before AddPacketToLas and WriteLas, which use LasFile. The curve list is DEPTH
        /// followed by each mnemonic of the first packet in order, all in a version 2.0 LAS.
        /// </summary>
        public void PrepareLas(MIRPacket firstPacket)
        {
            var curves = new LasCurveInfoCollection();
            LasCurveInfo Mkey = LasCurveInfo.Create("DEPTH", "M",
                "ЭЛЕКТРОМЕТРИЯ", "МЗ, Аппаратура");
            curves.Add(Mkey);
            foreach (string mnem in firstPacket.Mnems)
            {
                LasCurveInfo item = LasCurveInfo.Create(
                   mnemonic: mnem,
                   unit: "V",
                   description: "ЭЛЕКТРОМЕТРИЯ",
                   three: "МЗ, Аппаратура");
                curves.Add(item);
            }
            LASVersion Version = new LASVersion(2.0f);
            LasFile = new LASReader(Version, curves, Mkey);
            LASWellParameterSection well = LasFile.Well;

            // меняем представление о верхней подачи на 
            // нижнюю подачу
            well.StepValue = -well.StepValue;
        }
        /// <summary>
        /// Each row is DEPTH followed by the values for the packet's Mnems. Indexing throws if
        /// GetData produced no value for a mnemonic. Add throws if Mnems repeats a name or contains
        /// DEPTH.
        /// </summary>
        public void AddPacketToLas(MIRPacket p)
        {
            var dic = GetData(p);
            #region упаковка пакета в LAS файл
            
            var output = new Dictionary<string, double>();
            output["DEPTH"] = dic["DEPTH"];
            foreach (string mem in p.Mnems)
            {
                output.Add(mem, dic[mem]);
            }
            LasFile.AddDataRow(dic["DEPTH"], output.Values.ToArray());

            #endregion
        }
        public void WriteLas(string fileName)
        {
            LasFile.Write(fileName);
        }
        #endregion
    }
}
