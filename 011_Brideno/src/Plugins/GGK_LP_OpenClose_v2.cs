/*
 * Restates the four codes of GGK_LP_OpenClose with identical values and inherits its null channel
 * names.
 */
using Hardlab;
using Brideno;
using Brideno.Registration;
using ik2Ware;

namespace Brideno.Plugins
{
    public class GGK_LP_OpenClose_v2 : GGK_LP_OpenClose
    {
        public override int CloseCode { get { return 0x01; } }
        public override int OpenCode { get { return 0x02; } }
        public override int MotorOffCode { get { return 0x01; } }
        /// <summary>
        /// Still 0x02 + 0x04, giving 0x06.
        /// </summary>
        public override int MotorOnCode { get { return 0x02 + 0x04; } }
    }
}
