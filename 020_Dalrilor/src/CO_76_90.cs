/*
 * When new raw data arrives, computes one value from two fixed positions in the raw buffer and
 * adds it as a channel.
 */
using Brideno;

namespace Dalrilor {
    public class CO_76_90 : BasePlugin {
        public override void ChannelsCalculated(RegistredData data, RegData raw) {
            int offset = 6225;
            if (raw.HasNewData)
                if (raw.DataB.Length > offset + 1) {
                    double value =
                        ((raw.DataB[offset]&0xFF)<<8) +
                        ((raw.DataB[offset+1]>>8)&0xFF);
                    data.Chanels.Add("k_TWNGhour", value);
                }
        }
    }
}
