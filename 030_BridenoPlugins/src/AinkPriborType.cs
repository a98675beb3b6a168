/*
 * Instrument kinds where None is 0 and each other value equals the number in its name.
 */
namespace Brideno.Plugins
{
    public enum AinkPriborType
    {
        None = 0,
        АИНК_90 = 90,
        АИНК_36 = 36,
        АИНК_43 = 43
    }
}
