using System;
using System.Windows.Forms;

namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// Сервисное окно регистратора Горизонталь: калибровочные коэффициенты (ток, напряжение
    /// батареи, напряжение на поверхности, заводской номер), чтение и запись.
    /// </summary>
    public class HorizServiceForm : Form
    {
        readonly HorizRegistrator Horiz;
        readonly NumericUpDown I_num = new NumericUpDown() { Maximum = int.MaxValue, Minimum = int.MinValue };
        readonly NumericUpDown Ubat_num = new NumericUpDown() { Maximum = int.MaxValue, Minimum = int.MinValue };
        readonly NumericUpDown Usurf_num = new NumericUpDown() { Maximum = int.MaxValue, Minimum = int.MinValue };
        readonly NumericUpDown SN_num = new NumericUpDown() { Maximum = int.MaxValue, Minimum = int.MinValue };

        public HorizServiceForm(HorizRegistrator horiz)
        {
            Horiz = horiz;
            var table = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2 };
            void Row(string name, Control c) { table.Controls.Add(new Label() { Text = name, AutoSize = true }); table.Controls.Add(c); }
            Row("I", I_num);
            Row("Ubat", Ubat_num);
            Row("Usurf", Usurf_num);
            Row("SN", SN_num);
            var write = new Button() { Text = "Write calibrations".Loc("Записать калибровки"), Dock = DockStyle.Bottom, Height = 30 };
            write.Click += WriteClb_Click;
            Controls.Add(table);
            Controls.Add(write);
            Text = "Service".Loc("Сервис");
            ClientSize = new System.Drawing.Size(300, 170);
            StartPosition = FormStartPosition.CenterParent;
            ReadCalcs();
        }

        void ReadCalcs()
        {
            var c = Horiz?.CurrentModuleState?.Calibrations;
            if (c != null)
            {
                I_num.Value = c.Ai;
                Ubat_num.Value = c.Aubat;
                Usurf_num.Value = c.Ausurf;
                SN_num.Value = c.RegSN;
            }
        }

        private void WriteClb_Click(object sender, EventArgs e)
        {
            if (Horiz == null)
                return;
            if (Horiz.WriteClb((int)I_num.Value, (int)Ubat_num.Value, (int)Usurf_num.Value, (int)SN_num.Value))
            {
                MessageBox.Show("Калибровки записаны", Text);
                ReadCalcs();
            }
            else
                MessageBox.Show("Не удалось записать калибровки", Text);
        }
    }
}
