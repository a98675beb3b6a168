/*
 * Supplies fixed command codes and null channel names to the Kaskad2GGKPOpenClose base; the _28
 * and _v2 variants inherit these names and override only the four codes.
 */
using Hardlab;
using Brideno;
using Brideno.Registration;
using ik2Ware;

namespace Brideno.Plugins
{
    public class GGK_LP_OpenClose : Kaskad2GGKPOpenClose
    {
        public override int CloseCode { get { return 0x01; } }
        public override int OpenCode { get { return 0x02; } }
        public override string MotorCh { get { return null; } }
        public override string LevStateCh { get { return null; } }
        public override string ErrCh { get { return null; } }
        public override int MotorOffCode { get { return 0x01; } }
        /// <summary>
        /// Evaluates to 0x06, a different value from MotorOffCode.
        /// </summary>
        public override int MotorOnCode { get { return 0x02 + 0x04; } }
    }
}
