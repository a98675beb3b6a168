using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Mode dialog of Caltevex_AKSH: the frequency mode (which wave names the tool sends) and the
    /// wave size (512 or 1024 points), as Caltevex_AKSH_Mode holds them.
    /// </summary>
    public class Caltevex_AKSH_Mode_Selector_Form : Form
    {
        readonly ComboBox freqMode_comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 12), Width = 180 };
        readonly ComboBox size_comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 42), Width = 180 };

        public Caltevex_AKSH_Mode_Selector_Form()
        {
            Text = "Логис АКШ (режимы)";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(316, 110);
            for (int i = 0; i < 3; i++)
                freqMode_comboBox.Items.Add(string.Join(", ", new Caltevex_AKSH_Mode { FreqMode = i }.Names));
            for (int i = 0; i < 2; i++)
                size_comboBox.Items.Add(new Caltevex_AKSH_Mode { SizeIndex = i }.Size.ToString());
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(140, 76) };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(225, 76) };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Частоты", Location = new Point(12, 15), AutoSize = true }, freqMode_comboBox,
                new Label { Text = "Размер волны", Location = new Point(12, 45), AutoSize = true }, size_comboBox,
                ok, cancel
            });
            AcceptButton = ok;
            CancelButton = cancel;
            SetMode(new Caltevex_AKSH_Mode());
        }

        /// <summary>
        /// Values outside the lists select the last item, the one the mode falls back to.
        /// </summary>
        public void SetMode(Caltevex_AKSH_Mode mode)
        {
            freqMode_comboBox.SelectedIndex = mode.FreqMode >= 0 && mode.FreqMode < 2 ? mode.FreqMode : 2;
            size_comboBox.SelectedIndex = mode.SizeIndex == 1 ? 1 : 0;
        }

        public Caltevex_AKSH_Mode SelectedMode
        {
            get { return new Caltevex_AKSH_Mode { FreqMode = freqMode_comboBox.SelectedIndex, SizeIndex = size_comboBox.SelectedIndex }; }
        }
    }
}
