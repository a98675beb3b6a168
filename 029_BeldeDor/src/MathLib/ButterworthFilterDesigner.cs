/*
 * Designs Butterworth IIR filters. For lowpass and highpass requests it computes an order and a
 * normalized cutoff from the Butterworth formulas, then calls the IPP generator delegates set in
 * the constructor. Bandpass and bandstop requests are handed whole to
 * BandpassBandstopButterworthFilter.Design.
 */
using System;
using ipp;

namespace BeldeDor.MathLib
{
    internal class ButterworthFilterDesigner : FilterDesignerBase
    {
        public ButterworthFilterDesigner()
        {
            // Both delegates fix the Butterworth type, so FilterDesignerBase can call them with
            // just an order and a cutoff.
            GenerateLowpassFilter = (n, omega) =>
                IppIIR.GenerateLowpass(n, omega, IppsIIRFilterType.ippButterworth, 0.0);
            GenerateHighpassFilter = (n, omega) =>
                IppIIR.GenerateHighpass(n, omega, IppsIIRFilterType.ippButterworth, 0.0);
        }

        protected override void
        CalculateOrderAndCutoffFrequencyLowpass(
            LowpassSpecification spec, out int order,
            out double cutoff)
        {
            double omegaPass, omegaStop;
            CalculateOmega(spec.SamplingRate, spec.PassbandFrequency, spec.StopbandFrequency,
                            out omegaPass, out omegaStop);
            double epsilonPass, epsilonStop;
            CalculateEpsilon(spec.PassbandAttenuation, spec.StopbandAttenuation, out epsilonPass, out epsilonStop);

            // The order is the smallest integer N with (Ωs/Ωp)^N ≥ εs/εp. For example, Apass 1 dB,
            // Astop 20 dB and edges at 0.05 and 0.1 of the sampling rate give h ≈ 19.55 and n ≈
            // 2.05, a log ratio of 4.14, so order 5.
            double h = epsilonStop / epsilonPass;
            double n = omegaStop / omegaPass;
            order = (int)Math.Ceiling((Math.Log(h) / Math.Log(n)));

            // Ωc = Ωp / εp^(1/N) makes the passband edge meet Apass exactly. atan(Ωc)/π undoes the
            // prewarp and gives a frequency as a fraction of the sampling rate; the example above
            // gives Ωc ≈ 0.181 and a cutoff ≈ 0.057.
            cutoff = omegaPass / Math.Pow(epsilonPass, 1.0 / order);
            cutoff = Math.Atan(cutoff) / Math.PI;
        }

        protected override void
        CalculateOrderAndCutoffFrequencyHighpass(
            HighpassSpecification spec, out int order,
            out double cutoff)
        {
            double omegaPass, omegaStop;
            CalculateOmega(spec.SamplingRate, spec.PassbandFrequency, spec.StopbandFrequency,
                            out omegaPass, out omegaStop);
            double epsilonPass, epsilonStop;
            CalculateEpsilon(spec.PassbandAttenuation, spec.StopbandAttenuation, 
                out epsilonPass, out epsilonStop);

            // Taking reciprocals maps the highpass edges onto an equivalent lowpass prototype, so
            // the same order formula applies. The cutoff is reciprocated back inside the atan
            // below.
            omegaPass = 1 / omegaPass;
            omegaStop = 1 / omegaStop;

            double h = epsilonStop / epsilonPass;
            double n = omegaStop / omegaPass;
            order = (int)Math.Ceiling((Math.Log(h) / Math.Log(n)));

            cutoff = omegaPass / Math.Pow(epsilonPass, 1.0 / order);
            cutoff = Math.Atan(1.0 / cutoff) / Math.PI;
            
        }

        protected override double[]
        GenerateBandpassFilter(BandpassSpecification s)
        {
            return BandpassBandstopButterworthFilter.Design(
                                1, s.SamplingRate, s.Fpa,
                                s.Fpb, s.Fsa, s.Fsb, s.Apass, s.Astop);
        }

        protected override double[]
        GenerateBandstopFilter(BandstopSpecification s)
        {
            // This is the same call as the bandpass case except for the leading -1 in place of 1.
            return BandpassBandstopButterworthFilter.Design(
                                -1, s.SamplingRate,
                                s.Fpa, s.Fpb, s.Fsa, s.Fsb,
                                s.Apass, s.Astop);
        }
    }
}
