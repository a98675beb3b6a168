/*
 * Lowpass filter request. The shared base validates the edge values, this constructor adds a check
 * between the stopband and passband frequencies, and GetSuitableFilter sends itself to the
 * designer's lowpass overload.
 */
namespace BeldeDor.MathLib
{
    internal class LowpassSpecification : LowpassHighpassSpecificationBase
    {
        public LowpassSpecification(
            double samplingRate, double passbandFrequency,
            double stopbandFrequency, double passbandAttenuation,
            double stopbandAttenuation)
            : base(samplingRate, passbandFrequency, stopbandFrequency, passbandAttenuation, stopbandAttenuation)
        {
            ThrowHelper.ThrowIfLess(stopbandFrequency, passbandFrequency,
                                    "stopbandFrequency", "passbandFrequency");
        }

        public override double[] GetSuitableFilter(IFilterDesigner designer)
        {
            ThrowHelper.ThrowIfNull(designer, "designer");
            return designer.Design(this);
        }
    }
}
