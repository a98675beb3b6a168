/*
 * A plugin that names itself in its constructor and passes record start, record stop and
 * calculated channels straight to the BasePlugin handlers, adding no behaviour of its own.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MID_NM_GKS : BasePlugin
    {
        private bool enableMetrology;
        private List<byte[]> dataBuffers;

        public override void StartRecord()
        {
            base.StartRecord();
        }

        public override void StopRecord()
        {
            base.StopRecord();
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
        }
        public MID_NM_GKS()
        {
            // Name is assigned only here in this class.
            Name = "MID_NM_GK";
        }

    }
}
