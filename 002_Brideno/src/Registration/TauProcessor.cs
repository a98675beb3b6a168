/*
 * Converts each Tau-type channel's reading into a rate over a sliding window of recent readings
 * and writes it back into the registered data. Per-channel buffers outlive each Process call until
 * Clear empties them, so every call extends the previous window.
 */
using System.Collections.Generic;
namespace Brideno.Registration;
public class TauProcessor
{
    /// <summary>
    /// Keyed by channel name as configured, while data values are looked up by the lower-cased
    /// name.
    /// </summary>
    private Dictionary<string,TickBuffer> tickDifferences;
    public TauProcessor ()
    {
        tickDifferences = new Dictionary<string,TickBuffer>();
    }
    public void Clear()
    {
        tickDifferences.Clear();
    }
    public void Process(RegistredData data, PriborConfig cfg)
    {
        foreach (var chInfo in cfg.Chanels)
        {
            string chName = chInfo.ChanelName;
            double tauCicle = cfg.GetChannelTauCicle(chName);
            if (!tickDifferences.ContainsKey(chName))
            {
                tickDifferences.Add (chName, new TickBuffer());
            }
            List<double> numbers = tickDifferences[chName];

            if (chInfo.ProcessingType != ProcessingType.Tau)
            {
                continue;
            }

            if (data.Chanels.ContainsKey(chName.ToLower()))
            {
                int? tau = chInfo.Tau;
                if (!tau.HasValue)
                {
                    continue;
                }
                numbers.Add (data.Chanels[chName.ToLower()]);
                int divider = cfg.GetChannelTauCount(chName);

                // Values stay raw until the buffer exceeds the tau count; afterwards the oldest
                // entries are dropped, leaving exactly that many.
                if (numbers.Count <= cfg.GetChannelTauCount(chName))
                {
                    continue;
                }
                while (numbers.Count > cfg.GetChannelTauCount(chName))
                {
                    numbers.RemoveAt(0);
                }

                double avg = 0.0;
                foreach (double num in numbers)
                {
                    avg += num;
                }

                // A sum of 8 with count 4 and cycle 1000 gives 8/(4*1000)*60000 = 120.
                double result = (avg / (divider*tauCicle)) * 60000;

                data.Chanels[chName.ToLower()] = result;
            }
        }
    }

    private class TickBuffer : List<double>
    {
    }
}
