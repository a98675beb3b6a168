using System;
using System.Windows.Forms;

namespace Brideno.Controls.Registrators
{
    /// <summary>
    /// Источник питания прибора (внутренний/внешний) по реле регистратора и кнопка его
    /// переключения; после переключения просит закрыть окно (ForceClose), т.к. напряжение
    /// в нём задано для прежнего источника.
    /// </summary>
    public class V3PowerModeSwitchControl : UserControl
    {
        public event EventHandler<EventArgs> ForceClose;

        readonly Label mode_label;
        readonly Button switch_button;

        public V3PowerModeSwitchControl()
        {
            mode_label = new Label() { Dock = DockStyle.Top, Height = 22 };
            switch_button = new Button() { Dock = DockStyle.Top, Height = 28 };
            switch_button.Click += Switch_button_Click;
            Controls.Add(switch_button);
            Controls.Add(mode_label);
            Height = 56;
        }

        static VulcanRegistrator Vulcan => Registrator.Current as VulcanRegistrator;

        /// <summary>
        /// Показывает источник, заданный реле rele (как его пришлёт регистратор).
        /// </summary>
        public void SetPowerSupplySwitch(int rele)
        {
            var v = Vulcan;
            bool can = v != null && v.CurrentConfig != null && v.CanSwitchSupplyRele();
            switch_button.Enabled = can;
            mode_label.Text = can ? v.GetSupplyModeName() : "";
            switch_button.Text = can ? v.GetSupplyReleSwitchCommandName() : "";
        }

        private async void Switch_button_Click(object sender, EventArgs e)
        {
            var v = Vulcan;
            if (v == null || MessageBox.Show("Switch the power supply?".Loc("Вы уверены, что хотите сменить источник питания?"), "Power supply".Loc("Выбор источника"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            await v.SwitchPowerSupplyMode();
            ForceClose?.Invoke(this, EventArgs.Empty);
        }
    }
}
