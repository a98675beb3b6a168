/*
 * Holds six quadratic-surface coefficients each for thickness (H) and density (D).
 */
namespace LorneLioDlt
{
    internal class CalibrationCoefficientsInterpolation
    {
        public double[] HInterpolation = new double[6];
        public double[] DInterpolation = new double[6];
    }
}
