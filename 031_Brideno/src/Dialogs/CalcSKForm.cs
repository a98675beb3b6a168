/*
 * Computes a new SK coefficient from a real depth and a registered depth. The constructor adds the
 * depth unit to both captions, takes the current SK and shows it. Both text boxes share one
 * TextChanged handler, and SetDepths also feeds them. Each path runs Calc, which reads Result,
 * enables Apply only for a valid value and shows it. Apply passes Result to
 * Depth_SK_Set_Helper.SetNewSK and closes the form.
 */
using System;
using System.Windows.Forms;
using Brideno.Registrators;
using static Brideno.StringExtentions;

namespace Brideno.Dialogs
{
    public partial class CalcSKForm : Form
    {
        public CalcSKForm()
        {
            InitializeComponent();

            var depSt = ", " + Brideno.EnumTypeConverter.GetEnumName(Reg3Config.Instance.DepthUnits).ToLower();

            label1.Text += depSt;
            label2.Text += depSt;

            // The configured value is only the fallback; a connected Talrezo's own SK setting
            // takes priority.
            CurrentSk = Reg3Config.Instance.SkIn1Unit;
            if (Talrezo.CurrentTalrezo?.Connected == true)
            {
                CurrentSk = Talrezo.CurrentTalrezo.Settings.SK;
            }

            Current_label.Text = StringExtentions.Loc("Current value: ", "Текущее значение: ", "Cari kəmiyyət: ") + CurrentSk.ToString("0.00");
            Calc();
        }

        private decimal CurrentSk { get; set; }

        /// <summary>
        /// Assigning the text boxes fires their TextChanged handler only when the text differs, so
        /// the final Calc refreshes the result even when nothing changed.
        /// </summary>
        public void SetDepths(decimal fact, decimal reg)
        {
            RealDepth_textBox.Text = fact.ToString();
            RegistredDepth_textBox.Text = reg.ToString();
            Calc();
        }

        private decimal? RegistredDepth
        {
            get
            {
                decimal val = 0;
                if (decimal.TryParse(StringExtentions.NormDecimal(RegistredDepth_textBox.Text), out val))
                    return val;
                return null;
            }
        }

        private decimal? RealDepth
        {
            get
            {
                decimal val = 0;
                if (decimal.TryParse(StringExtentions.NormDecimal(RealDepth_textBox.Text), out val))
                    return val;
                return null;
            }
        }

        private decimal? Result
        {
            get
            {
                // Both depths must parse and the real depth must be non-zero, because it is the
                // divisor.
                if (RegistredDepth != null && RealDepth != null && RealDepth.Value != 0)
                {
                    // Scales SK by registered over real depth: SK 100, registered 1005 and real
                    // 1000 give 100.5. A result not strictly between 10 and 10000 becomes null,
                    // which disables Apply and shows "?".
                    var val = CurrentSk * RegistredDepth.Value / RealDepth.Value;
                    if (val > 10 && val < 10000)
                        return val;
                }
                return null;
            }
        }

        private void Apply_button_Click(object sender, EventArgs e)
        {
            if (Result == null)
                return;
            Depth_SK_Set_Helper.SetNewSK(this.Result.Value);
            this.Close();
            
        }

        private void Close_button_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Calc()
        {
            Apply_button.Enabled = Result != null;
            var st = StringExtentions.Loc("New value: ", "Новое значение: ", "Yeni kəmiyyət: ");
            var val = Result == null ? "?" : Result.Value.ToString("0.00");
            Result_label.Text = st + val;
        }

        private void RealDepth_textBox_TextChanged(object sender, EventArgs e)
        {
            Calc();
        }
    }
}
