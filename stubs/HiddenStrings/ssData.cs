// Stand-in for the hidden-string helper `ssData.dNlAltMPGF(id)` that UserSettings calls and no file
// declares. It decodes nothing: each lookup gives back a placeholder made of the id.
namespace Brideno
{
    internal static class ssData
    {
        internal static string dNlAltMPGF(int id) => "#" + id;
    }
}
