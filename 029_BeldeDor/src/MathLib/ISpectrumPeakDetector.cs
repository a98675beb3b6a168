/*
 * Finds a peak position in a spectrum, either over all of it or between limits in a chosen
 * direction.
 */
namespace BeldeDor.MathLib
{
    internal interface ISpectrumPeakDetector
    {
        double Detect(double[] spectrum, int left, int right, bool rightToLeft);

        double Detect(double[] spectrum);
    }
}
