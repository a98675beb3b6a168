/*
 * Specifies a digital filter by sampling rate and obtains its coefficients from a designer.
 */
namespace BeldeDor.MathLib
{
    internal interface IDigitalFilterSpecification
    {
        double SamplingRate { get; }

        double[] GetSuitableFilter(IFilterDesigner designer);
    }
}
