// Stand-in for the hidden string table `Localization.GetString(id)` that RecordInterval reads and
// no file declares. It decodes nothing: each lookup gives back a placeholder made of the id.
namespace Brideno.Registration
{
    internal static class Localization
    {
        internal static string GetString(int id) => "#" + id;
    }
}
