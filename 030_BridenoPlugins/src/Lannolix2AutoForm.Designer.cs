namespace Brideno.Plugins
{
    using System.Windows.Forms;
    using Brideno;

    public partial class Lannolix2AutoForm : Form
    {
    }
}
