/*
 * Maps data values on one chart axis to canvas positions and back, linearly between Min and Max.
 * For a Y axis the value and the range are mirrored, so larger values land nearer coordinate zero;
 * GetValue is the inverse of GetCoordinate.
 */
using System;
using Brideno.Registration;

namespace Brideno.Chart
{
    public class ChartAxisScale
    {
        public bool Auto { get; set; } = true;

        public ChartAxisScale(double min, double max) {
            Min = min;
            Max = max;
        }

        public void ShiftValue(double canvasSize, double coord) {
            // Turns a canvas offset into data units. For example, coord 50 on a 200-wide canvas
            // with Range 10 moves both bounds by 2.5.
            double v = coord * Range / canvasSize;

            Min += v;
            Max += v;
        }

        public double Min { get; set; }
        public double Max { get; set; }
        public double Range { get { return Max - Min; } }
        public bool IsY { get; set; } = false;
        public bool IsLogScale { get; set; } = false;

        public int GetCoordinatePix(double canvasSize, double v) {
            return (int)(GetCoordinate(canvasSize, v)
                * UnitConvert.ScaleFactor);
        }
        public double GetCoordinate(double canvasSize, double v) {
            double min = Min;
            if (IsY) {
                v = -v;
                min = -Max;
            }
            // With Min 0, Max 10, canvasSize 200 and v 3, an X axis gives 200/10*3 = 60 and a Y
            // axis gives 200/10*(10-3) = 140.
            return canvasSize / Range * (v - min);
        }

        public double GetPointVal(double canvasSize, double v) {
            return canvasSize / Range * v;
        }

        public double GetValue(double canvasSize, double coord) {
            double min = Min;
            if (IsY) {
                min = -Max;
            }
            return (coord * Range / canvasSize + min) * (IsY ? -1 : 1);
        }
    }
}
