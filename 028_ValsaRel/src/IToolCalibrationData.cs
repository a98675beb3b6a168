/*
 * Joins the accelerometer and ferro calibration contracts, adding field, gravity and
 * bearing-offset settings and Init.
 */
namespace ValsaRel
{
    internal interface IToolCalibrationData : IAccelCalibrationData, IFerroCalibrationData
    {
        float CalibrationMagneticFieldInuTesla { get; set; }

        float CalibrationAccelerationOfGravity { get; set; }

        float RelativeBearingYOffset { get; set; }

        void Init();
    }
}
