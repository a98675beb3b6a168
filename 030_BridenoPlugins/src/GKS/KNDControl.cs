using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Panel of the KND plug-in: whether the next frame is the header, and the schedule and area
    /// names written into it.
    /// </summary>
    public class KNDControl : UserControl
    {
        readonly CheckBox headerCheckBox = new CheckBox { Text = "Header", Dock = DockStyle.Top };
        readonly TextBox scheduleTextBox = new TextBox { Dock = DockStyle.Top };
        readonly TextBox areaTextBox = new TextBox { Dock = DockStyle.Top };

        public KNDControl()
        {
            Controls.Add(areaTextBox);
            Controls.Add(scheduleTextBox);
            Controls.Add(headerCheckBox);
        }

        public bool HeaderMode
        {
            get => headerCheckBox.Checked;
            set => headerCheckBox.Checked = value;
        }

        public string ScheduleName
        {
            get => scheduleTextBox.Text;
            set => scheduleTextBox.Text = value;
        }

        public string AreaName
        {
            get => areaTextBox.Text;
            set => areaTextBox.Text = value;
        }
    }
}
