/*
 * Highpass filter request. It reuses the shared lowpass/highpass validation, adds a check relating
 * the passband and stopband frequencies, and hands itself to a designer's highpass overload.
 */
namespace BeldeDor.MathLib
{
    internal class HighpassSpecification : LowpassHighpassSpecificationBase
    {
        public HighpassSpecification(
            double samplingRate, double passbandFrequency,
            double stopbandFrequency, double passbandAttenuation,
            double stopbandAttenuation)
            :base(samplingRate, passbandFrequency, stopbandFrequency, passbandAttenuation,
                  stopbandAttenuation)
        {
            ThrowHelper.ThrowIfLess(passbandFrequency, stopbandFrequency,
                                    "passbandFrequency", "stopbandFrequency");
        }

        /// <summary>
        /// Passing this as HighpassSpecification picks the designer's highpass Design overload.
        /// </summary>
        public override double[] GetSuitableFilter(IFilterDesigner designer)
        {
            ThrowHelper.ThrowIfNull(designer, "designer");
            return designer.Design(this);
        }
    }
}
