/*
 * Builds a dialog that stacks one command control per list entry, top to bottom in the flow panel.
 */
using Brideno.Plugins.Drameno76;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class DramenoM76_AK_ModeForm : Form
    {
        public DramenoM76_AK_ModeForm()
        {
            InitializeComponent();
        }
        public DramenoM76_AK_ModeForm(List<Drameno76Command> comands)
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates flpCommands; controls appear in list
            // order.
            foreach (Drameno76Command item in comands)
            {
                DramenoM76ValuesCmd_Controlcs control = new DramenoM76ValuesCmd_Controlcs(item);
                flpCommands.Controls.Add(control);
            }
        }
    }
}
