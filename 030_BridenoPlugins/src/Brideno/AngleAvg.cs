/*
 * Collects angles in degrees, shifting each new value by whole turns so it lies within 180 of the
 * current mean.
 */
using System;
using System.Collections.Generic;

namespace Brideno
{
	public class AngleAvg : List<double>
	{
		public double Averange
		{ get
			{
				if (Count == 0)
					return (-9999.25);
				double result = 0;
				foreach (double d in this)
					result += d;
				return (result / Count);
			}
		}
		public void AddValue(double v)
		{
			if (Count == 0)
			{
				Add(v);
				return;
			}
			double avg = Averange;
			// For example, with a mean of 350, a value of 10 becomes 370.
			while (Math.Abs(avg - v) > 180)
			{	if(avg>v) 
					v = v + 360;
				else
					v = v - 360;
			}
			Add(v);
		}
	}
}
