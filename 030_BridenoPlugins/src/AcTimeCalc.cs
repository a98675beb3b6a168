/*
 * Computes an arrival time for each acoustic trace by finding the first sample above the threshold
 * Porog, then walking back to the nearest earlier negative sample and converting that index to
 * time. The threshold starts at 1000 and can be replaced by the "Porog" argument before base
 * registration runs. On each calculated record, results go to channels numbered "acoustic_1",
 * "acoustic_2" and so on.
 */
using Brideno;
using Brideno.Registration;
using System.Linq;

namespace Brideno.Plugins
{
    public class AcTimeCalc : BasePlugin
    {
        int Porog = 1000;
        public override void StartRegistring()
        {
            if (ArgParams.ContainsKey("Porog"))
            {
                // A value that fails to parse sets Porog to 0, because TryParse writes 0 to its
                // out argument.
                int.TryParse(ArgParams["Porog"], out Porog);
            }
            base.StartRegistring();
        }
        double GetAcousticTime(Acoustic acoustic, ushort[] array, int minHeigth)
        {
            // The unchecked cast wraps values above 32767 to negatives (65535 becomes -1), which
            // matters to the negative-sample search.
            return GetAcousticTime(acoustic, array.Select(v => (short)v).ToArray(), minHeigth);
        }
        double GetAcousticTime(Acoustic acoustic, short[] array, int minHeigth)
        {
            int maxIndex = -1;
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] > minHeigth)
                {
                    maxIndex = i;
                    break;
                }
            }
            int result = -1;
            if (maxIndex == -1)
            {
                return double.NaN;
            }
            // Stops before index 0, so sample 0 is never chosen; for [5, -3, 2, 1200] with
            // threshold 1000 the start is 3, the walk finds -3 at index 1, and the time is Delta
            // plus WaveStartMks.
            for (int i = maxIndex; i > 0; i--)
            {
                if (array[i] < 0)
                {
                    result = i;
                    break;
                }
            }
            if (result == -1)
            {
                return double.NaN;
            }
            return (double)acoustic.Delta * result + acoustic.WaveStartMks;
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
            int count = 1;
            foreach (var acoustic in Planshet.Acoustics)
            {
                if (!data.AcData.ContainsKey(acoustic.Name))
                {
                    continue;
                }

                var result = GetAcousticTime(acoustic, data.AcData[acoustic.Name], Porog);
                // count grows only for acoustics present in AcData, so numbering skips absent
                // ones.
                Utils.Set(data.Chanels, "acoustic_" + count++, result);

            }

        }

    }
}
