/*
 * Six options with Description display text, implicitly numbered 0 to 5, so inserting a member
 * shifts every later value.
 */
using System.ComponentModel;

namespace Brideno.Plugins
{
    public enum AKC_MAK_MP_IZL
    {
        [Description("Диполи X-X")]
        X_X,
        [Description("Диполи X-Y")]
        X_Y,
        [Description("Диполи Y-X")]
        Y_X,
        [Description("Диполи Y-Y")]
        Y_Y,
        [Description("ВЧ-МОН")]
        VCH_MON,
        [Description("НЧ-МОН")]
        NCH_MON
    }
}
