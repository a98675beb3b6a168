using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Choice of the tool's power mode (MeltelinAsm.PowerTypes: name and relay description) before
    /// connecting (MeltelinAsm.BeforeConnectToRegistrator) or from the side panel's button; OK with
    /// a choice gives SelectedPower.
    /// </summary>
    public class LornelioSelectPowerModeForm : Form, ILornelioSelectPowerModeForm
    {
        readonly RadioButton[] buttons;

        public MeltelinPowerType SelectedPower { get; private set; }

        public LornelioSelectPowerModeForm() : this(null, false)
        {
        }

        public LornelioSelectPowerModeForm(MeltelinPowerType current, bool onConnect)
        {
            Text = onConnect ? "Питание прибора перед подключением" : "Питание прибора";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;

            var types = MeltelinAsm.PowerTypes;
            buttons = types.Select((t, i) => new RadioButton
            {
                Text = t.Name + " " + t.Desc,
                Tag = t,
                AutoSize = true,
                Location = new Point(10, 10 + i * 26),
                Checked = t == current
            }).ToArray();
            Controls.AddRange(buttons);

            int y = 20 + buttons.Length * 26;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(10, y) };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(95, y) };
            ok.Click += (s, e) => SelectedPower = buttons.FirstOrDefault(b => b.Checked)?.Tag as MeltelinPowerType;
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(420, y + 35);
        }
    }
}
