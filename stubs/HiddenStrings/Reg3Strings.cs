// Stand-in for the hidden-string helper `Strings.GetStr(key, salt, culture)` that Registration3's
// main form calls (its folder-dialog text) and no file declares. It decodes nothing: it gives back
// "#" and the key.
namespace Registration3
{
    internal static class Strings
    {
        internal static string GetStr(string key, string salt, object culture) => "#" + key;
    }
}
