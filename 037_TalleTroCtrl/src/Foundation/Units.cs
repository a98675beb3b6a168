using System;

namespace TalleTro.Foundation
{
    /// <summary>
    /// A length, kept in meters; Meter, Feet and Cm are the units.
    /// </summary>
    public struct Length : IEquatable<Length>
    {
        private readonly double _meters;

        private Length(double meters) { _meters = meters; }

        public static readonly Length Meter = new Length(1);
        public static readonly Length Feet = new Length(0.3048);
        public static readonly Length Cm = new Length(0.01);

        public static Length operator *(double factor, Length unit) => new Length(factor * unit._meters);

        /// <summary>
        /// The length as a number of the given unit.
        /// </summary>
        public double ConvertTo(Length unit) => _meters / unit._meters;

        public bool Equals(Length other) => _meters == other._meters;
        public override bool Equals(object obj) => obj is Length l && Equals(l);
        public override int GetHashCode() => _meters.GetHashCode();
    }

    /// <summary>
    /// A frequency, kept in hertz.
    /// </summary>
    public struct Frequency
    {
        private readonly double _hertz;

        private Frequency(double hertz) { _hertz = hertz; }

        public static readonly Frequency Hertz = new Frequency(1);

        public static Frequency operator *(double factor, Frequency unit) => new Frequency(factor * unit._hertz);

        public double ToHertz() => _hertz;
    }
}
