/*
 * Empty FormClosed handler; disconnecting happens earlier, in the FormClosing handler.
 */
using System.Windows.Forms;

namespace Brideno.Plugins.EnergyAutonom
{
    public partial class EnergyAutonomGGKLP_Form : Form
    {
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
        }
    }
}
