using System.ComponentModel;

namespace Brideno.Plugins
{
    /// <summary>
    /// How the ZAS tools record: by time, by depth, or freely.
    /// </summary>
    public enum ZasRecMode
    {
        [Description("По времени")]
        Time,
        [Description("По глубине")]
        Depth,
        [Description("Свободная")]
        Free
    }
}
