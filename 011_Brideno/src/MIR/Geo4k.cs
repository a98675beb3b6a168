/*
 * Decodes packets of one tool. The K and M mode numbers in the packet choose which calibration
 * constants apply to the exponential channels. Calibration entries named tm*, APR* and kpk* in
 * Consts add or rescale channels, so the output depends on the table's contents. Linear channels
 * use prefix-min and prefix-max constants. The dictionary then goes through the base PrepareData.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.MIR
{
    public class Geo4k : DeviceInMir
    {
        public Geo4k(int serial) : base(serial)
        {
        }
        public override string PriborName
        {
            get { return "Геофон"; }

        }
        /// <summary>
        /// Combines four bytes into a voltage and offsets it from zero, scaled by 500.05. Values
        /// below 20 return 0, values above 1000 return 999.9, and anything else returns
        /// exp(value*0.0023); a value of 500 gives about 3.158.
        /// </summary>
        private double CalcExpChannel(MIRPacket packet, int offset, double scale, double zero)
        {
            double voltage;
            double value;
            // The scale factor applies to the whole sum of the byte terms.
            voltage = ((packet.Data[offset + 2] + (packet.Data[offset + 3] << 8)) * 256 + packet.Data[offset + 1] + (packet.Data[offset] * 4096)) * 0.0001 * ((0.4996 - 0.00009155) / (128 - 0.00009155));
            value = scale - (voltage - zero) * 500.05;
            if (value < 20)
                return value = 0;
            if (value > 1000)
                return value = 999.9;
            return Math.Exp(value * 0.0023);
        }
        /// <summary>
        /// Reads a big-endian word. A zero word returns 0; otherwise the word maps linearly so that
        /// 32750 gives the max constant.
        /// </summary>
        private double CalcLinearChannel(MIRPacket packet, int offset, string prefix)
        {
            if ((packet.Data[offset] << 8) + packet.Data[offset + 1] < 1)
                return 0;
            return Consts[prefix + "min"] + ((Consts[prefix + "max"] - Consts[prefix + "min"]) / 32750) * ((packet.Data[offset] << 8) + packet.Data[offset + 1]);
        }
        public override string ConstPrefix
        {
            get { return "G2_"; }
        }



        public override Dictionary<string, double> GetData(MIRPacket p)
        {
            var answr = new Dictionary<string, double>();

            depth = (p.Data[1] + (p.Data[0] << 8) + (p.Data[2] >> 4) / 16.0) / 10.0;

            // C# masks an int shift count to five bits, so >> 32 leaves the byte as it is. FK is
            // Data[111]*4 plus the low two bits of Data[112], and with Data[111] = 1 and Data[112]
            // = 2 the keys become K6_f, K6_S and so on.
            answr["FK"] = (p.Data[111] >> 32 << 2) + (p.Data[112] & 0x03);
            answr["DGK"] = Consts["K" + answr["FK"] + "_f"] + CalcExpChannel(p, 7 + 2 * 14, Consts["K" + answr["FK"] + "_S"], Consts["K" + answr["FK"] + "_f"]);
            
            answr["KF"] = Consts["K" + answr["FK"] + "_c"] + CalcExpChannel(p, 7 + 2 * 16, Consts["K" + answr["FK"] + "_F"], Consts["K" + answr["FK"] + "_c"]);
            answr["TermP"] = CalcLinearChannel(p, 7 + 2 * 21, "Term");

            // FMK takes the top two bits of byte 111, so only M0 to M3 keys are used.
            answr["FMK"] = (p.Data[111] >> 6) & 0x03;
            answr["DGM"] = Consts["M" + answr["FMK"] + "_f"] + CalcExpChannel(p, 7 + 2 * 18, Consts["M" + answr["FMK"] + "_S"], Consts["M" + answr["FMK"] + "_f"]);
            answr["MF"] = Consts["M" + answr["FMK"] + "_c"] + CalcExpChannel(p, 7 + 2 * 15, Consts["M" + answr["FMK"] + "_F"], Consts["M" + answr["FMK"] + "_c"]);
            answr["GSPK"] = CalcLinearChannel(p, 7 + 2 * 19, "GSP");
            answr["TermP1"] = CalcLinearChannel(p, 7 + 2 * 20, "Term");
            if (Consts["APAZ"] < 0.10)
            {
                answr["KF"] = answr["KF"] - Consts["APAZ"];
                answr["MF"] = answr["MF"] - Consts["APAZ"];
            }

            Func<double, double> tranFunc = (x) =>
            {
                if (x < 50 || x > 500) return 999.9;
                return x;
            };
            Func<double, double> tm2Func = (x) =>
            {
                if (x < 1 || x > 1000) return 0;
                return x;
            };
            // For a constant named tmX_NAME, the value stored under NAME is limited by tranFunc
            // and scaled. The same constant name with t replaced by n, and then by b, supplies the
            // two offsets, and the second offset is added after multiplying by 10.
            foreach (var item in Consts.Keys.Where(m => m.StartsWith("tm")))
            {

                var key = item.Split('_')[1];
                answr[key] = Consts[item] * tranFunc(answr[key]) + Consts["n" + item.Substring(1)];
                answr[key] = Consts["b" + item.Substring(1)] + answr[key] * 10;
            }


            Func<int, string> NameFunc = (x) =>
            {
                if (x == 1) return "nk";
                if (x == 2) return "ngk1";
                if (x == 3) return "ngk2";
                return "ksp";
            };

            // Each APR suffix adds a channel whose word index is the constant's value. The first
            // kpk+suffix constant picks the calibration prefix, and Add throws if the suffix is
            // already a key.
            foreach (var item in Consts.Keys.Where(m => m.StartsWith("APR")))
            {
                answr.Add(item.Substring(3), CalcLinearChannel(p, 7 + 2 * (int)Consts[item], NameFunc((int)Consts.First(m => m.Key.StartsWith("kpk" + item.Substring(3))).Value)));
                answr["temp" + item.Substring(3)] = tm2Func(CalcLinearChannel(p, 7 + 2 * (int)Consts["tmpr" + item.Substring(3)], item.Substring(3) + "0"));

            }

            answr["Lmk"] = (p.Data[7 + 43 * 2] + (p.Data[7 + 42 * 2] << 8)) * 180.0 / 32768;

            answr["Temp"] = 0.209 * (p.Data[9 + 48 * 2 - 1] + p.Data[9 + 48 * 2 - 2] * 256) - 30;
            answr["Temp0"] = (p.Data[9 + 51 * 2 - 1] + p.Data[9 + 51 * 2 - 2] * 256) / 327.7 - 30;

            answr["DGAM"] = (0.10335 * (p.Data[7 + 44 * 2] + (p.Data[7 + 47 * 2] << 8)));
            answr["SP50"] = (0.04593 * (p.Data[7 + 46 * 2] + (p.Data[7 + 45 * 2] << 8)));
            
            // KF ends as the raw byte three places before the packet end.
            answr["KF"] = (p.Data[p.Lenght - 3]);

            return PrepareData(answr);
        }
    }
}
