using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Stored as a byte with non-consecutive codes (8, 13, 18), so keep the explicit values.
    /// </summary>
    public enum AKSClbItemDataType : byte
    {
        Float = 13,      // флаот
        UInt16 = 8,      // целый 16 бит
        String = 18      // строка
    }

    public enum AKSClbItemType : byte
    {
        CurveConst = 0,
        CurveRecPoint = 1,
        Spec = 2,
        StringInfo = 3,
        ClbTable = 4     // таблица калибровка по темп-ре и давлению (но у нас их просто две)
    }
}
