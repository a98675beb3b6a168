/*
 * A user control for stepping a gain value in a numeric box. It works either by hand, with two
 * buttons, or in automatic mode, set by a checkbox that disables the manual group. Each button
 * adds or subtracts half of the box's Maximum. A step that would leave the Minimum..Maximum range
 * is dropped rather than clamped. Outside code reads the value through the public numeric box and
 * the auto flag through AutoControlChecked.
 */
#pragma warning disable 1591

using System;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public partial class KaskadSGK1024Control : System.Windows.Forms.UserControl
    {
        public KaskadSGK1024Control()
        {
            InitializeComponent();
        }
    
        public void SetCmdText(string cmd)
        {
            // Upper-cases the command, swaps Cyrillic "Н" for Latin "H" and appends the fixed
            // suffix; a null cmd throws.
            cmdLabel.Text = cmd.ToUpper().Replace("Н", "H") + " УCИЛЬ";
        }

        public bool AutoControlChecked
        {
            get { return autoCheckBox.Checked; }
        }
            
        #region Методы работы с числом, отображаемым ВАЦом

        private int GetUsil()
        {
            return (int)Usil_numericUpDown.Value;
        }
    
        private void increaseButton_Click(object sender, System.EventArgs e) // Добавить
        {
            // With Maximum 253 from the designer, integer division gives a step of 126.
            ChangeUsil((int)Usil_numericUpDown.Maximum / 2);
        }
            
        private void decreaseButton_Click(object sender, System.EventArgs e) // Убавить
        {
            // The minus applies to the cast value, so this gives -253 / 2 = -126, truncated toward
            // zero.
            ChangeUsil(-(int)Usil_numericUpDown.Maximum / 2);
        }
            
        private void ChangeUsil(int delta)
        {
            // The sum is checked before changing Value, so an out-of-range step is ignored. From
            // 200, +126 gives 326 > 253, so nothing happens; from 100 it gives 226.
            if ((GetUsil() + delta) >= Usil_numericUpDown.Minimum && (GetUsil() + delta) <= Usil_numericUpDown.Maximum)
                Usil_numericUpDown.Value += delta;
        }
        
        private void autoCheckBox_CheckedChanged(object sender, EventArgs e) // Кнопка Auto
        {
            manualGroupBox.Enabled = !(autoCheckBox.Checked);
        }

        #endregion
    }
}

#pragma warning restore 1591
