/*
 * Carries integer X and Y coordinates as settable properties with no range checks.
 */
namespace Brideno.Standard.Cloud.RemoteDesktop
{
    public class RemoteDesktopCursorInfo
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
