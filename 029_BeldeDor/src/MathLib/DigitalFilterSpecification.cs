/*
 * Base for all filter specifications. It stores a sampling rate that has passed ThrowHelper's
 * non-positive, NaN and infinity checks, and leaves each subclass to pick its designer method in
 * GetSuitableFilter.
 */
namespace BeldeDor.MathLib
{
    internal abstract class DigitalFilterSpecification : IDigitalFilterSpecification
    {
        private readonly double samplingRate;

        public double SamplingRate
        {
            get { return samplingRate; }
        }

        public abstract double[] GetSuitableFilter(IFilterDesigner designer);

        public DigitalFilterSpecification(double samplingRate)
        {
            ThrowHelper.ThrowIfNonPositive(samplingRate, "Sampling Rate");
            ThrowHelper.ThrowIfNaN(samplingRate, "Sampling Rate");
            ThrowHelper.ThrowIfInfinity(samplingRate, "Sampling Rate");

            this.samplingRate = samplingRate;
        }
    }
}
