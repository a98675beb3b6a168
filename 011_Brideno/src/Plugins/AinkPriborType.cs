/*
 * Device kinds; each nonzero value equals the number in its name.
 */
namespace Brideno.Plugins
{
    public enum AinkPriborType : int
    {
        None = 0,
        АИНК_90 = 90,
        АИНК_36 = 36,
        АИНК_43 = 43,
    }
}
