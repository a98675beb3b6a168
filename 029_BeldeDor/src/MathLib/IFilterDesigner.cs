/*
 * Designs filter coefficient arrays: one overload takes a general specification, and the others
 * take lowpass, highpass, bandpass and bandstop specifications.
 */
namespace BeldeDor.MathLib
{
    internal interface IFilterDesigner
    {
        double[] Design(IDigitalFilterSpecification specification);

        double[] Design(LowpassSpecification specification);

        double[] Design(HighpassSpecification specification);

        double[] Design(BandpassSpecification specification);

        double[] Design(BandstopSpecification specification);
    }
}
