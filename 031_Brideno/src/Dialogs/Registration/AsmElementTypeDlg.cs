using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Выбор типа нового элемента сборки (планшет или адаптер); подписи - описания значений AsmEntryType.
    /// </summary>
    public class AsmElementTypeDlg : Form
    {
        private readonly RadioButton[] Type_radioButtons;

        public AsmElementTypeDlg()
        {
            var values = Enum.GetValues(typeof(AsmEntryType)).Cast<AsmEntryType>().ToArray();
            Type_radioButtons = values.Select((v, i) => new RadioButton()
            {
                Text = (typeof(AsmEntryType).GetField(v.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false)
                    .FirstOrDefault() as DescriptionAttribute)?.Description ?? v.ToString(),
                Tag = v, Left = 12, Top = 12 + i * 26, AutoSize = true, Checked = i == 0
            }).ToArray();
            int top = 20 + values.Length * 26;
            var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Left = 12, Top = top, Width = 85 };
            var cancel = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Left = 103, Top = top, Width = 85 };
            Controls.AddRange(Type_radioButtons);
            Controls.AddRange(new Control[] { ok, cancel });
            Text = "New assembly element".Loc("Новый элемент сборки");
            ClientSize = new System.Drawing.Size(200, top + 36);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Выбранный тип
        /// </summary>
        public AsmEntryType AsmEntryType => (AsmEntryType)Type_radioButtons.First(r => r.Checked).Tag;
    }
}
