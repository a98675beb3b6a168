/*
 * Turns raw per-channel readings into plate intensities. Each incoming sample is appended to a
 * per-channel window of at most four values. The window averages are taken four channels at a time
 * to give one intensity per group. ChannelsCalculated then writes the latest intensities into the
 * output channels by name. Activate's "canal" argument only shifts the numbering of those names.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Plugins
{
    /// <summary>
    /// Использует посылку с картами Э
    /// </summary>
    public class KrasnodarE : BasePlugin
    {
        List<Brideno.Stat> _data;
        List<double> intensities;
        bool _sku = false;
        public override void Activate(string argument, Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // The value is trimmed before comparing, so " sku " also sets the flag.
            if (base.ArgParams.ContainsKey("canal"))
                if (((string)base.ArgParams["canal"]).Trim() == "sku")
                    _sku = true;
        }
        public KrasnodarE()
            : base()
        {
            _data = new List<Stat>();
            intensities = new List<double>();
        }
        public override void RegDataReceived(RegData raw)
        {
            // With no new data, the previous intensities stay in place for the next
            // ChannelsCalculated.
            if (!raw.HasNewData)
                return;
            for (int i = 0; i < raw.DataB.Length; i++)
            {
                // A window is created for each channel the first time that channel index appears.
                if (_data.Count < i + 1)
                    _data.Add(new Stat());
                ((List<double>)_data[i]).Add((double)raw.DataB[i]);
                // Drops the oldest samples so each average covers only the last four readings.
                while (_data[i].Count > 4)
                    _data[i].RemoveAt(0);
            }
            double[] arr = _data.Select(a => a.Avg).ToArray();
            intensities.Clear();
            int ch = 0;
            while (ch < arr.Length)
            {
                // Example: averages 3, 1, 2, 1 give (3−2)/(3+2) − (1−1)/(1+1) = 0.2, and 0.2 ×
                // 37500 = 7500.
                double cnt = 37500 * ((arr[ch] - arr[ch + 2]) / (arr[ch] + arr[ch + 2]) - (arr[ch + 1] - arr[ch + 3]) / (arr[ch + 1] + arr[ch + 3]));
                intensities.Add(cnt);
                ch += 4;
            }
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            for (int i = 0; i < intensities.Count; i++)
            {
                // Names normally start at plate1; in sku mode they start at plate0.
                int j = i + 1;
                if (_sku)
                    j = i;
                Utils.Set(data.Chanels, "plate" + j.ToString(), intensities[i]);
            }
        }
    }
}
