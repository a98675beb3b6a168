// Stand-in for the hidden-string helper `CoreConstants.Resolve(int)` that the obfuscated code calls and no file declares.
// It decodes nothing: it gives back a placeholder made of the number it is asked for.
namespace Brideno.Plugins
{
    internal static class CoreConstants
    {
        internal static string Resolve(int id) => "#" + id;
    }
}
