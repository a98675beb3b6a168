/*
 * Turns raw instrument readings into two computed channel values. When registration starts, it
 * finds a named channel to get a base offset into the raw data. It also loads factors and
 * corrections from constants on the Planshet's line curves. On each batch of new data, it reads
 * values at fixed offsets from that base and picks one formula per output by comparing readings
 * against a fixed threshold. It then writes the scaled results to two named channels;
 * StartRegistring must run first, because it sets the offset and coefficients that
 * ChannelsCalculated reads.
 */
using Brideno;
using Brideno.Registration;
using HZlmAJu0eW9aK2eoGZ5;
using System;
using System.Linq;

namespace Brideno.Plugins
{
    public class Caltevex2BK_75_400 : BasePlugin
    {

		/// <summary>
		/// These defaults remain when no matching constant is found: both factors are -1, so an
		/// unconfigured output comes out negated, and every correction is 10.
		/// </summary>
		double factor1 = -1;
		double factor2 = -1;
		double correction1 = 10;
		double correction2 = 10;
		double correction3 = 10;
		double correction4 = 10;
        /// <summary>
        /// Zero-based offset into the raw array; it stays 0 when the channel is missing or its
        /// source does not parse.
        /// </summary>
        int channelIndex;

        public override void StartRegistring()
        {
			string channelName = HgT4hZun7n6SeBUDgAu.jauOneo4u95(100512);
            var chanel = base.PriborConfig.Chanels.FirstOrDefault<ChanelInfo>(delegate (ChanelInfo c)
            {
                return c.ChanelName == channelName;
            });

            int channelNumber = 0;
			// Drops the first two characters of the source and parses the rest, so a remainder of
			// "3" gives channelNumber 3 and channelIndex 2.
			if (chanel != null && int.TryParse(chanel.ChanelSource.Substring(2), out channelNumber))
            {
                channelIndex = channelNumber - 1;
            }

			// Each call overwrites its field only when the constant exists, so the later curve
			// names override the earlier ones for any constant both define. factor1, correction1
			// and correction2 come from one group of curves; factor2, correction3 and correction4
			// come from the other.
			FindKof(HgT4hZun7n6SeBUDgAu.jauOneo4u95(100530), HgT4hZun7n6SeBUDgAu.jauOneo4u95(100540), ref factor1);
			FindKof(HgT4hZun7n6SeBUDgAu.jauOneo4u95(100530), HgT4hZun7n6SeBUDgAu.jauOneo4u95(100548), ref correction2);
			FindKof(HgT4hZun7n6SeBUDgAu.jauOneo4u95(100530), HgT4hZun7n6SeBUDgAu.jauOneo4u95(100560), ref correction1);
			FindKof(HgT4hZun7n6SeBUDgAu.jauOneo4u95(100572), HgT4hZun7n6SeBUDgAu.jauOneo4u95(100582), ref factor2);
			FindKof(HgT4hZun7n6SeBUDgAu.jauOneo4u95(100572), HgT4hZun7n6SeBUDgAu.jauOneo4u95(100590), ref correction3);
			FindKof(HgT4hZun7n6SeBUDgAu.jauOneo4u95(100572), HgT4hZun7n6SeBUDgAu.jauOneo4u95(100602), ref correction4);
			FindKof(HgT4hZun7n6SeBUDgAu.jauOneo4u95(100614), HgT4hZun7n6SeBUDgAu.jauOneo4u95(100540), ref factor1);
			FindKof(HgT4hZun7n6SeBUDgAu.jauOneo4u95(100614), HgT4hZun7n6SeBUDgAu.jauOneo4u95(100548), ref correction2);
			FindKof(HgT4hZun7n6SeBUDgAu.jauOneo4u95(100614), HgT4hZun7n6SeBUDgAu.jauOneo4u95(100560), ref correction1);
			FindKof(HgT4hZun7n6SeBUDgAu.jauOneo4u95(100636), HgT4hZun7n6SeBUDgAu.jauOneo4u95(100582), ref factor2);
			FindKof(HgT4hZun7n6SeBUDgAu.jauOneo4u95(100636), HgT4hZun7n6SeBUDgAu.jauOneo4u95(100590), ref correction3);
			FindKof(HgT4hZun7n6SeBUDgAu.jauOneo4u95(100636), HgT4hZun7n6SeBUDgAu.jauOneo4u95(100602), ref correction4);
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!raw.HasNewData)
            {
                return;
            }

            double результат = 0;
            int index = channelIndex;
            
			// Treats the raw buffer as 16-bit characters, so each reading is an unsigned value
			// from 0 to 65535. Offsets 4 and 8 past the base are not read, and index + 9 must stay
			// inside the array.
			char[] array = (char[])(object)raw.DataB;
			double нагрузка1 = array[index];
			double нагрузка2 = array[1 + index];
			double нагрузка3 = array[2 + index];
			double нагрузка4 = array[3 + index];
			double доп1 = array[5 + index];
			double доп2 = array[6 + index];
			// Scaled down by 25000, so a raw 12500 gives 0.5, which then weights the corrections
			// added to other readings.
			double int1 = (double)array[index + 7] / 25000;
			double напряжение = array[9 + index];
			// Threshold that decides which reading of each pair drives the chosen formula.
			double сумма = 26240;

			// All candidates are computed before selection; a zero divisor yields Infinity or NaN
			// in double arithmetic rather than an exception.
			double отношение = напряжение / нагрузка1;
			double расчетнаяНагрузка = 10 * напряжение / (нагрузка2 + correction1 * int1);
			double отношениеДоп = (доп2 + correction2 * int1) / (нагрузка2 + correction2 * int1);
			double shv = 0.1 * (доп2 + correction2 * int1) / нагрузка1;

            bool useLoad1 = false;
            bool useLoad2 = false;
            bool useVoltage = false;
            bool useDop2 = false;
            bool useLoad3 = false;
            bool useLoad4 = false;

            // The first pair picks useLoad1 or useLoad2 and the second pair picks useVoltage or useDop2. Exactly
            // one of each is set, so exactly one of the four formulas below applies.
            if (нагрузка1 > сумма)
            {
                // Example: нагрузка1 = 30000 with нагрузка2 = 20000 fails this test because
                // нагрузка2 is not above 26240, so useLoad2 is set.
                if (нагрузка2 > сумма && нагрузка1 < нагрузка2)
                {
                    useLoad1 = true;
                }
                else
                {
                    useLoad2 = true;
                }
            }
            else if (нагрузка2 > сумма || нагрузка1 > нагрузка2)
            {
                useLoad1 = true;
            }
            else
            {
                useLoad2 = true;
            }

            // Same shape as the first pair, but the inner test asks whether доп2 exceeds
            // напряжение, not whether the first value is the smaller one.
            if (доп2 > сумма)
            {
                if (напряжение > сумма && доп2 > напряжение)
                {
                    useDop2 = true;
                }
                else
                {
                    useVoltage = true;
                }
            }
            else if (напряжение > сумма || доп2 > напряжение)
            {
                useDop2 = true;
            }
            else
            {
                useVoltage = true;
            }

            if (useLoad1 & useVoltage)
            {
                результат = отношение;
            }
            else if (useLoad2 & useVoltage)
            {
                результат = расчетнаяНагрузка;
            }
            else if (useLoad2 & useDop2)
            {
                результат = отношениеДоп;
            }
            else if (useLoad1 & useDop2)
            {
                результат = shv;
            }

            // The selected value is scaled by factor1 and stored in the first output channel by
            // name.
            Brideno.Utils.Set(data.Chanels, HgT4hZun7n6SeBUDgAu.jauOneo4u95(100658), результат * factor1);

            double результат2 = 0;

            // The third and fourth readings follow the same selection rule as the first pair.
            // Exactly one of useLoad3 and useLoad4 is set.
            if (нагрузка3 > сумма)
            {
                if (нагрузка4 > сумма && нагрузка3 < нагрузка4)
                {
                    useLoad3 = true;
                }
                else
                {
                    useLoad4 = true;
                }
            }
            else if (нагрузка4 > сумма || нагрузка3 > нагрузка4)
            {
                useLoad3 = true;
            }
            else
            {
                useLoad4 = true;
            }

            // Both candidates share доп1 plus correction3 times int1 as the numerator; only the
            // one selected above is kept.
            double отношение2 = (доп1 + correction3 * int1) / нагрузка3;
            double расчетнаяНагрузка2 = 10 * (доп1 + correction3 * int1) / (нагрузка4 + correction4 * int1);

            if (useLoad3)
            {
                результат2 = отношение2;
            }
            else if (useLoad4)
            {
                результат2 = расчетнаяНагрузка2;
            }

            // The second output uses factor2, so it comes out negated when that constant was not
            // found.
            Brideno.Utils.Set(data.Chanels, HgT4hZun7n6SeBUDgAu.jauOneo4u95(100678), результат2 * factor2);
        }

        /// <summary>
        /// Copies the constant's value into the field when it is found and reports whether it did;
        /// a missing curve or constant leaves value unchanged.
        /// </summary>
        private bool FindKof(string curveName, string constName, ref double value)
        {
            Constant kof = FindKof(curveName, constName);

            if (kof != null)
            {
                value = kof.Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches the curve, then the constant, by lowercased name and takes the first match of
        /// each; returns null if either is absent.
        /// </summary>
        private Constant FindKof(string curveName, string constName)
        {
            LineCurve lineCurve = base.Planshet.LineCurves.FirstOrDefault(bh => bh.Name.ToLower() == curveName.ToLower());

            if (lineCurve == null)
            {
                return null;
            }

            return lineCurve.Constants.Collection.FirstOrDefault(ue => ue.Name.ToLower() == constName.ToLower());
        }
    }
}
