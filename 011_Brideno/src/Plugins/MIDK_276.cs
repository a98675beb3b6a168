/*
 * Extends MIDK_134 with three virtual channel properties that each return zero. It also overrides
 * RegDataReceived to do nothing with incoming data, and overrides GetFrame to return null.
 */
using Brideno.Registration;

namespace Brideno.Plugins {
    public class MIDK_276: MIDK_134 {
        public virtual int ChannelSize {
            get { return 0; }
        }
        public virtual int ChannelCount {
            get { return 0; }
        }
        public virtual int ChannelsStart {
            get { return 0; }
        }

        public override void RegDataReceived(RegData raw) {
        }

        protected override byte[] GetFrame(RegData rd) {
            return null;
        }
    }
}
