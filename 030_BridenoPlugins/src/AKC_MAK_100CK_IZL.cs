/*
 * Four options with Description display text; the values 1, 2, 4 and 8 each set one distinct bit.
 */
using System.ComponentModel;

namespace Brideno.Plugins
{
    public enum AKC_MAK_100CK_IZL
    {
        [Description("ВЧСК")]
        X_Y = 1,
        [Description("НЧСК ближний")]
        Y_X,
        [Description("НЧСК дальний")]
        VCH_MON = 4,
        [Description("Интегральный")]
        INT = 8
    }
}
