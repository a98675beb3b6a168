using System.Windows.Forms;

namespace Brideno.Plugins;

public partial class AKC_MAK_MP_MODE_Form : Form
{
    
}
