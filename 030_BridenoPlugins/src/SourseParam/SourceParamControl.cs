/*
 * User control that only lays out fields for a number, an activity and a measurement date.
 */
using System.Windows.Forms;

namespace Brideno.Plugins.SourseParam
{
    public partial class SourceParamControl : UserControl
    {
        public SourceParamControl()
        {
            InitializeComponent();
        }
    }
}
