/*
 * Shared storage for the four edge values of lowpass and highpass requests. The base constructor
 * checks the sampling rate first. Each frequency and attenuation must then pass ThrowHelper's
 * non-positive, NaN and infinity checks before it is stored. How the two frequencies relate is
 * left to each subclass.
 */
namespace BeldeDor.MathLib
{
    abstract class LowpassHighpassSpecificationBase : DigitalFilterSpecification
    {
        /// <summary>
        /// Frequencies share the sampling rate's unit; attenuations are in decibels, as
        /// CalculateEpsilon in FilterDesignerBase reads them.
        /// </summary>
        private readonly double stopbandFrequency;
        private readonly double passbandFrequency;
        private readonly double stopbandAttenuation;
        private readonly double passbandAttenuation;

        /// <summary>
        /// Re-declared abstract so each concrete subclass must supply the call to its own designer
        /// overload.
        /// </summary>
        public abstract override double[] GetSuitableFilter(IFilterDesigner designer);

        public double StopbandFrequency
        {
            get { return stopbandFrequency; }
        }

        public double PassbandFrequency
        {
            get { return passbandFrequency; }
        }

        public double StopbandAttenuation
        {
            get { return stopbandAttenuation; }
        }

        public double PassbandAttenuation
        {
            get { return passbandAttenuation; }
        }

        public LowpassHighpassSpecificationBase(
            double samplingRate, double passbandFrequency,
            double stopbandFrequency, double passbandAttenuation,
            double stopbandAttenuation)
            :base(samplingRate)
        {
            // Every check runs before any field is set, so a failing value ends construction with
            // an exception and no object.
            CheckInputParameters(passbandFrequency, stopbandFrequency,
                                 passbandAttenuation, stopbandAttenuation);

            this.passbandFrequency = passbandFrequency;
            this.stopbandFrequency = stopbandFrequency;
            this.passbandAttenuation = passbandAttenuation;
            this.stopbandAttenuation = stopbandAttenuation;

        }

        private void CheckInputParameters(double passbandFrequency,
                                         double stopbandFrequency,
                                         double passbandAttenuation,
                                         double stopbandAttenuation)
        {
            // Both the passband and the stopband values are validated here.
            ThrowHelper.ThrowIfNonPositive(passbandAttenuation, "passbandAttenuation");
            // A 0 dB passband attenuation would give ε = 0 in CalculateEpsilon and an infinite h
            // in the order formula; the positivity checks keep such values out.
            ThrowHelper.ThrowIfNonPositive(passbandFrequency, "passbandFrequency");
            ThrowHelper.ThrowIfNonPositive(stopbandAttenuation, "stopbandAttenuation");
            ThrowHelper.ThrowIfNonPositive(stopbandFrequency, "stopbandFrequency");

            ThrowHelper.ThrowIfNaN(passbandAttenuation, "passbandAttenuation");
            ThrowHelper.ThrowIfNaN(passbandFrequency, "passbandFrequency");
            ThrowHelper.ThrowIfNaN(stopbandAttenuation, "stopbandAttenuation");
            ThrowHelper.ThrowIfNaN(stopbandFrequency, "stopbandFrequency");

            ThrowHelper.ThrowIfInfinity(passbandAttenuation, "passbandAttenuation");
            ThrowHelper.ThrowIfInfinity(passbandFrequency, "passbandFrequency");
            ThrowHelper.ThrowIfInfinity(stopbandAttenuation, "stopbandAttenuation");
            ThrowHelper.ThrowIfInfinity(stopbandFrequency, "stopbandFrequency");
        }


    }
}
