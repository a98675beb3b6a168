/*
 * Corrects the measured voltage from the peak channel already stored in result.AmChannel, so
 * whatever sets that channel must run first on the same result. The channel is smoothed by a
 * first-order exponential filter whose coefficient exp(-period/tau) is recomputed on every call.
 * The voltage passes through unchanged unless it lies in 900..1800, the smoothed channel lies in
 * 10..48 and it differs from VoltageAmChannel by at least the delta.
 */
namespace BeldeDor.Calculators
{
    using System;

    internal class CalculatorVoltage : CalculatorBase
    {
        private double period;
        private readonly double tau;
        private double rcK;
        /// <summary>
        /// NaN marks the first call, which seeds the filter with the first value so smoothing does
        /// not start from zero.
        /// </summary>
        private double last = double.NaN;

        public CalculatorVoltage(Calibration calibration, SgrParameters sgrParameters)
            : base(calibration, sgrParameters)
        {
            this.tau = sgrParameters.VoltagePeriod;
        }

        public override void Calculate(SgrData inputParameters, SgrResult result)
        {
            base.Calculate(inputParameters, result);

            result.Voltage = inputParameters.Voltage;
            double value = result.AmChannel;
            if (double.IsNaN(this.last))
            {
                this.last = value;
            }
            this.period = inputParameters.Period;
            this.UpdateK();
            double smoothed = this.Execute(value);
            if ((inputParameters.Voltage < 900.0) || (inputParameters.Voltage > 1800.0))
            {
                return;
            }
            // 0x30 is 48, so only smoothed channels in 10..48 lead to a correction.
            if ((smoothed < 10.0) || (smoothed > 0x30))
            {
                return;
            }
            if (Math.Abs((double) (smoothed - this.sgrParameters.VoltageAmChannel)) < this.sgrParameters.VoltageAmChannelDelta)
            {
                return;
            }
            double val = this.sgrParameters.VoltageAmChannel - smoothed;
            val = Math.Min(val, 10.0);
            val = Math.Max(val, -10.0);
            // Signed square root of the clamped difference. Example: target 30, smoothed 20 gives
            // val 10, sqrt 3.16, so +1.58 V is added. Smoothed 46 gives -16, clamped to -10, so
            // -1.58 V is added.
            val = Math.Sqrt(Math.Abs(val)) * ((val < 0.0) ? -1.0 : 1.0);
            result.Voltage = inputParameters.Voltage + (val / 2.0);
        }

        private double Execute(double value)
        {
            // New output = (1-k)*input + k*previous output. With k = 0 the input passes straight
            // through.
            value = (value * (1.0 - this.rcK)) + (this.rcK * this.last);
            this.last = value;
            return value;
        }

        public void UpdateK()
        {
            // A period of at least tau turns smoothing off; otherwise k = exp(-period/tau), e.g.
            // period 1, tau 4 gives k of about 0.78.
            if (this.period >= this.tau)
            {
                this.rcK = 0.0;
            }
            else
            {
                this.rcK = Math.Exp((double) (-this.period / this.tau));
            }
            // Non-finite coefficients, for instance from a NaN period, also fall back to no
            // smoothing.
            if (double.IsInfinity(this.rcK) || double.IsNaN(this.rcK))
            {
                this.rcK = 0.0;
            }
        }
    }
}
