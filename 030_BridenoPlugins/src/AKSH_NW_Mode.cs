/*
 * Three modes numbered 1 to 3; the default value 0 names none of them.
 */
namespace Brideno.Plugins
{
    public enum AKSH_NW_Mode
    {
        НЧ = 1,
        ВЧ,
        НЧ_ВЧ
    }
}
