/*
 * Three calibration kinds, numbered 0 to 2, with Description display text.
 */
using System.ComponentModel;

namespace Brideno.Plugins
{
    public enum GGK_LP_CLB_TYPE
    {
        [Description("Плотностной зонд")]
        MZ_BZ,
        [Description("Литологический зонд")]
        LP,
        [Description("Диаметр")]
        D
    }
}
