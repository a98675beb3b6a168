// Stand-in for the hidden string table `Lang.S(id)` that AinkForm reads and no file declares.
// It decodes nothing: each lookup gives back a placeholder made of the id.
namespace Brideno
{
    public static partial class Lang
    {
        public static string S(int id) => "#" + id;
    }
}
