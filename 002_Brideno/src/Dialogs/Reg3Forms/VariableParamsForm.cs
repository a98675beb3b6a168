using System;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs
{
    /// <summary>
    /// Edits the variable parameters of the current well (WellInfo.CurrentWellInfo.ReferInfo
    /// .CustomVaribles, the name/value pairs plug-ins and LAS headers read); OK stores them and
    /// saves the well info. ShowForm opens one window, or brings the open one to the front.
    /// </summary>
    public class VariableParamsForm : Form
    {
        private static VariableParamsForm instance;
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true };

        public static void ShowForm()
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new VariableParamsForm();
                instance.Show();
            }
            else
                Utils.ActivateWindow(instance);
        }

        public VariableParamsForm()
        {
            Text = "Переменные параметры";
            Width = 450;
            Height = 400;
            grid.Columns.Add("Name", "Имя");
            grid.Columns.Add("Data", "Значение");
            grid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            VaribleCollection vars = WellInfo.CurrentWellInfo.ReferInfo.CustomVaribles;
            if (vars != null)
                foreach (VaribleEntry v in vars)
                    grid.Rows.Add(v.Name, v.Data);
            Controls.Add(grid);
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += (s, e) => Store();
            Controls.Add(ok);
        }

        private void Store()
        {
            grid.EndEdit();
            var vars = new VaribleCollection();
            foreach (DataGridViewRow row in grid.Rows)
            {
                string name = row.Cells[0].Value as string;
                if (row.IsNewRow || string.IsNullOrWhiteSpace(name))
                    continue;
                vars.Set(name.Trim(), row.Cells[1].Value as string ?? "");
            }
            try
            {
                WellInfo.CurrentWellInfo.ReferInfo.CustomVaribles = vars;
                WellInfo.CurrentWellInfo.Save();
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
