/*
 * Declares a MIDK_Base subclass whose channel size, channel count and channel start all report
 * zero, and whose GetFrame returns null for any RegData it receives.
 */
using Brideno.Registration;

namespace Brideno.Plugins {
    public class MIDK_274_DF: MIDK_Base {
        public override int ChannelSize {
            get { return 0; }
        }
        public override int ChannelCount {
            get { return 0; }
        }
        public override int ChannelsStart {
            get { return 0; }
        }

        public override byte[] GetFrame(RegData rd) {
            return null;
        }
    }
}
