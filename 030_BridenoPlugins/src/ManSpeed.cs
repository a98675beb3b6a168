using System.ComponentModel;

namespace Brideno.Plugins
{
    /// <summary>
    /// Manchester telemetry speed of the ZAS tools: the value goes as is to the tool's register 1
    /// and comes back in the k_speed_man channel. 0 is the speed the tool returns to after the
    /// power-off command. No file names the speeds, so the members are the codes, 0 to 3 as
    /// BasVar and DsiVar.
    /// </summary>
    public enum ManSpeed
    {
        [Description("Код 0")]
        C0,
        [Description("Код 1")]
        C1,
        [Description("Код 2")]
        C2,
        [Description("Код 3")]
        C3
    }
}
