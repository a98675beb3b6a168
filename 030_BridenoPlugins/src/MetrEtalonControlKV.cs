using System;
using System.Drawing;

using System.Windows.Forms;
using Brideno.Registration;
using Brideno.Plugins;
using GarteDex;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace Brideno.Plugins
{
    /// <summary>
    /// Пользовательский элемент управления для отображения метрологических калибровочных контрольных
    /// точек с эталонного и пользовательского приборов.
    /// </summary>
    public partial class MetrEtalonControlKV : UserControl
    {
        private string _curveName;

        /// <summary>
        /// Both sets of check points measure the same curve of the planshet over depth rings.
        /// </summary>
        public MetrEtalonControlKV(string curveName, string pltName, int ringsCount)
        {
            InitializeComponent();
            CurveName = curveName;
            foreach (MetrEtalonKVItemControl item in new[] { kvItemControl1, kvItemControl2 })
            {
                item.CurveName = curveName;
                item.PltName = pltName;
                item.RingsCount = ringsCount;
            }
        }
        
        public string CurveName
        {
            get => _curveName;
            set => _curveName = value;
        }

        /// <summary>
        /// Установка измеряемого пользовательским прибором значения.
        /// </summary>
        /// <param name="val">Измеренное значение.</param>
        public void SetValue(double val)
        {
            // NaN readings are dropped here, so neither set of check points ever receives them.
            if (double.IsNaN(val))
            {
                return;
            }

            // Both sets get the same reading; each keeps its own reference values and deviation.
            kvItemControl1.SetValue(val);
            kvItemControl2.SetValue(val);
        }

        /// <summary>
        /// Получение переменных записи в журнал событий.
        /// </summary>
        /// <returns>Коллекция переменных для журнала.</returns>
        public VaribleCollection GetaVaribles()
        {
            VaribleCollection result = new VaribleCollection();

            // Keys prefixed "O." always come from kvItemControl1 and "I." from kvItemControl2.
            // Keep this pairing if the controls are swapped or renamed.
            result.Set(@"O.EtalonValues", kvItemControl1.EtalonsStr);
            result.Set(@"O.Values", kvItemControl1.ValuesStr);
            result.Set(@"O.Time", kvItemControl1.TimeStr);
            // The deviation is rounded to three decimals with the current culture's separator,
            // e.g. 1.23456 becomes "1.235 %" or "1,235 %".
            result.Set(@"O.Diff", kvItemControl1.Diff.ToString(@"F3") + @" %");

            result.Set(@"I.EtalonValues", kvItemControl2.EtalonsStr);
            result.Set(@"I.Values", kvItemControl2.ValuesStr);
            result.Set(@"I.Time", kvItemControl2.TimeStr);
            result.Set(@"I.Diff", kvItemControl2.Diff.ToString(@"F3") + @" %");

            return result;
        }

        /// <summary>
        /// Click для кнопки-сброса контрольных точек.
        /// </summary>
        /// <param name="sender">Не используется.</param>
        /// <param name="e">Не используется.</param>
        private void ResetButton_Click(object sender, EventArgs e)
        {
            // Both sets are cleared together and only after a Yes answer. Any other answer leaves
            // all points intact.
            if (MessageBox.Show(@"Вы уверены?", @"Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                DialogResult.Yes)
            {
                kvItemControl1.Clear();
                kvItemControl2.Clear();
            }
        }

        /// <summary>
        /// Click для кнопки-вычисления калибровочной характеристики.
        /// </summary>
        /// <param name="sender">Не используется.</param>
        /// <param name="e">Не используется.</param>
        private void CalculateButton_Click(object sender, EventArgs e)
        {
            // The variables are rebuilt at click time, so the calibration uses the points as they
            // are now, not an earlier snapshot.
            MetrEtalon.ApplyToInterval(GetaVaribles());
        }

        /// <summary>
        /// Загрузка элемента контрольных точек.
        /// </summary>
        /// <param name="sender">Не используется.</param>
        /// <param name="e">Не используется.</param>
        private void KvItemControl1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Освобождает все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null when the designer adds no container-owned components, hence
            // the check.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
