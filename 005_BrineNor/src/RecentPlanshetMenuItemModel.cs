/*
 * A recent-file menu entry that shows the file name without its folder or extension, so
 * "dir/well.dat" shows "well".
 */
namespace BrineNor
{
    using System.IO;

    public class RecentPlanshetMenuItemModel : MenuItemModel
    {
        public string FileName { get; set; }

        public string Name => Path.GetFileNameWithoutExtension(FileName);

        public override string ToString() => Name;
    }
}
