/*
 * Declares one parameterless operation that calculates a calibration.
 */
namespace ValsaRel
{
    internal interface IDeviceCalibrator
    {
        void CalculateCalibration();
    }
}
