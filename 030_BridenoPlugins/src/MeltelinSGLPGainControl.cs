using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of the MeltelinSGLP plug-in: the gain code (one byte) or automatic gain, sent to
    /// the module when "Установить" is pressed.
    /// </summary>
    public class MeltelinSGLPGainControl : UserControl
    {
        public NumericUpDown Gain_numericUpDown;
        public CheckBox AutoGain_checkBox;
        public Button SetGain_button;

        public MeltelinSGLPGainControl()
        {
            Size = new Size(200, 65);
            Gain_numericUpDown = new NumericUpDown { Location = new Point(5, 5), Width = 70, Maximum = 255 };
            AutoGain_checkBox = new CheckBox { Text = "Авто", Location = new Point(85, 6), AutoSize = true };
            SetGain_button = new Button { Text = "Установить", Location = new Point(5, 33), Width = 100 };
            AutoGain_checkBox.CheckedChanged += (s, e) => Gain_numericUpDown.Enabled = !AutoGain_checkBox.Checked;
            Controls.AddRange(new Control[] { Gain_numericUpDown, AutoGain_checkBox, SetGain_button });
        }
    }
}
