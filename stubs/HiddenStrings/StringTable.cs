// Stand-in for the hidden-string table `StringTable.Strings` that the code calls and no file declares.
// It decodes nothing: each lookup gives back a placeholder made of the number it is asked for.
namespace StringTable
{
    internal static class Strings
    {
        internal static string FqYXV7RdmY(int id) => "#" + id;
        internal static string Get(int id) => FqYXV7RdmY(id);
        internal static string GetString(int id) => FqYXV7RdmY(id);
    }
}
