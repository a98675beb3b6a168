/*
 * On each channel calculation, reads eight k_rN channels divided by 100 and derives four
 * diameters, each from a group of three readings. It stores them as calc_d1..calc_d4, with their
 * average in calc_dc. A missing channel gives NaN, which carries into its diameters and into the
 * average.
 */
using Brideno.Plugins;
using Brideno.Registration;
using System;

namespace Brideno.Plugins
{
    public class PFT_43_20 : BasePlugin
    {
        /// <summary>
        /// For example, k_r1 = 1234 gives 12.34.
        /// </summary>
        private float GetR(int num, RegistredData data)
        {
            string tof = $"k_r{num}";
            if (data.Chanels.ContainsKey(tof))
            {
                return (float)(data.Chanels[tof] / 100d);
            }
            return float.NaN;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            float r_1 = GetR(1, data);
            float r_6 = GetR(6, data);
            float r_12 = GetR(12, data);
            float r_17 = GetR(17, data);
            float r_22 = GetR(22, data);
            float r_27 = GetR(27, data);
            float r_33 = GetR(33, data);
            float r_38 = GetR(38, data);

            // Each group scales one reading by (1 - 0.0029) and shifts its two paired readings by
            // ±0.0748 of it before solving.
            r_1 = (1 - 0.0029f) * r_1;
            r_12 += 0.0748f * r_1;
            r_33 -= 0.0748f * r_1;

            float r_s, h_c, c_c, b;

            // h is half the difference of the pair. b = (a² - 2ah - r²) / 2r, and the diameter is
            // 2·sqrt((r + b)² + h²). A zero r gives Infinity or NaN rather than an exception.
            h_c = (r_12 - r_33) / 2;

            b = (float)((r_12 * r_12 - 2 * r_12 * h_c - r_1 * r_1) / 2 / r_1);

            r_s = 2 * sqrt((r_1 + b) * (r_1 + b) + h_c * h_c);


            r_6 = (1 - 0.0029f) * r_6;
            r_17 += 0.0748f * r_6;
            r_38 -= 0.0748f * r_6;
            c_c = (r_17 - r_38) / 2;
            b = (float) ((r_17 * r_17 - 2 * r_17 * c_c - r_6 * r_6) / 2 / r_6);

            float r_s1 = 2 * sqrt((r_6 + b) * (r_6 + b) + c_c * c_c);


            // Removes the shifts from the first two groups before the last two reuse r_12, r_33,
            // r_17 and r_38 with their own shifts, so the corrections do not pile up.
            r_12 -= 0.0748f * r_1;
            r_33 += 0.0748f * r_1;
            r_17 -= 0.0748f * r_6;
            r_38 += 0.0748f * r_6;

            r_22 = (1 - 0.0029f) * r_22;
            r_33 += 0.0748f * r_22;
            r_12 -= 0.0748f * r_22;

            float h, fip, p1, fi;

            h = (r_33 - r_12) / 2;

            fip = (float)((r_33 * r_33 - 2 * r_33 * h - r_22 * r_22) / 2 / r_22);
            float r_s2 = (float)(2 * sqrt((r_22 + fip) * (r_22 + fip) + h * h));


            r_27 = (1 - 0.0029f) * r_27;
            r_38 += 0.0748f * r_27;
            r_17 -= 0.0748f * r_27;

            fi = (r_38 - r_17) / 2;

            p1 = (float) ((r_38 * r_38 - 2 * r_38 * fi - r_27 * r_27) / 2 / r_27 );
            float r_s3 = (float)(2 * sqrt((r_27 + p1) * (r_27 + p1) + fi * fi));

            // Any NaN diameter makes the average NaN.
            float avg = (r_s + r_s1 + r_s2 + r_s3) / 4;

            data.Chanels["calc_d1"] = r_s;
            data.Chanels["calc_d2"] = r_s1;
            data.Chanels["calc_d3"] = r_s2;
            data.Chanels["calc_d4"] = r_s3;
            data.Chanels["calc_dc"] = avg;
        }

        private float sqrt(float x) => (float) Math.Sqrt(x);


    }
}
