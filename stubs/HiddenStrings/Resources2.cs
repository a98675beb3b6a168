// Stand-in for the hidden-string table `Resources2.Strings` that the code calls and no file declares.
// It decodes nothing: each lookup gives back a placeholder made of the number it is asked for.
namespace Resources2
{
    internal static class Strings
    {
        internal static string FqYXV7RdmY(int id) => "#" + id;
        internal static string Get(int id) => FqYXV7RdmY(id);
        internal static string GetString(int id) => FqYXV7RdmY(id);
    }
}
