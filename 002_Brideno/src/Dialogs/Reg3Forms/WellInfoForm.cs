using System.Windows.Forms;

namespace Brideno.Dialogs
{
    /// <summary>
    /// Shows and edits a well's information (by default WellInfo.CurrentWellInfo) in a property
    /// grid; SelectedWellInfo is the record edited.
    /// </summary>
    public class WellInfoForm : Form
    {
        private readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };

        public WellInfoForm() : this(WellInfo.CurrentWellInfo) { }

        public WellInfoForm(WellInfo info)
        {
            Text = "Информация о скважине";
            Width = 500;
            Height = 600;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(grid);
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(ok);
            AcceptButton = ok;
            SelectedWellInfo = info;
        }

        public WellInfo SelectedWellInfo
        {
            get => grid.SelectedObject as WellInfo;
            set => grid.SelectedObject = value;
        }
    }
}
