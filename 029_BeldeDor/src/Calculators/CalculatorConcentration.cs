/*
 * Turns the high spectrum into three concentrations by solving a 3x3 linear system. The spectrum,
 * scaled by the period, is summed over the potassium, uranium and thorium calibration windows, and
 * the calibration matrix maps concentrations to those window sums. The constructor rejects a
 * matrix whose determinant magnitude is at most 1e-15, so Solve is never handed a near-singular
 * matrix. The integral gamma-ray value is the factor-weighted sum of the three results times
 * FactorCalibration.
 */
using System;
using CenterSpace.NMath.Core;

namespace BeldeDor.Calculators
{
    internal class CalculatorConcentration : CalculatorBase
    {
        #region CalculatorBase Members

        private const double epsilon = 1E-15;

        public CalculatorConcentration(Calibration calibration, SgrParameters sgrParameters)
            : base(calibration, sgrParameters)
        {
            if (Math.Abs(NMathFunctions.Determinant(calibration.CalibrationMatrix)) <= epsilon)
                throw new ArithmeticException(" Determinant of CalibrationMatrix is zero");
        }

        public override void Calculate(SgrData inputParameters, SgrResult result)
        {
            base.Calculate(inputParameters, result);

            double t = inputParameters.Period;
            // Cloning hands the normalization a copy, so the input's own array is not what gets
            // scaled.
            double[] spectrum = SgrHelpers.NormalizeSpectrum((double[]) inputParameters.HighSpectrum.Values.Clone(), t);

            double potassiumWindow = SgrHelpers.GetValueFromWindow(spectrum, calibration.PotassiumWindow);
            double uraniumWindow = SgrHelpers.GetValueFromWindow(spectrum, calibration.UraniumWindow);
            double thoriumWindow = SgrHelpers.GetValueFromWindow(spectrum, calibration.ThoriumWindow);


            // N=A*Result=> Result=A^(-1)*N
            DoubleVector b
                = new DoubleVector(new[] { potassiumWindow, uraniumWindow, thoriumWindow });
            DoubleVector sol = NMathFunctions.Solve(calibration.CalibrationMatrix, b);
            double potassium;
            double uranium;
            double thorium;
            // When no three-element solution comes back, all three values become NaN, and the
            // integral value below is then NaN as well.
            if (sol == null || sol.Length != 3)
            {
                potassium = double.NaN;
                uranium = double.NaN;
                thorium = double.NaN;
            }
            else
            {
                potassium = sol[0];
                uranium = sol[1];
                thorium = sol[2];
            }

            double integralGammaRay
                = sgrParameters.FactorCalibration
                  * (sgrParameters.FactorThorium * thorium
                     + sgrParameters.FactorUranium * uranium
                     + sgrParameters.FactorPotassium * potassium);

            result.Potassium = potassium;
            result.Uranium = uranium;
            result.Thorium = thorium;
            result.IntegralGammaRay = integralGammaRay;
        }

        #endregion
    }
}
