// Stand-in for the hidden-string helper `E5muCGdUymtLAOEbgAW.htqTOZdETgngR0H88k7` that the obfuscated code calls and no file declares.
// It decodes nothing: it gives back a placeholder made of the number it is asked for.
namespace E5muCGdUymtLAOEbgAW
{
    internal static class htqTOZdETgngR0H88k7
    {
        internal static string q7ONJmL2ADu(int id) => "#" + id;
    }
}
