/*
 * Keeps the inherited null channel names but moves close and open to 0x03 and 0x04.
 */
using Hardlab;
using Brideno;
using Brideno.Registration;
using ik2Ware;

namespace Brideno.Plugins
{
    public class GGK_LP_OpenClose_28 : GGK_LP_OpenClose
    {
        public override int CloseCode { get { return 0x03; } }
        public override int OpenCode { get { return 0x04; } }
        public override int MotorOffCode { get { return 0x01; } }
        /// <summary>
        /// Plain 0x02 here, not the base's 0x06.
        /// </summary>
        public override int MotorOnCode { get { return 0x02; } }
    }
}
