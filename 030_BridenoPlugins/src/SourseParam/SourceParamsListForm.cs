/*
 * Fixed-size dialog form with no behaviour beyond its designer layout.
 */
using System.Windows.Forms;

namespace Brideno.Plugins.SourseParam
{
    public partial class SourceParamsListForm : Form
    {
        public SourceParamsListForm()
        {
            InitializeComponent();
        }
    }
}
