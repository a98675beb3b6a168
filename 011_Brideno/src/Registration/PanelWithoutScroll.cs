/*
 * A panel whose wheel override skips base handling, so wheel input doesn't scroll it.
 */
using System.Windows.Forms;

namespace Brideno.Registration
{
    public class PanelWithoutScroll : Panel
    {
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            return;
        }
    }
}
