// Stand-in for the hidden string table `StringResources.Instance.GetString(id)` that the core reads
// and no file declares. It decodes nothing: each lookup gives back a placeholder made of the id.
namespace Brideno
{
    internal sealed class StringResources
    {
        internal static readonly StringResources Instance = new StringResources();

        internal string GetString(int id) => "#" + id;
    }
}
