/*
 * Durations of 10 to 25 microseconds in 5-microsecond steps, numbered 0 to 3 in rising order.
 */
using System.ComponentModel;

namespace Brideno.Plugins
{
    public enum DsiVar
    {
        [Description("10 мкс")]
        M10,
        [Description("15 мкс")]
        M15,
        [Description("20 мкс")]
        M20,
        [Description("25 мкс")]
        M25
    }
}
