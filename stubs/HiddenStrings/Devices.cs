// Stand-in for the hidden-string helper `Devices.GetDLLString(int)` that the obfuscated code calls and no file declares.
// It decodes nothing: it gives back a placeholder made of the number it is asked for.
namespace Brideno.Plugins
{
    internal static class Devices
    {
        internal static string GetDLLString(int id) => "#" + id;
    }
}
