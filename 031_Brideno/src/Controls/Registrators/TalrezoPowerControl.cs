using System;
using System.Windows.Forms;
using Brideno.Registrators;

namespace Brideno.Controls.Registrators
{
    /// <summary>
    /// Переменное питание прибора от Талрезо: напряжение и ток из конфигурации прибора,
    /// кнопки "Установить" и "Выкл".
    /// </summary>
    public class TalrezoPowerControl : UserControl
    {
        readonly NumericUpDown U_numericUpDown = new NumericUpDown() { Maximum = 300, Width = 70 };
        readonly NumericUpDown I_numericUpDown = new NumericUpDown() { Maximum = 2000, Width = 70 };

        public TalrezoPowerControl()
        {
            var set = new Button() { Text = "Set".Loc("Установить"), AutoSize = true };
            var off = new Button() { Text = "Off".Loc("Выкл"), AutoSize = true };
            set.Click += Set_Click;
            off.Click += (s, e) => Talrezo.TryTurnOFFTalrezoPower(false);
            var panel = new FlowLayoutPanel() { Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { new Label() { Text = "U, V".Loc("U, В"), AutoSize = true }, U_numericUpDown,
                new Label() { Text = "I, mA".Loc("I, мА"), AutoSize = true }, I_numericUpDown, set, off });
            Controls.Add(panel);
            Height = 64;
            var cfg = Registrator.Current?.CurrentConfig;
            if (cfg != null)
            {
                U_numericUpDown.Value = Math.Min(U_numericUpDown.Maximum, Math.Max(0, (decimal)cfg.TalrezoU));
                I_numericUpDown.Value = Math.Min(I_numericUpDown.Maximum, Math.Max(0, (decimal)cfg.TalrezoI));
            }
        }

        private async void Set_Click(object sender, EventArgs e)
        {
            if (!Talrezo.TalrezoConnected)
                await Talrezo.TryConnectAsync();
            if (Talrezo.TalrezoConnected)
                Talrezo.CurrentTalrezo.SetVoltage((int)U_numericUpDown.Value, (int)I_numericUpDown.Value);
            else
                MessageBox.Show("Talrezo is not connected".Loc("Талрезо не подключен"), Text);
        }
    }
}
