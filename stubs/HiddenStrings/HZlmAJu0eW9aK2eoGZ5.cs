// Stand-in for the hidden-string helper `HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu` that the obfuscated code calls and no file declares.
// It decodes nothing: it gives back a placeholder made of the number it is asked for.
namespace HZlmAJu0eW9aK2eoGZ5
{
    internal static class HgT4hZun7n6SeBUDgAu
    {
        internal static string jauOneo4u95(int id) => "#" + id;
    }
}
