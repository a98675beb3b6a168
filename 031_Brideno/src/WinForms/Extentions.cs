using System.Windows.Forms;

namespace Brideno.WinForms
{
    public static class Extentions
    {
        /// <summary>
        /// Записать значение в поле ввода 
        /// Расширяющий метод, работает только для NumericUpDown
        /// </summary>
        /// <param name="value"></param>
        public static void SetValue(this NumericUpDown control, decimal value)
        {
            // The range is widened before assigning, because Value outside Minimum..Maximum
            // throws. The range never shrinks here.
            if(value>control.Maximum)
                control.Maximum = value;
            if(value<control.Minimum)
                control.Minimum = value;
            control.Value = value;
        }
    }
}
