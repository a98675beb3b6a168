/*
 * Holds diameter, calibration power, nine reference measures and a water measure used for
 * normalisation.
 */
namespace LorneLioDlt
{
    internal class InputParameters
    {
        private const int measureCount = 9;

        public double Diameter;

        public double Power;

        public MeasureData[] Measaures = new MeasureData[measureCount];

        public MeasureData WaterMeasure;
    }
}
