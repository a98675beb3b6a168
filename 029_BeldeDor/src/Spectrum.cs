/*
 * Holds channel values; the given array is stored by reference, not copied.
 */
using System;

namespace BeldeDor {
	public class Spectrum {
		public double[] Values { get; }

		public Spectrum(double[] values)
		{
			Values = values ?? throw new ArgumentNullException(nameof(values));
		}
	}
}
