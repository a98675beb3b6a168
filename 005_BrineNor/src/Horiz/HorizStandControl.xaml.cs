using System.Windows.Controls;

namespace BrineNor.Horiz
{
    /// <summary>
    /// The task settings part of HorizTaskWindow, bound to HorizTaskWindowModel.
    /// </summary>
    public partial class HorizStandControl : UserControl
    {
        public HorizStandControl()
        {
            InitializeComponent();
        }
    }
}
