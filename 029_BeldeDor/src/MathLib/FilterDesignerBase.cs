/*
 * Common driver for filter designers. Design(IDigitalFilterSpecification) asks the specification
 * to call back the overload for its concrete type. The lowpass and highpass overloads have the
 * subclass compute an order and cutoff into shared fields, then call the generator delegates.
 * Bandpass and bandstop go straight to subclass methods. CalculateOmega and CalculateEpsilon are
 * the conversions the subclasses share.
 */
using System;

namespace BeldeDor.MathLib
{
    internal abstract class FilterDesignerBase : IFilterDesigner
    {
        /// <summary>
        /// Every lowpass or highpass Design call overwrites these, so they hold the values of the
        /// most recent such design.
        /// </summary>
        protected int order;
        protected double cutoff;

        protected abstract void
        CalculateOrderAndCutoffFrequencyLowpass(
            LowpassSpecification specification,
            out int order, out double cutoff);

        protected abstract void
        CalculateOrderAndCutoffFrequencyHighpass(
            HighpassSpecification specification,
            out int order, out double cutoff);

        protected abstract double[]
        GenerateBandpassFilter(BandpassSpecification specification);

        protected abstract double[]
        GenerateBandstopFilter(BandstopSpecification specification);

        public double[] Design(IDigitalFilterSpecification specification)
        {
            return specification.GetSuitableFilter(this);
        }

        public double[] Design(LowpassSpecification specification)
        {
            CalculateOrderAndCutoffFrequencyLowpass(
                specification, out order, out cutoff); 

	    // The subclass must assign GenerateLowpassFilter before this runs, as the
	    // ButterworthFilterDesigner constructor does.
	    return GenerateLowpassFilter(order, cutoff);
        }

        public double[] Design(HighpassSpecification specification)
        {
            CalculateOrderAndCutoffFrequencyHighpass(
                specification, out order, out cutoff);

            return GenerateHighpassFilter(order, cutoff);
        }
      
        public double[] Design(BandpassSpecification specification)
        {
            if (specification == null)
                throw new ArgumentNullException("specification");

            return GenerateBandpassFilter(specification);
        }

        public double[] Design(BandstopSpecification specification)
        {
            if (specification == null)
                throw new ArgumentNullException("specification");

            return GenerateBandstopFilter(specification);
          
        }
        public Func<int, double, double[]> GenerateLowpassFilter { get; set; } 

        public Func<int, double, double[]> GenerateHighpassFilter { get; set; }

        protected void
        CalculateOmega(double rate, double fPass, double fStop,
                        out double omegaPass, out double omegaStop)
        {
            // Bilinear prewarp Ω = tan(π f / rate); for example f 0.05 at rate 1 gives tan(0.157)
            // ≈ 0.158.
            double temp1 = 2.0 * Math.PI * fPass / rate;
            double temp2 = 2.0 * Math.PI * fStop / rate;
            omegaPass = Math.Tan(0.5 * temp1);
            omegaStop = Math.Tan(0.5 * temp2);
        }

        protected void
        CalculateEpsilon(double aPass, double aStop, out double epsilonPass, out double epsilonStop)
        {
            // Converts a decibel attenuation A into ε = sqrt(10^(A/10) − 1); 1 dB gives about
            // 0.509 and 20 dB gives sqrt(99) ≈ 9.95.
            epsilonPass = Math.Sqrt(Math.Pow(10, 0.1 * aPass) - 1);
            epsilonStop = Math.Sqrt(Math.Pow(10, 0.1 * aStop) - 1);
        }
    }
}
