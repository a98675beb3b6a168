/*
 * Plugin that owns an Ellipse calculator with a double point buffer and a point count. It also
 * keeps two double values and an argument string, and overrides BasePlugin's activation,
 * channels-calculated, curves-calculated and curves-by-time hooks.
 */
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class EllipsePlugin : BasePlugin
    {
        private double firstValue;
        private double secondValue;
        private string argument;
        private int pointCount;
        /// <summary>
        /// Same element type as the array Ellipse.Calc takes.
        /// </summary>
        private double[] points;
        private Ellipse ellipse;

        /// <summary>
        /// The argument parameter hides the argument field of the same name. Inside this method the
        /// field can only be reached as this.argument.
        /// </summary>
        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
        }

        public override void CurvesCalcByTime(OneStepRecord data)
        {
        }
    }
}
