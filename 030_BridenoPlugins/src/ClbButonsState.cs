/*
 * Two button states plus None, which is 0 and so the default.
 */
namespace Brideno.Plugins
{
    public enum ClbButonsState
    {
        None,
        Button1,
        Button2
    }
}
