/*
 * Reuses MI3803 but returns 8 for DataShift and 1 for Div.
 */
using Brideno;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class PRK_MMK2 : MI3803
    {
        public override int DataShift { get { return 8; } }
        public override int Div { get { return 1; } }

        public PRK_MMK2()
        {
        }
    }
}
