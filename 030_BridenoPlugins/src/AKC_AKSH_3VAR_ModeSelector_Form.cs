/*
 * Loads four mode values from AKC_AKSH_3VAR.Current into four editor controls and, on OK, writes
 * the edited values back through SetModes in the same order. The first editor hides its frequency
 * and period fields and disables its Izl combo, so it always shows Izl set to 1.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class AKC_AKSH_3VAR_ModeSelector_Form : Form
    {
        public AKC_AKSH_3VAR_ModeSelector_Form()
        {
            InitializeComponent();

            modeFix.F_label.Visible = modeFix.F_comboBox.Visible = false;
            modeFix.Per_label.Visible = modeFix.Period_comboBox.Visible = false;
            modeFix.Izl_comboBox.Enabled = false;

            if (AKC_AKSH_3VAR.Current != null)
            {
                // Текущие состояния
                var modes = (AKC_AKSH_Mode[])AKC_AKSH_3VAR.Current.Modes;

                // Последовательно заполняются все группы значений
                // Поля приходят правильно, но всё равно на всякий случай их надо проверить:
                if (modes.Length == 4)
                {
                    // Values are loaded only when all four entries are present; otherwise every
                    // editor keeps its initial state.
                    if (modes.All(m => m != null))
                    {
                        modes[0].Izl = 1;
                        modeFix.SetMode(modes[0]);
                        modeV.SetMode(modes[1]);
                        modeSt.SetMode(modes[2]);
                        modeClose.SetMode(modes[3]);
                    }
                }
            }
        }

        // В форме появилась возможность закрыть её без всяких действий!
        private void cancelBtn_Click(object a, EventArgs b)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void okBtn_Click(object a, EventArgs b)
        {
            if (AKC_AKSH_3VAR.Current != null)
            {
                // The order must match the constructor's indices 0 to 3, because position alone
                // ties each value to its group.
                var modes = new[] { modeFix.GetMode(), modeV.GetMode(), modeSt.GetMode(), modeClose.GetMode() };
                AKC_AKSH_3VAR.Current.SetModes(modes);
            }
            // DialogResult is not set here.
            Close();
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
