/*
 * Shared base of the calculators. The constructor rejects a null calibration or parameter set and
 * keeps both for subclasses. Calculate only rejects a null input or result, so overrides call it
 * first and then write their values into the result.
 */
using System;

namespace BeldeDor.Calculators
{
    internal abstract class CalculatorBase
    {
        protected readonly Calibration calibration;
        protected readonly SgrParameters sgrParameters;

        public virtual void Calculate(SgrData inputParameters, SgrResult result)
        {
            if (inputParameters == null)
            {
                throw new ArgumentNullException("inputParameters");
            }

            if (result == null)
            {
                throw new ArgumentNullException("result");
            }
        }

        protected CalculatorBase(Calibration calibration, SgrParameters sgrParameters)
        {
            if (calibration == null)
            {
                throw new ArgumentNullException("calibration");
            }

            if (sgrParameters == null)
            {
                throw new ArgumentNullException("sgrParameters");
            }

            this.calibration = calibration;
            this.sgrParameters = sgrParameters;
        }
    }
}
