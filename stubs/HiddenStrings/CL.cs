// Stand-in for the coded-string helper `CL.CodedString(key)` that the core calls and no file
// declares. It decodes nothing: each lookup gives back a placeholder made of the key it is asked for.
namespace Brideno
{
    internal static class CL
    {
        internal static string CodedString(string key) => "#" + key;
    }
}
