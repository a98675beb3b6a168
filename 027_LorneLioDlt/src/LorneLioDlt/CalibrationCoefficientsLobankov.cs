/*
 * Holds reference-curve coefficients. A, B, C, G, M and N are three-element arrays indexed by
 * density band 0, 1 or 2, while D, E and F apply to every band.
 */
namespace LorneLioDlt
{
    internal class CalibrationCoefficientsLobankov
    {
        public double[] A = new double[3];
        public double[] B = new double[3];
        public double[] C = new double[3];
        public double D;
        public double E;
        public double F;
        public double[] G = new double[3];
        public double[] M = new double[3];
        public double[] N = new double[3];
    }
}
