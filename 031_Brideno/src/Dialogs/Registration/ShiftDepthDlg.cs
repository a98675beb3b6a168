/*
 * Asks for a depth magnitude and a direction and returns them as one signed decimal, negative when
 * the upper radio button is checked. Setting SelectedDepth before showing splits a value into its
 * absolute value in the text box and the checked direction. OK parses the text, refuses negatives
 * and reapplies the sign, and the radio handlers keep the arrow label in step with the direction.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Форма сдвига глубины
    /// </summary>
    public partial class ShiftDepthDlg : Form
    {
        /// <summary>
        /// Создать экземпляр
        /// </summary>
        public ShiftDepthDlg()
        {
            InitializeComponent();
            // The designer checks Up before it wires CheckedChanged, so no handler has set the
            // label yet.
            SetArrow();
        }
        private void SetArrow()
        {
            string wing = !Up ? "\uF0EA" : "\uF0E9";
            Wing_label.Text = wing;
        }
        /// <summary>
        /// Вверх
        /// </summary>
        private bool Up => Up_radioButton.Checked;
        private void Up_radioButton_CheckedChanged(object sender, EventArgs e)
        {
            SetArrow();
        }

        private void Down_radioButton_CheckedChanged(object sender, EventArgs e)
        {
            SetArrow();
        }

        /// <summary>
        /// Результат
        /// </summary>
        public decimal SelectedDepth
        {
            get => _SelectedDepth;
            set
            {
                _SelectedDepth = value;
                Depth_textBox.Text = Math.Abs(_SelectedDepth).ToString();
                // Zero counts as downward: for 0 the Down button is checked.
                Up_radioButton.Checked = _SelectedDepth < 0;
                Down_radioButton.Checked = _SelectedDepth >= 0;
            }
        }
        private decimal _SelectedDepth;
        private void OK_button_Click(object sender, EventArgs e)
        {
            decimal d = default;
            // A negative entry is refused because the sign comes only from the radio buttons; for
            // example "5" with Up checked becomes -5.
            if (!decimal.TryParse(Depth_textBox.Text.NormalizeDecimal(), out d) || d < 0)
            {
                MessageBox.Show("Неверно указана глубина", Text);
                Depth_textBox.SelectAll();
                Depth_textBox.Select();
                return;
            }
            if (Up)
                d *= -1;
            // Writes the backing field, not the property, so the text box and radio buttons are
            // not rewritten while the dialog closes.
            _SelectedDepth = d;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
