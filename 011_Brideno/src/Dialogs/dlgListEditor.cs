using System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    /// Окно редактирования коллекции (NamedCollectionEditor): список элементов слева
    /// (добавить, удалить, порядок) и свойства выбранного элемента справа; коллекция
    /// меняется на месте, OK/Отмена говорят вызывающему, принять ли её.
    /// </summary>
    public class dlgListEditor : Form
    {
        public dlgListEditor(IItemsCollection col)
        {
            var list = new Controls.ItemsListConrtol() { Dock = DockStyle.Left, Width = 260 };
            var grid = new PropertyGrid() { Dock = DockStyle.Fill };
            list.SelectedIndexChanged += (s, e) => grid.SelectedObject = s;
            grid.PropertyValueChanged += (s, e) => col.SomePropertyChanged();
            var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Width = 90 };
            var cancel = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(grid);
            Controls.Add(list);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(700, 500);
            StartPosition = FormStartPosition.CenterParent;
            list.SetList(col);
        }
    }
}
