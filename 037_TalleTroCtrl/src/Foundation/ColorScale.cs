using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TalleTro.Ctrl;

namespace TalleTro.Foundation
{
    /// <summary>
    /// Maps a value onto a color.
    /// </summary>
    public interface IColorScale
    {
        Color ToColor(double value);
    }

    /// <summary>
    /// A color table of a fixed size between a minimum and a maximum value; the colors run
    /// linearly between the end colors and the stops placed at offsets of the range.
    /// </summary>
    public sealed class DiscreteColorScale : IColorScale
    {
        private readonly Color[] _table;
        private readonly double _min;
        private readonly double _max;

        private DiscreteColorScale(Color[] table, double min, double max)
        {
            _table = table;
            _min = min;
            _max = max;
        }

        public Color ToColor(double value)
        {
            if (double.IsNaN(value))
                return _table[0];
            double offset = _max == _min ? 0 : (value - _min) / (_max - _min);
            int index = (int)Math.Round(Math.Max(0, Math.Min(1, offset)) * (_table.Length - 1));
            return _table[index];
        }

        public sealed class Builder
        {
            private readonly int _size;
            private double _min;
            private double _max = 1;
            private Color _minColor = Color.Black;
            private Color _maxColor = Color.White;
            private readonly List<KeyValuePair<double, Color>> _stops = new List<KeyValuePair<double, Color>>();

            public Builder(int size)
            {
                if (size < 2)
                    throw new ArgumentOutOfRangeException(nameof(size));
                _size = size;
            }

            public Builder Min(double value, Color color)
            {
                _min = value;
                _minColor = color;
                return this;
            }

            public Builder Max(double value, Color color)
            {
                _max = value;
                _maxColor = color;
                return this;
            }

            internal Builder Offsets(IEnumerable<ColorStop<Offset>> stops)
            {
                foreach (var stop in stops)
                    _stops.Add(new KeyValuePair<double, Color>((double)stop.Value, stop.Color));
                return this;
            }

            public DiscreteColorScale Build()
            {
                var points = new List<KeyValuePair<double, Color>> { new KeyValuePair<double, Color>(0, _minColor) };
                points.AddRange(_stops.OrderBy(s => s.Key));
                points.Add(new KeyValuePair<double, Color>(1, _maxColor));

                var table = new Color[_size];
                for (int i = 0; i < _size; i++)
                {
                    double x = (double)i / (_size - 1);
                    int j = 1;
                    while (j < points.Count - 1 && points[j].Key < x)
                        j++;
                    var a = points[j - 1];
                    var b = points[j];
                    double t = b.Key == a.Key ? 0 : (x - a.Key) / (b.Key - a.Key);
                    table[i] = Color.FromArgb(
                        (int)Math.Round(a.Value.R + (b.Value.R - a.Value.R) * t),
                        (int)Math.Round(a.Value.G + (b.Value.G - a.Value.G) * t),
                        (int)Math.Round(a.Value.B + (b.Value.B - a.Value.B) * t));
                }
                return new DiscreteColorScale(table, _min, _max);
            }
        }
    }
}
