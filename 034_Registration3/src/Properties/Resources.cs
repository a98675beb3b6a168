using System.Drawing;

namespace Registration3.Properties
{
    /// <summary>
    /// The program's images. brideno (the About dialog's picture) is a blank placeholder: the
    /// repository holds no image for it.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap brideno => new Bitmap(1, 1);
    }
}
