using System.Collections.Generic;

namespace Brideno
{
    /// <summary>
    /// Fixed texts the channel setup reads by key: channel name and source prefixes ("k", "ka" for
    /// ADC channels, "kb" for digital channels from the device), the default mask and the message
    /// for a malformed ADC configuration line.
    /// </summary>
    public static class SetupExp
    {
        public static readonly Dictionary<string, object> StaticSettings = new Dictionary<string, object>
        {
            { "ADConfigHardcodedSettings1", "Неверная строка конфигурации АЦП: " },
            { "ADConfigHardcodedSettings2", "k" },
            { "ADConfigChannelPrefix", "ka" },
            { "ADConfigPhysicalChannelPrefix", "kb" },
            { "ADConfigPriority", "0xFFFF" },
            { "DeviceNumberDecoderProperty8", "kb1" },
        };
    }
}
