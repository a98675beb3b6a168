using System.Collections.Generic;
using Brideno.Plugins;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// Прибор без управления
    /// </summary>
    public class AK_T_76 : BasePlugin
    {
        /// <summary>
        /// Receive buffers are keyed by an integer. Each key holds its own word array.
        /// </summary>
        private Dictionary<int, ushort[]> _rxbuffer;
        private ushort[] _commandBuffer;

        /// <summary>
        /// new RegData
        /// </summary>
        /// <param name="raw">исходные данные</param>
        public override void RegDataReceived(RegData raw)
        {
        }
    }
}
