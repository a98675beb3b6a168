/*
 * Describes ferro calibration: settable calibration values, a coefficient count, and getter-only
 * X, Y and Z temperature polynomial arrays.
 */
namespace ValsaRel
{
    internal interface IFerroCalibrationData
    {
        DeviceCalibrationValues FerroValues { get; set; }

        byte FerroTempCoeffsCount { get; }
        float[] FerroTempPolynomialConstantsX { get; }
        float[] FerroTempPolynomialConstantsY { get; }
        float[] FerroTempPolynomialConstantsZ { get; }
    }
}
