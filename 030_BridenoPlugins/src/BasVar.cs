/*
 * Durations of 50 to 200 microseconds, numbered 0 to 3 in rising order, with Description display
 * text.
 */
using System.ComponentModel;

namespace Brideno.Plugins
{
    public enum BasVar
    {
        [Description("50 мкс")]
        M50,
        [Description("100 мкс")]
        M100,
        [Description("150 мкс")]
        M150,
        [Description("200 мкс")]
        M200
    }
}
