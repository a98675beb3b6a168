/*
 * Holds one measurement's density, thickness and both sensor readings. CompareTo orders by Density
 * and then by Thickness, ignoring the sensor readings. A null or non-MeasureData argument sorts
 * before this instance.
 */
using System;

namespace LorneLioDlt
{
    internal class MeasureData : IComparable
    {
        public double Density;
        public double DensitySensor;
        public double Thickness;
        public double ThicknessSensor;

        public int CompareTo (object obj)
        {
            var m = obj as MeasureData;
            if (m == null) return 1;

            if (Density > m.Density) return 1;
            if (Density < m.Density) return -1;

            if (Thickness > m.Thickness) return 1;
            if (Thickness < m.Thickness) return -1;

            return 0;
        }
    }
}
