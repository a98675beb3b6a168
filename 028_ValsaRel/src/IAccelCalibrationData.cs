/*
 * Describes accelerometer calibration: settable calibration values, a coefficient count, and
 * getter-only X, Y and Z temperature polynomial arrays.
 */
namespace ValsaRel
{
    internal interface IAccelCalibrationData
    {
        DeviceCalibrationValues AccelValues { get; set; }

        byte AccelTempCoeffsCount { get; }
        float[] AccelTempPolynomialConstantsX { get; }
        float[] AccelTempPolynomialConstantsY { get; }
        float[] AccelTempPolynomialConstantsZ { get; }
    }
}
