// Stand-in for the plug-ins' string table `Language.Current[id]` / `Language.L.GetString(name)` that
// AksAsm and DialogCurveInfo read and no file declares. It decodes nothing: each lookup gives back a
// placeholder made of the id or the name.
namespace Brideno.Plugins
{
    internal sealed class Language
    {
        internal static readonly Language Current = new Language();
        internal static readonly Language L = Current;
        internal string this[int id] => "#" + id;
        internal string GetString(string name) => "#" + name;
    }
}
