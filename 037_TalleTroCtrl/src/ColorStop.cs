/*
 * Pairs a struct value with a color. WithColor and With return a copy with one field replaced and
 * leave this instance unchanged.
 */
using System.Drawing;
namespace TalleTro.Ctrl
{
	struct ColorStop<T> where T : struct
	{
		public T Value;
		public Color Color;

		public ColorStop(T value, Color color)
		{
			Value = value;
			Color = color;
		}

		public ColorStop<T> WithColor(Color color)
		{
			return new ColorStop<T>(Value, color);
		}

		public ColorStop<T> With(T value)
		{
			return new ColorStop<T>(value, Color);
		}
	}
}
