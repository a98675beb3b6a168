/*
 * Five byte-backed item kinds, implicitly numbered 0 to 4, so CurveConst is the default value.
 */
namespace Brideno.Plugins
{
    public enum AKSClbItemType : byte
    {
        CurveConst,
        CurveRecPoint,
        Spec,
        StringInfo,
        ClbTable
    }
}
