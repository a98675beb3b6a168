using System;
using System.Windows.Forms;
using Brideno.Standard.Registrators.Horiz;

namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// WinForms dialog that sets a logging task on the Horiz recorder; the fields are bound to
    /// HorizTaskWindowModel, which checks, sends and saves the task.
    /// </summary>
    public class HorizTaskDlg : Form
    {
        public HorizTaskWindowModel Model { get; }

        public HorizTaskDlg(int timeShiftMin = 6, int durationMin = 10, bool loadLastTask = true)
        {
            Model = new HorizTaskWindowModel(timeShiftMin, durationMin, loadLastTask);
            Text = "Постановка задания";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;

            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            var settings = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, DataSource = Model.SettingsList };
            settings.DataBindings.Add("SelectedItem", Model, nameof(Model.SelectedSettings), false, DataSourceUpdateMode.OnPropertyChanged);
            var period = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = Model.VisiblePeriods };
            period.DataBindings.Add("SelectedItem", Model, nameof(Model.SelectedPeriod), false, DataSourceUpdateMode.OnPropertyChanged);
            var start = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm:ss", Width = 200 };
            start.DataBindings.Add("Value", Model, nameof(Model.StartDate), false, DataSourceUpdateMode.OnPropertyChanged);
            var end = new Label { AutoSize = true };
            end.DataBindings.Add("Text", Model, nameof(Model.EndTime));

            table.Controls.Add(new Label { Text = "Прибор", AutoSize = true });
            table.Controls.Add(settings);
            table.Controls.Add(new Label { Text = "Период опроса, мс", AutoSize = true });
            table.Controls.Add(period);
            table.Controls.Add(new Label { Text = "Начало", AutoSize = true });
            table.Controls.Add(start);
            AddNumber(table, "Дней", nameof(Model.Days), 365);
            AddNumber(table, "Часов", nameof(Model.Hours), 23);
            AddNumber(table, "Минут", nameof(Model.Minutes), 59);
            table.Controls.Add(new Label { Text = "Окончание", AutoSize = true });
            table.Controls.Add(end);
            AddText(table, "Скважина", nameof(Model.Well));
            AddText(table, "Месторождение", nameof(Model.Mest));

            var ok = new Button { Text = "OK" };
            ok.Click += Ok_Click;
            var cancelTask = new Button { Text = "Отменить задание", AutoSize = true };
            cancelTask.Click += async (s, e) => await Model.CancelTask();
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            table.Controls.Add(ok);
            table.Controls.Add(cancelTask);
            table.Controls.Add(cancel);
            CancelButton = cancel;
            Controls.Add(table);
        }

        void AddNumber(TableLayoutPanel table, string caption, string property, int max)
        {
            var n = new NumericUpDown { Maximum = max };
            n.DataBindings.Add("Value", Model, property, false, DataSourceUpdateMode.OnPropertyChanged);
            table.Controls.Add(new Label { Text = caption, AutoSize = true });
            table.Controls.Add(n);
        }

        void AddText(TableLayoutPanel table, string caption, string property)
        {
            var t = new TextBox { Width = 200 };
            t.DataBindings.Add("Text", Model, property, false, DataSourceUpdateMode.OnPropertyChanged);
            table.Controls.Add(new Label { Text = caption, AutoSize = true });
            table.Controls.Add(t);
        }

        private async void Ok_Click(object sender, EventArgs e)
        {
            // Disabled while the task is sent so that a double click cannot send it twice.
            var ok = (Button)sender;
            ok.Enabled = false;
            try
            {
                if (await Model.SetTask(true))
                {
                    HorizNotifyForm.OpenNotifyWindow();
                    DialogResult = DialogResult.OK;
                }
            }
            finally
            {
                ok.Enabled = true;
            }
        }

        /// <summary>
        /// Saves the task just sent to the recorder as the last task (read back by the notify window).
        /// </summary>
        public static void SeveCurrentTask(HrzHeader h) => HorizTaskWindowModel.SeveCurrentTask(h);
    }
}
