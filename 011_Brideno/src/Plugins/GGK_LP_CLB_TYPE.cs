using System.ComponentModel;

namespace Brideno.Plugins
{
    /// <summary>
    /// Description holds the display text. Values 0–2 are explicit, so reordering members keeps
    /// them.
    /// </summary>
    public enum GGK_LP_CLB_TYPE
    {
        [Description("Плотностной зонд")]
        MZ_BZ = 0, //МЗ/БЗ ФТ
        [Description("Литологический зонд")]
        LP = 1, //ЛП ФТ
        [Description("Диаметр")]
        D = 2, //ПС ГЛ ПС ФТ
    }
}
