using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of the Ion inclinometer in a Kaskad assembly (IonAsmUniversal). Nothing tells
    /// what it shows, so it is an empty panel.
    /// </summary>
    public class IonAsmUniversalControl : UserControl
    {
    }
}
