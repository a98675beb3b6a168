/*
 * Holds the input for one calculation. Check, called by Sgr.Calculate, requires both spectra and a
 * Period of zero or more; Voltage is not checked.
 */
using System;

namespace BeldeDor {
	public class SgrData {
		public double Period { get; set; }
		public Spectrum LowSpectrum { get; set; }
		public Spectrum HighSpectrum { get; set; }
		public double Voltage { get; set; }

		internal void Check()
		{
			if (LowSpectrum == null)
			{
				throw new ArgumentNullException(nameof(LowSpectrum));
			}

			if (HighSpectrum == null)
			{
				throw new ArgumentNullException(nameof(HighSpectrum));
			}

			if (Period < 0)
			{
				throw new ArgumentOutOfRangeException(nameof(Period));
			}
		}
	}
}
