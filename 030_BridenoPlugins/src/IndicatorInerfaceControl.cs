/*
 * User control with one label, which SetAnsAstatus hides when given true and shows when given
 * false; Dispose releases the designer's components container.
 */
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class IndicatorInerfaceControl : UserControl
    {
        public IndicatorInerfaceControl()
        {
            InitializeComponent();
        }

        public void SetAnsAstatus(bool ans)
        {
            // Visibility is the inverse of the flag.
            label1.Visible = !ans;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
