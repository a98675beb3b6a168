/*
 * A plugin that loads its settings from an XML file in the user device settings folder when
 * activated and saves them when the registrator disconnects. After each channel calculation, it
 * reads eight numbered acoustic channels for each of two settings groups and computes an amplitude
 * (AP) for each one. It also computes a log ratio between the K7 and ACCurve amplitudes for each
 * point. It sends each eight-value array to the side panel control, if that control has been
 * created.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Brideno;
using System.Linq;
using System.Data;
using Brideno.Registration;
using System.Windows.Controls;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public class MeltelinAKP100SK : BasePlugin
    {
        static MeltelinAKP100SKControl _control;
        static MeltelinAKP100SKParams _paramsObj;
        /// <summary>
        /// Static, so every instance shares one settings object, and ChannelsCalculated reads it.
        /// </summary>
        public static MeltelinAKP100SKParams Params { get => _paramsObj; [MethodImpl(MethodImplOptions.NoInlining)] set => _paramsObj = value; }
        string FileName => Path.Combine(Brideno.RegPaths.UserDeviceSettingsPath, "MeltelinAKP100SK.cfg");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // The settings load after base activation and stay in place until
            // RegistratorDisconnected writes them back.
            Params = Utils.TryLoadFromXml<MeltelinAKP100SKParams>(FileName, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegistratorDisconnected()
        {
            Params.SaveAsXml(FileName);
            base.RegistratorDisconnected();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetSidePanelControlWpf()
        {
            // The control is kept in a static field so that later calculations can reach it; until
            // this method runs, results are computed and then dropped.
            return _control = new MeltelinAKP100SKControl();
        }

        /// <summary>
        /// Channel suffixes run from 1 to 8, so each result array has eight slots.
        /// </summary>
        public static int PointsCount => 8;
        double usualMeltelinFrequency => (double)Planshet.AcousticBase;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Each call recomputes AP on its own, so the ratio calls below read the same samples
            // again rather than reusing these results.
            ProcessGenCurve(Params.Meltelin1.ACCurve, data);
            ProcessGenCurve(Params.Meltelin1.K7, data);
            ProcessGenCurve(Params.Meltelin2.ACCurve, data);
            ProcessGenCurve(Params.Meltelin2.K7, data);
            // The K7/ACCurve ratio is published under the GenCurve name.
            ProcessChannel(Params.Meltelin1.K7, Params.Meltelin1.ACCurve, Params.Meltelin1.GenCurve, data);
            ProcessChannel(Params.Meltelin2.K7, Params.Meltelin2.ACCurve, Params.Meltelin2.GenCurve, data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ProcessChannel(string gakChan, string raspriedChan, string sliceChan, RegistredData data)
        {
            // Any exception drops this whole update, so the control never gets a partial array.
            try
            {
                double[] data1 = new double[PointsCount];
                for (int i = 0; i < PointsCount; i++)
                {
                    // Names are built as base name, underscore and index, for example "X_1" to
                    // "X_8".
                    string sliceChannel = string.Format("{0}_{1}", gakChan, i+1);
                    string acChannel = string.Format("{0}_{1}", raspriedChan, i+1);
                    Acoustic sliceAcoustic = Planshet.Acoustics.FirstOrDefault(c => c.Name == sliceChannel);
                    Acoustic acAcoustic = Planshet.Acoustics.FirstOrDefault(c => c.Name == acChannel);
                    // A skipped point keeps its default of 0 in data1.
                    if (!data.AcData.ContainsKey(sliceChannel) || sliceAcoustic == null)
                        continue;

                    if (!data.AcData.ContainsKey(acChannel) || acAcoustic == null)
                        continue;
                    // The start offset is converted to a sample index and truncated toward zero;
                    // for example, 100 µs with a Delta of 2 gives 200.
                    int gate = (int)((decimal)Params.StartTimeMks * sliceAcoustic.Delta);
                    // Each sample is narrowed to a signed 16-bit value before it becomes a float.
                    var data3 = data.AcData[sliceChannel].Select(v => (float)(short)v).ToArray();
                    var data2 = data.AcData[acChannel].Select(v => (float)(short)v).ToArray();

                    var descr3 = new CalcAcParamsData(sliceAcoustic, data3, gate, data3.Length, 8192, Params.Porog, -1);
                    var descr2 = new CalcAcParamsData(acAcoustic, data2, gate, data3.Length, 8192, Params.Porog, -1);
                    // For example, an AP ratio of 10 with a base of 20 gives 20/20·log10(10) = 1;
                    // a zero AP gives an infinity or NaN, not an exception.
                    data1[i] = 20 / usualMeltelinFrequency * Math.Log10(descr3.AP / descr2.AP);
                }
                if (_control != null)
                    _control.SetData(sliceChan, data1);
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ProcessGenCurve(string gakChan, RegistredData data)
        {
            try
            {
                double[] data1 = new double[PointsCount];
                for (int i = 0; i < PointsCount; i++)
                {
                    string sliceChannel = string.Format("{0}_{1}", gakChan, i+1);
                    Acoustic sliceAcoustic = Planshet.Acoustics.FirstOrDefault(c => c.Name == sliceChannel);
                    if (!data.AcData.ContainsKey(sliceChannel))
                        continue;
                    if (sliceAcoustic == null)
                        continue;
                    int gate = (int)((decimal)Params.StartTimeMks * sliceAcoustic.Delta);
                    var data3 = data.AcData[sliceChannel].Select(v => (float)(short)v).ToArray();
                    var descr3 = new CalcAcParamsData(sliceAcoustic, data3, gate, data3.Length, 8192, Params.Porog, -1);
                    // This stores the raw amplitude with no ratio, for example so the curve can be
                    // shown directly.
                    data1[i] = descr3.AP;
                }
                if (_control != null)
                    _control.SetData(gakChan, data1);
            }
            catch
            {
            }
        }
    }
}
