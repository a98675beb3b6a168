using System;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registrators
{
    /// <summary>
    /// Тест Гектора: выбор усиления (команда Gain с кодом) и последние кадры.
    /// </summary>
    public class GektorTestForm : FileTestForm
    {
        private readonly ComboBox Gain_comboBox;

        /// <summary>
        /// Команда, выбранная в окне, для отправки прибору
        /// </summary>
        public event EventHandler<RegCmdEventArgs> RegCommandSent;

        public GektorTestForm(GektorRegistrator gektor)
            : base(gektor)
        {
            Gain_comboBox = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120, Left = 90, Top = 6 };
            foreach (var pair in GektorRegistrator.GainCodes)
                Gain_comboBox.Items.Add(new GainItem(pair.Key, pair.Value));
            var set = new Button() { Text = "Set".Loc("Задать"), Left = 216, Top = 5, Width = 80 };
            set.Click += (s, e) =>
            {
                if (Gain_comboBox.SelectedItem is GainItem g)
                    RegCommandSent?.Invoke(this, new RegCmdEventArgs(new RegCommand(RegCommandType.Gain, g.Code)));
            };
            var top = new Panel() { Dock = DockStyle.Top, Height = 34 };
            top.Controls.Add(new Label() { Text = "Gain".Loc("Усиление"), Left = 8, Top = 9, AutoSize = true });
            top.Controls.Add(Gain_comboBox);
            top.Controls.Add(set);
            Controls.Add(top);
        }

        public void SetCurrentGain(byte code)
        {
            Gain_comboBox.SelectedItem = Gain_comboBox.Items.Cast<GainItem>().FirstOrDefault(i => i.Code == code);
        }

        public void OnTestDataReceived(object sender, DataReceiveEventArgs e) => OnDataReceived(sender, e);

        private class GainItem
        {
            public GainItem(byte code, decimal gain) { Code = code; Gain = gain; }
            public byte Code { get; }
            public decimal Gain { get; }
            public override string ToString() => Gain.ToString("0.00");
        }
    }
}
