/*
 * Holds bandpass parameters that are fixed at construction: the sampling rate (kept by the base
 * class), passband edges Fpa and Fpb, stopband edges Fsa and Fsb, and attenuations Apass and
 * Astop. GetSuitableFilter passes the object to designer.Design and returns the coefficients that
 * call produces; a null designer throws.
 */
using System;

namespace BeldeDor.MathLib {
	/// <summary>
	/// Класс состояния полосно-пропускающего фильтра
	/// </summary>
	internal class BandpassSpecification : DigitalFilterSpecification {
		public BandpassSpecification(
			double samplingRate,
			double fpa,
			double fpb,
			double fsa,
			double fsb,
			double aPass,
			double aStop) : base(samplingRate) {
			Fpa = fpa;
			Fpb = fpb;
			Fsa = fsa;
			Fsb = fsb;
			Apass = aPass;
			Astop = aStop;
		}

		public double Fpa {
			get;
			private set;
		}

		public double Fpb {
			get;
			private set;
		}

		public double Fsa {
			get;
			private set;
		}

		public double Fsb {
			get;
			private set;
		}

		public double Apass {
			get;
			private set;
		}

		public double Astop {
			get;
			private set;
		}

		public override double[] GetSuitableFilter(IFilterDesigner designer)
		{
			if (designer == null)
			{
				throw new ArgumentNullException(nameof(designer));
			}

			return designer.Design(this);
		}
	}
}
