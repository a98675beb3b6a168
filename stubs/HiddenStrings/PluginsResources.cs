// Stand-in for the hidden-string table `Resources.GetString(id)` that the plug-ins read and no file
// declares. It decodes nothing: each lookup gives back a placeholder made of the id.
namespace Brideno.Plugins
{
    internal static partial class Resources
    {
        internal static string GetString(int id) => "#" + id;
    }
}
