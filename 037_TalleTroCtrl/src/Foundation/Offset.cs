using System;

namespace TalleTro.Foundation
{
    /// <summary>
    /// Relative position in a range, from 0 (Min) to 1 (Max).
    /// </summary>
    public struct Offset : IComparable<Offset>, IEquatable<Offset>
    {
        private readonly double _value;

        public Offset(double value)
        {
            if (double.IsNaN(value) || value < 0 || value > 1)
                throw new ArgumentOutOfRangeException(nameof(value), "Offset must be within 0..1");
            _value = value;
        }

        public static readonly Offset Min = new Offset(0);
        public static readonly Offset Max = new Offset(1);

        /// <summary>
        /// The value clamped into 0..1.
        /// </summary>
        public static Offset Safe(double value) => new Offset(double.IsNaN(value) ? 0 : Math.Max(0, Math.Min(1, value)));

        /// <summary>
        /// Position of value between min and max (clamped).
        /// </summary>
        public static Offset FromValue(double value, double min, double max) => Safe(max == min ? 0 : (value - min) / (max - min));

        public double ToDouble(double min, double max) => min + _value * (max - min);

        public static explicit operator double(Offset offset) => offset._value;

        public static bool operator <(Offset a, Offset b) => a._value < b._value;
        public static bool operator >(Offset a, Offset b) => a._value > b._value;
        public static bool operator <=(Offset a, Offset b) => a._value <= b._value;
        public static bool operator >=(Offset a, Offset b) => a._value >= b._value;

        public int CompareTo(Offset other) => _value.CompareTo(other._value);
        public bool Equals(Offset other) => _value == other._value;
        public override bool Equals(object obj) => obj is Offset o && Equals(o);
        public override int GetHashCode() => _value.GetHashCode();
        public override string ToString() => _value.ToString();
    }
}
