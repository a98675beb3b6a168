// Stand-in for the hidden string table `StringTable.Get(id)` that ReportParam reads and no file
// declares. It decodes nothing: each lookup gives back a placeholder made of the id.
namespace Brideno.Registration.KIP
{
    internal static class StringTable
    {
        internal static string Get(int id) => "#" + id;
    }
}
