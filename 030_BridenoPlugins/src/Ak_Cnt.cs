/*
 * Computes per-record parameters of two acoustic waveforms from a raw record and publishes them as
 * named channels. RegDataReceived picks two acoustic curves by the names in a lazily loaded
 * per-device config, converts the raw samples to signed values, and passes them to
 * CalculateWaveParameters together with the curve layout and the config's windows, threshold and
 * base length. That method stores amplitudes, zero-crossing times, an interval and attenuations in
 * instance fields. ChannelsCalculated then copies those fields into the record's channels, so the
 * published values are whatever the most recent calculation left.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class Ak_Cnt : BasePlugin
    {
        /// <summary>
        /// The path includes the current Planshet name, so each Planshet reads and writes its own
        /// config file.
        /// </summary>
        private string ConfigFileName => $"{RegPaths.UserDeviceSettingsPath}AkCnt_{Planshet.Name}.dat.config";

        private AkCntConfig _config;

        /// <summary>
        /// Loads only once: starts from a default config, replaces it with the file's contents when
        /// the file exists, and keeps the default if reading throws. FileName is reassigned on
        /// every access, so Save writes to the path for the current Planshet name.
        /// </summary>
        public AkCntConfig Config
        {
            get
            {
                if (_config == null)
                {
                    _config = new AkCntConfig();
                    try
                    {
                        if (File.Exists(ConfigFileName))
                            _config = (PluginConfig.FromFile(ConfigFileName, typeof(AkCntConfig))) as AkCntConfig;
                    }
                    catch { }
                }
                _config.FileName = ConfigFileName;
                return _config;
            }
        }

        public override object GetSidePanelControl()
        {
            // The panel is given this same Config instance.
            var control = new AkCntConfigControl(Config) { Tag = Utils.Loc("Аку_ЦНТ_Плагины", "Параметры", null) };
            return control;
        }

        /// <summary>
        /// Results of the latest calculation, shared with ChannelsCalculated; NaN marks a value
        /// that was not found.
        /// </summary>
        double Wave1WindowAmplitude;
        double Wave1FirstAmplitude;
        double Wave2WindowAmplitude;
        double Wave2FirstAmplitude;
        double WindowAttenuation;
        double FirstArrivalAttenuation;
        double IntervalTime;
        double Wave1Time;
        double Wave2Time;

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);

            if (Planshet.Acoustics.Count < 2)
                return;
            // If either configured name is unset or matches no acoustic curve, both are reset to
            // the first two curves and saved, so later records use those names.
            if (Config.Wave1Name == null ||
                Planshet.Acoustics.Count(x => x.Name == Config.Wave1Name) == 0 ||
                Config.Wave2Name == null ||
                Planshet.Acoustics.Count(x => x.Name == Config.Wave2Name) == 0)
            {
                Config.Wave1Name = ((Curve)Planshet.Acoustics[0]).Name;
                Config.Wave2Name = Planshet.Acoustics[1].Name;
                Config.Save();
            }

            var acoustic1 = Planshet.Acoustics.FirstOrDefault(x => x.Name == Config.Wave1Name);
            var acoustic2 = Planshet.Acoustics.FirstOrDefault(x => x.Name == Config.Wave2Name);

            // Each raw element is read as a 16-bit char and narrowed to short, giving signed
            // samples; 0xFFFF, for example, becomes -1.
            var result = new int[raw.DataB.Length];
            for (var i = 0; i < result.Length; i++)
                result[i] = (short)((char[])(object)raw.DataB)[i];

            if (acoustic1 == null || acoustic2 == null)
                return;

            // Both waves use the first curve's delta, wave length and start time; only the start
            // channel differs per wave.
            CalculateWaveParameters(result, acoustic1.WaveStartChannel, acoustic2.WaveStartChannel, (int)acoustic1.Delta, acoustic1.WaveLengthChannel,
                acoustic1.WaveStartMks, Config.Threshold, new AcWindow { Start = Config.Wave1WindowStart, End = Config.Wave1WindowEnd },
                new AcWindow { Start = Config.Wave2WindowStart, End = Config.Wave2WindowEnd },
                 (double)Config.Base);
        }

        /// <summary>
        /// start1 and start2 locate each wave in data, length is the samples per wave, and delta is
        /// the time per sample in the same units as startMks and the window bounds.
        /// </summary>
        private void CalculateWaveParameters(int[] data, int start1, int start2, int delta, int length, int startMks, int threshold, AcWindow window1, AcWindow window2, double baseLength)
        {
            // Returning here skips the NaN reset, so the fields keep the previous record's values.
            if (data.Length < start2 + length - 1)
                return;

            Wave2Time = Wave1Time = IntervalTime = FirstArrivalAttenuation = WindowAttenuation =
                Wave2FirstAmplitude = Wave2WindowAmplitude = Wave1FirstAmplitude = Wave1WindowAmplitude = double.NaN;

            var zero1 = 0;
            var zero2 = 0;

            // Window times become sample offsets by integer division: Start 200, startMks 100 and
            // delta 4 give offset 25.
            var from = (window1.Start - startMks) / delta;
            var to = (window1.End - startMks) / delta;
            if (from < 0 || to < 0 || from + start1 > data.Length || to + start1 > data.Length)
                return;

            // Arrival is the first sample above the threshold; 0 means none was found.
            var arrival = 0;
            for (var i = start1 - 1 + from; i <= length + start1 - 1; i++)
                if (data[i] > threshold)
                {
                    arrival = i;
                    break;
                }

            // The first negative sample after the arrival ends the first half-wave; zero1 stays 0
            // when there is none.
            var negative = -1;
            if (arrival != 0)
            {
                for (var i = arrival; i <= start1 - 1 + length; i++)
                    if (data[i] < 0)
                    {
                        negative = i;
                        break;
                    }
                if (negative > arrival)
                    zero1 = negative;
                if (negative <= start1 - 1 + length && negative >= arrival)
                {
                    // First amplitude is the largest sample between the arrival and that zero
                    // crossing.
                    var max = data[arrival];
                    for (var i = arrival; i <= zero1; i++)
                        if (data[i] > max)
                            max = data[i];
                    Wave1FirstAmplitude = max;
                }
            }

            // Peak starts at 0, so a window with no positive sample reports 0 rather than NaN, and
            // the window attenuation below is then skipped.
            var peak = 0;
            for (var i = from + start1; i <= to - 1 + start1; i++)
                if (data[i] > peak)
                    peak = data[i];
            Wave1WindowAmplitude = peak;

            // Arrival and crossing markers are cleared before the second wave is scanned.
            negative = -1;
            arrival = 0;
            from = (window2.Start - startMks) / delta;
            to = (window2.End - startMks) / delta;

            // The second window's bounds are range-checked the same way as the first window's.
            if (from < 0 || to < 0 || from + start2 > data.Length || to + start2 > data.Length)
                return;
            // The second wave's scans stop at its last sample, which the length check above keeps
            // inside the record.
            for (var i = start2 - 1 + from; i < length + start2 - 1; i++)
                if (data[i] > threshold)
                {
                    arrival = i;
                    break;
                }

            if (arrival != 0)
            {
                for (var i = arrival; i < start2 - 1 + length; i++)
                    if (data[i] < 0)
                    {
                        negative = i;
                        break;
                    }
                if (negative > arrival)
                    zero2 = negative;
                if (negative <= start2 - 1 + length && negative >= arrival)
                {
                    var max = data[arrival];
                    for (var i = arrival; i <= zero2; i++)
                        if (data[i] > max)
                            max = data[i];
                    Wave2FirstAmplitude = max;
                }
            }

            peak = 0;
            for (var i = from + start2; i <= to - 1 + start2; i++)
                if (data[i] > peak)
                    peak = data[i];
            Wave2WindowAmplitude = peak;

            // With a base length of zero or less, the interval and both attenuations stay NaN.
            if (baseLength > 0)
            {
                if (zero1 > start1 && zero2 > start2)
                {
                    // The difference in zero-crossing offsets is scaled by delta over the base:
                    // offsets 30 and 40, delta 4 and base 0.5 give (40 - 30) * 4 / 0.5 = 80.
                    var interval = (zero2 - start2 - zero1 + start1) * delta / baseLength;
                    // The interval is held to the range 0 to 65535.
                    if (interval > 65535)
                        interval = 65535;
                    else if (interval < 0)
                        interval = 0;
                    IntervalTime = interval;
                }

                // The comparisons also reject NaN, so an amplitude that was never found
                // produces no attenuation.
                if (Wave2FirstAmplitude > 0 && Wave1FirstAmplitude > 0)
                {
                    // Decibel ratio per unit base: amplitudes 1000 and 100 with base 0.5 give 20 *
                    // 1 / 0.5 = 40, held to the range -4000 to 4000.
                    var attenuation = 20 * Math.Log10(Wave1FirstAmplitude / Wave2FirstAmplitude) / baseLength;
                    if (!(attenuation <= 4000))
                        attenuation = 4000;
                    else if (attenuation < -4000)
                        attenuation = -4000;
                    FirstArrivalAttenuation = attenuation;
                }

                if (Wave2WindowAmplitude > 0 && Wave1WindowAmplitude > 0)
                {
                    var attenuation = 20 * Math.Log10(Wave1WindowAmplitude / Wave2WindowAmplitude) / baseLength;
                    if (!(attenuation <= 4000))
                        attenuation = 4000;
                    else if (attenuation < -4000)
                        attenuation = -4000;
                    WindowAttenuation = attenuation;
                }
            }

            // Crossing time is measured from the wave's start time: offset 30, delta 4 and
            // startMks 100 give 220.
            if (zero1 > start1)
                Wave1Time = (zero1 - start1) * delta + startMks;
            if (zero2 > start2)
                Wave2Time = (zero2 - start2) * delta + startMks;
        }

        /// <summary>
        /// Writes the fields as they stand, so it reports the latest calculation, or NaN after a
        /// calculation that found nothing.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Scale factor for the _mV channels; a GektorRegistrator uses the larger one. NaN
            // amplitudes stay NaN after scaling.
            var multipler = 0.6103515625;
            if (Registrator.Current is GektorRegistrator)
                multipler = 2.44140625;
            Utils.Set(data.Chanels, "WindowAttenuation", WindowAttenuation);
            Utils.Set(data.Chanels, "FirstArrivalAttenuation", FirstArrivalAttenuation);
            Utils.Set(data.Chanels, "Wave1WindowAmplitude", Wave1WindowAmplitude);
            Utils.Set(data.Chanels, "Wave1FirstAmplitude", Wave1FirstAmplitude);
            Utils.Set(data.Chanels, "Wave2WindowAmplitude", Wave2WindowAmplitude);
            Utils.Set(data.Chanels, "Wave2FirstAmplitude", Wave2FirstAmplitude);
            Utils.Set(data.Chanels, "Wave1WindowAmplitude_mV", Wave1WindowAmplitude * multipler);
            Utils.Set(data.Chanels, "Wave1FirstAmplitude_mV", Wave1FirstAmplitude * multipler);
            Utils.Set(data.Chanels, "Wave2WindowAmplitude_mV", Wave2WindowAmplitude * multipler);
            Utils.Set(data.Chanels, "Wave2FirstAmplitude_mV", Wave2FirstAmplitude * multipler);
            Utils.Set(data.Chanels, "Wave1Time", Wave1Time);
            Utils.Set(data.Chanels, "Wave2Time", Wave2Time);
            Utils.Set(data.Chanels, "IntervalTime", IntervalTime);
        }
    }
}
