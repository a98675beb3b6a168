/*
 * Runs one calculation over a pair of spectra. The constructor validates SgrParameters and builds
 * three calculators that share the calibration and the parameters. Calculate validates the input,
 * then runs the Am, voltage and concentration calculators in that fixed order, each writing into
 * the same new SgrResult.
 */
using System;

using BeldeDor.Calculators;

namespace BeldeDor {
	public class Sgr {
		private readonly CalculatorAm calculatorAm;
		private readonly CalculatorConcentration calculatorConcentration;
		private readonly CalculatorVoltage calculatorVoltage;

		static Sgr()
		{
			NMath.Initialize();
		}

		public Sgr(Calibration calibration, SgrParameters sgrParameters)
		{
			sgrParameters.Check();
			
			calculatorAm = new CalculatorAm(calibration, sgrParameters);
			calculatorConcentration = new CalculatorConcentration(calibration, sgrParameters);
			calculatorVoltage = new CalculatorVoltage(calibration, sgrParameters);
		}

		public SgrResult Calculate(SgrData inputParameters)
		{
			if (inputParameters == null)
			{
				throw new ArgumentNullException(nameof(inputParameters));
			}

			inputParameters.Check();

			var output = new SgrResult();

			calculatorAm.Calculate(inputParameters, output);
			calculatorVoltage.Calculate(inputParameters, output);
			calculatorConcentration.Calculate(inputParameters, output);

			return output;
		}
	}
}
