// Stand-in for the hidden-string helper `nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU` that the obfuscated code calls and no file declares.
// It decodes nothing: it gives back a placeholder made of the number it is asked for.
namespace nQV13SKh5kYeoySBEG
{
    internal static class oQEbVKLw2cYnuFfoMU
    {
        internal static string SDxHI543rQY(int id) => "#" + id;
    }
}
