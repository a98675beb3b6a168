/*
 * Converts between scale values and pixel positions along one canvas dimension over a Min..Max
 * window; ShiftValue pans that window by a pixel distance, and IsY mirrors values so larger ones
 * sit nearer the top.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace RalnoRia.Chart
{
	public class ChartAxisScale
	{
		public bool Auto { get; set; } = true;

		public ChartAxisScale(double min, double max)
		{
			Min = min;
			Max = max;
		}

		public void ShiftValue(double canvasSize, double coord)
		{
			var v = coord * Range / canvasSize;
			Min += v;
			Max += v;
		}

		public double Min { get; set; }
		public double Max { get; set; }
		public double Range { get { return Max - Min; } }

		public bool IsY { get; set; }

		public double GetCoordinate(double canvasSize, double v)
		{
			var min = Min;
			if (IsY)
			{
				v = -v;
				min = -Max;
			}
			// For Min 0, Max 100, IsY, height 200: value 25 gives 200/100*(-25+100) = 150 pixels
			// from the top.
			return canvasSize / Range * (v - min);
		}

		public double GetPointVal(double canvasSize, double v)
		{
			return canvasSize / Range * v;
		}

		public double GetValue(double canvasSize, double coord)
		{
			var min = Min;
			if (IsY)
			{
				min = -Max;
			}

			return (coord * Range / canvasSize + min) * (IsY ? -1 : 1);
		}
	}
}
