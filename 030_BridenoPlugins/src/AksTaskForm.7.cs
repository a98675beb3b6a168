using Brideno.Registration;

namespace Brideno.Plugins
{
    public partial class AksTaskForm : System.Windows.Forms.Form
    {
    }
}
