/*
 * Holds the named channel values that a plugin returns; the list starts empty.
 */
namespace Brideno
{
    using System.Collections.Generic;

    public class PluginChannelsCalculatedResultData
    {
        public List<ChannelNameValue> Values { get; set; } = new List<ChannelNameValue>();
    }
}
