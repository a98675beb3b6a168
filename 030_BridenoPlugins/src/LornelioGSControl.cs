using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// LornelioGS's control: whether the PMT voltage follows the value the spectrometry gives
    /// (LornelioGS sends it at most every five seconds while this is checked).
    /// </summary>
    public class LornelioGSControl : UserControl
    {
        public CheckBox Auto_FEU_checkBox = new CheckBox { AutoSize = true, Location = new Point(3, 3), Text = "Авто ФЭУ" };

        public LornelioGSControl()
        {
            Controls.Add(Auto_FEU_checkBox);
            Size = new Size(150, 30);
        }
    }
}
